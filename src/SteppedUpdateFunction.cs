/// <summary>
/// A function SteppedUpdateManager calls every few frames with the time since its last call.
/// </summary>
public delegate void SteppedUpdateFunction(float timeDelta);
