/*
 * An event struct with a name, a parameter string, two numbers with serialization attributes, a
 * rotation and a test value.
 */
using UnityEngine;
using Framework;


public struct EventPacket
{
	public string eventName;	
	public string parameters;
	
	[BitPrecision(24)]
	public int x;
	[SerializeAsFixed(8,min=-128.0f,max=127.0f)]
	public float y;
	
	public CompressedQuaternion rotation;
	
	public TestClass	test;
	
}
