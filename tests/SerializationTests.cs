// The parts nothing in the game joins yet: bit-packed packets, stepped updates, the gamepad.
using System.Collections.Generic;
using Framework;
using UnityEngine;
using Xunit;

public class SerializationTests
{
	[Fact]
	public void APacketReadBackHasItsFieldsAndChecksumAndACorruptedOneFailsIt()
	{
		GameRun.NewSave();
		var written = new BitBuffer();
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.EventPacket }, written);
		StructSerializer.ToBuffer(new EventPacket { eventName = "Test", parameters = "Hello world", x = -1234567, y = 100f,
			rotation = Quaternion.AngleAxis(90f, Vector3.up), test = new TestClass { x = 578 } }, written);
		byte[] data = written.ToArray();

		var read = new BitBuffer(data);
		PacketHeader header;
		EventPacket packet;
		StructSerializer.ToStruct(read, out header);
		StructSerializer.ToStruct(read, out packet);
		Assert.Equal(PacketHeader.Type.EventPacket, header.type);
		Assert.Equal("Test", packet.eventName);
		Assert.Equal("Hello world", packet.parameters);
		Assert.Equal(-1234567, packet.x);
		Assert.InRange(packet.y, 99f, 101f);
		Assert.InRange(packet.rotation.y, 0.70f, 0.72f);
		Assert.Equal(578, packet.test.x);
		Assert.Equal(written.hash, read.hash);

		data[9] ^= 0x10;
		Assert.NotEqual(written.hash, new BitBuffer(data).hash);
	}

	[Fact]
	public void SeekRewindsForReadingAndRefusesToGoPastTheEnd()
	{
		GameRun.NewSave();
		var buffer = new BitBuffer();
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.UpdatePacket }, buffer);
		buffer.Seek(0);
		PacketHeader header;
		StructSerializer.ToStruct(buffer, out header);
		Assert.Equal(PacketHeader.Type.UpdatePacket, header.type);

		buffer.Seek(buffer.bitCount + 16);
		buffer.Write(true);
		Assert.Equal(33, buffer.bitCount);
	}

	class Stepper : SteppedBehaviour
	{
		public List<float> deltas = new List<float>();
		protected override void SteppedUpdate(float timeDelta) { deltas.Add(timeDelta); }
	}

	[Fact]
	public void SteppedFunctionsRunAtTheirRateOnRealOrGameTime()
	{
		GameRun.NewSave();
		SteppedUpdateManager manager = new GameObject("Stepped Update Manager").AddComponent<SteppedUpdateManager>();
		Stepper stepper = new GameObject("Stepper").AddComponent<Stepper>();
		stepper.stepFrequency = 3f;
		var gameTimeDeltas = new List<float>();
		manager.RegisterSteppedUpdate(typeof(SerializationTests), delta => gameTimeDeltas.Add(delta), 1f, true);

		GameTime.timeScale = 0.5f;
		Host.RunFrames(9);
		GameTime.timeScale = 1f;
		Assert.Equal(3, stepper.deltas.Count);
		Assert.All(stepper.deltas, delta => Assert.Equal(0.1f, delta, 3));
		Assert.Equal(9, gameTimeDeltas.Count);
		Assert.All(gameTimeDeltas, delta => Assert.Equal(1f / 60f, delta, 4));
	}

	[Fact]
	public void TheGamepadMapsAnAttachedPadsKeysAndAxesToItsButtonsAndSticks()
	{
		GameRun.NewSave();
		Input.joystickNames = new[] { "OUYA Game Controller" };
		Assert.True(Gamepad.IsGamepadAvailable(0));
		Input.PressKey(KeyCode.Joystick1Button0);
		Input.SetAxis("Joy1 Axis 1", 0.8f);
		Input.SetAxis("Joy1 Axis 2", 0.2f);
		Host.Step();
		Assert.True(Gamepad.GetButtonDown(Gamepad.Button.Cross));
		Assert.False(Gamepad.GetButton(Gamepad.Button.Circle));
		Assert.Equal(new Vector2(0.8f, 0f), Gamepad.GetAnalogStick(Gamepad.AnalogStick.LeftAnalog));
	}
}
