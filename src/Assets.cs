/*
 * Defines a quaternion whose four components are marked for fixed-point serialization within -1 to
 * 1, and a debug component that tests serialization on Start. The test writes a packet header and
 * an event packet into one bit buffer, logs the resulting bytes, then reads them back in the same
 * order and logs the decoded fields next to the live rotation.
 */
using UnityEngine;
using System;
using Framework;

public struct CompressedQuaternion
{
	/// <summary>
	/// The -1 to 1 range covers every component of a unit quaternion.
	/// </summary>
	[SerializeAsFixed( 8, min=-1, max=1 )] public float x;
	[SerializeAsFixed( 8, min = -1, max = 1 )] public float y;
	[SerializeAsFixed( 8, min = -1, max = 1 )] public float z;
	[SerializeAsFixed( 8, min = -1, max = 1 )] public float w;

	public CompressedQuaternion( float x, float y, float z, float w )
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	/// <summary>
	/// The implicit conversions in both directions let a Quaternion be assigned straight to a
	/// CompressedQuaternion field and read back out, as the rotation field is here.
	/// </summary>
	public static implicit operator Quaternion( CompressedQuaternion q )
	{
		return new Quaternion( q.x, q.y, q.z, q.w );
	}

	public static implicit operator CompressedQuaternion( Quaternion q )
	{
		return new CompressedQuaternion( q.x, q.y, q.z, q.w );
	}
}

public class DebugSerialize : MonoBehaviour
{
	private byte[] CreatePacket( )
	{
		var header = new PacketHeader()
		{
			type = PacketHeader.Type.EventPacket
		};

		var packet = new EventPacket()
		{
			eventName = "Test",
			parameters = "Hello world",
			x = 1234567,
			y = 123.456f,
			rotation = transform.rotation,
			test = new TestClass( )
			{
				x = 578
			}
		};

		var buffer = new BitBuffer( );

		// The header must be written before the packet, because ReadPacket decodes it first to
		// decide what follows.
		StructSerializer.ToBuffer( header, buffer );
		StructSerializer.ToBuffer( packet, buffer );
		 
		var up = new UpdatePacket( );
		up.rotation = transform.rotation;

		return buffer.ToArray( );
	}

	private void ReadPacket( byte[] data )
	{
		var buffer = new BitBuffer( data );

		PacketHeader header;
		StructSerializer.ToStruct( buffer, out header );

		DebugUtils.Log( header.type );

		// Only event packets are decoded past the header; any other type is only logged.
		if ( header.type == PacketHeader.Type.EventPacket )
		{
			EventPacket packet;
			StructSerializer.ToStruct( buffer, out packet );

			DebugUtils.Log( "Event: " + packet.eventName + " parameters: " + packet.parameters + " x: " + packet.x + " y: " + packet.y );
			DebugUtils.Log( "Test class is: " + packet.test.x );

			// The live rotation is logged beside the decoded one so the two can be compared.
			DebugUtils.Log( "Transform: x:" + transform.rotation.x + " y:" + transform.rotation.y + " z:" + transform.rotation.z + " w:" + transform.rotation.w );
			DebugUtils.Log ( "Rotation: x:" + packet.rotation.x + " y:" + packet.rotation.y + " z:" + packet.rotation.z + " w:" + packet.rotation.w );
		}
	}

	void Start( )
	{
		var data = CreatePacket();

		var contents = string.Empty;

		foreach ( var d in data )
			contents += d + ", ";

		DebugUtils.Log( "Contents: " + contents.Length + " bytes: " + contents );

		ReadPacket( data );
	}
}
