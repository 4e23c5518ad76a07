using UnityEngine;
using System.Collections;

[AddComponentMenu("Rhino/Game/GameCamera")]
public class GameCamera : MonoBehaviour
{
    // Inspector externals
    [SerializeField]
    private float _zoomDistance = 10;
    [SerializeField]
    private float _minHeight;
    [SerializeField]
    private float _maxShakeAmplitude = 0.1f;
    [SerializeField]
    private float _shakeFrequency = 2.0f;
    [SerializeField]
    private Vector3 _moveSpeed = Vector3.one;
    [SerializeField]
    private float _chargeMovementOffset = 3.0f;
    [SerializeField]
    private float _chargeMovementSpeed = 2.0f;
    [SerializeField]
    private Camera _camera;
    public Camera cameraComponent
    {
        get { return _camera; }
    }

    [SerializeField]
    private Transform _shakeOffset;

    // Private variables
    private Vector3 _cameraVelocity;
    private bool _shaking = false;
    private bool _fixedHeight = false;

    public Transform followTarget;

    public Transform limit;

    void Start()
    {
        // If there is no follow target, default to the game controller player
        if (followTarget == null && GameController.hasInstance &&
            GameController.instance.player != null)
        {
            followTarget = GameController.instance.player.transform;
        }

        _camera.transparencySortMode = TransparencySortMode.Orthographic;
        FixUpFieldOfView();
    }

    /// <summary>
    /// Rewrites the vertical field of view so that a fixed horizontal view is kept whatever the
    /// screen shape. The inspector value is treated as the vertical FOV of a 3:2 screen, which
    /// gives the horizontal FOV; that horizontal FOV is then turned back into a vertical FOV for
    /// the real aspect. At 3:2 the result equals the input, and wider screens get a smaller
    /// vertical FOV. Call it once, since each call reads the FOV it wrote last time.
    /// </summary>
    void FixUpFieldOfView()
    {
        // Start with the camera's y field of view
        float vFov = _camera.fieldOfView * Mathf.PI / 180; ;

        // Set the horizontal field of view
        float hFov = 2.0f / 3.0f;

        // Calculate the vertical field of view
        float newFov = 2 * Mathf.Atan(Mathf.Tan(vFov * 0.5f) / hFov);

        // Divide the calculated vertical field of view by the current aspect ratio of the
        // screen and convert the value to degrees.
        float aspect = ((float)Screen.height / (float)Screen.width);

        // Example: with 60 degrees at 1920x1080, tan(30°)=0.577, and 0.577/0.667 gives 0.866 for
        // half of newFov. Then 0.5625*0.866=0.487, and atan(0.487)*2 gives about 52 degrees.
        float fixedFOV = 180 / Mathf.PI * Mathf.Atan(aspect * Mathf.Tan(newFov * 0.5f)) * 2;

        _camera.fieldOfView = fixedFOV;
    }

    Vector3 GetTargetPosition()
    {
        // Uses followTarget without a null check, so callers must make sure it is set.
        Vector3 targetPosition = followTarget.position + Vector3.back * _zoomDistance;

        // While the hero is airborne the camera never moves higher, so jumps do not lift the view.
        // If the current height is below _minHeight, the clamp min is greater than its max.
        if (_fixedHeight)
        {
            // Don't let the y position rise above the current height
            targetPosition.y = Mathf.Clamp(targetPosition.y, _minHeight, transform.position.y);
        }
        else
        {
            // Don't let the y position go below the minimum height
            targetPosition.y = Mathf.Max(_minHeight, targetPosition.y);
        }

        // z is set absolutely, so the target's own depth is ignored and the camera stays on one
        // fixed plane.
        targetPosition.z = -_zoomDistance;


        // don't let the x position exceed the limit
        if (limit != null)
            targetPosition.x = Mathf.Min(targetPosition.x, limit.position.x);

        return targetPosition;
    }

    /// <summary>
    /// Moves in FixedUpdate but steps the smoothing by Time.deltaTime, which inside FixedUpdate is
    /// the fixed timestep. Each axis uses its own max speed from _moveSpeed.
    /// </summary>
    void FixedUpdate()
    {
        if (followTarget != null)
        {
            Vector3 targetPosition = GetTargetPosition();

            Vector3 position = Vector3.zero;
            position.x = Mathf.SmoothDamp(transform.position.x, targetPosition.x, ref _cameraVelocity.x, Time.deltaTime, _moveSpeed.x);
            position.y = Mathf.SmoothDamp(transform.position.y, targetPosition.y, ref _cameraVelocity.y, Time.deltaTime, _moveSpeed.y);
            position.z = Mathf.SmoothDamp(transform.position.z, targetPosition.z, ref _cameraVelocity.z, Time.deltaTime, _moveSpeed.z);

            transform.position = position;

            // Only the x velocity is capped, at ±0.1 units per second, which stops horizontal
            // overshoot from building up while y and z keep their full damping velocity.
            _cameraVelocity.x = Mathf.Clamp(_cameraVelocity.x, -0.1f, 0.1f);
        }
    }

    /// <summary>
    /// Puts the camera on its target at once and clears the smoothing velocity, so the next
    /// FixedUpdate does not drift using stale momentum.
    /// </summary>
    public void SnapToTarget()
    {
        Vector3 position = GetTargetPosition();
        DebugUtils.Log("Snapping camera to " + position);
        transform.position = position;
        _cameraVelocity = Vector3.zero;
    }

    /// <summary>
    /// Assumes a GameController with a player exists. There is no null check here, unlike in Start.
    /// </summary>
    void Update()
    {
        Rhino player = GameController.instance.player;

        if (!_shaking &&
            (player.stateMachine.state == Rhino.State.Running ||
             player.stateMachine.state == Rhino.State.Charging))
        {
            Vector3 position = player.rigidbody.position;
            Vector3 velocity = player.rigidbody.velocity;

            // Slightly move the camera to the left when charging and slightly to the right when running
            float xPos = player.stateMachine.state == Rhino.State.Charging && limit == null ? -_chargeMovementOffset : 0.0f;

            // The x offset eases toward its goal instead of jumping, at a rate of
            // _chargeMovementSpeed per second.
            float x = Mathf.Lerp(_shakeOffset.localPosition.x, xPos, Time.deltaTime * _chargeMovementSpeed);

            // Shake the camera when we're running to give it a bit of visceral feel
            _shakeOffset.localPosition = new Vector3(x,
                Mathf.Sin(position.x * _shakeFrequency) * Mathf.Min(velocity.x * 0.01f, _maxShakeAmplitude), 0f);
        }
        else
        {
            // Reset back to default position if shaking or not running or charging
            _shakeOffset.localPosition = Vector3.Lerp(_shakeOffset.localPosition, Vector3.zero, Time.deltaTime * _chargeMovementSpeed);
        }

        // Don't fit to a new height when the player is in the air
        _fixedHeight = !GameController.instance.player.onGround;
    }

    /// <summary>
    /// Calls queue up: each coroutine waits until the shake before it has finished. The offset is
    /// not zeroed at the end; the Update reset brings it back to zero.
    /// </summary>
    public void Shake(float duration, float magnitude = 1.0f)
    {
        StartCoroutine(ShakeRoutine(duration, magnitude));
    }

    private IEnumerator ShakeRoutine(float duration, float magnitude)
    {
        // Wait until any current shake has finished
        while (_shaking)
        {
            yield return null;
        }

        _shaking = true;

        while (duration > 0)
        {
            // While paused, the remaining time is not used up. Time.deltaTime is zero at timeScale
            // 0 in any case, but this also keeps the offset frozen.
            if (!GameController.instance.isPaused)
            {
                _shakeOffset.localPosition = new Vector3(Random.Range(-_maxShakeAmplitude * magnitude, _maxShakeAmplitude * magnitude),
                    Random.Range(-_maxShakeAmplitude * magnitude, _maxShakeAmplitude * magnitude), 0f);

                duration -= Time.deltaTime;
            }

            yield return null;
        }

        _shaking = false;
    }
}
