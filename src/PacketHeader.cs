/// <summary>
/// Written before each packet body so the reader knows which body follows.
/// </summary>
public struct PacketHeader
{
	public enum Type
	{
		EventPacket,
		UpdatePacket
	}

	public Type type;
}
