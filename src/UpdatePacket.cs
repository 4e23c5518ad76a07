/// <summary>
/// A per-frame packet carrying an object's rotation in compressed form.
/// </summary>
public struct UpdatePacket
{
	public CompressedQuaternion rotation;
}
