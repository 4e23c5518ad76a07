/// <summary>
/// Which pass a stepped function runs in.
/// </summary>
public enum UpdateType
{
	Update,
	LateUpdate
}
