using UnityEngine;

/// <summary>
/// Sizes the border sprites to the full camera view and scales the background to the screen width.
/// </summary>
public class BackgroundSpritePlacer : MonoBehaviour
{
    [SerializeField]
    Sprite _backBorderSprite;
    [SerializeField]
    Sprite _frontBorderSprite;
    [SerializeField]
    Sprite _backgroundSprite;
    [SerializeField]
    Sprite _backgroundReferenceSprite;
    [SerializeField]
    Camera _camera;


    void Start()
    {
        float aspectRatio = (float)Screen.width / Screen.height;

        foreach (Sprite sprite in new Sprite[] { _frontBorderSprite, _backBorderSprite })
        {
            float height = _camera.orthographicSize * 2.0f;
            sprite.SetSize(height * aspectRatio, height);
        }

        if(_backgroundSprite)
        {
            //set the width of the background sprite to match the aspect ratio
            //of the screen, which should be wider than the sprite
            float size = _camera.orthographicSize * 2.0f;
            //setting the future size and getting the ratio between the background sprite tex width and the future size width
            float screenWidth = size * aspectRatio;
            // One ratio is applied to both sides, so the proportions are kept. For example, a
            // 1365-wide view and a 1024-wide sprite give a ratio of about 1.33.
            float ratio = screenWidth / _backgroundSprite.width;
            Debug.Log(screenWidth + ":" + size);
            //setting new bg size, maintaining proportions
            _backgroundSprite.SetSize(_backgroundSprite.width * ratio, _backgroundSprite.height * ratio);
        }
    }

	void Update () 
    {

    }
}
