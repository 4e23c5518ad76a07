// The parts nothing in the game's play joins yet: bit-packed packets (the dev screen's check), stepped updates, the gamepad.
using System;
using System.Collections.Generic;
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class SerializationTests
{
	[Fact]
	public void TheDevScreensSerializerReadsBackThePacketItWrote()
	{
		GameRun.Start();
		// Console output is captured while the scene loads and is put back in finally, even if the
		// load throws.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Commands.Execute("load MainMenu");
			Host.RunFrames(2);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Contains compares whole entries, so each expected string must be an entire printed line.
		string[] log = output.ToString().Split('\n');
		Assert.Contains("EventPacket", log);
		Assert.Contains("Event: Test parameters: Hello world x: 1234567 y: 123", log);
		Assert.Contains("Test class is: 578", log);
	}

	[Fact]
	public void AReadBufferHasItsWritersChecksumAndACorruptedOneDoesNot()
	{
		GameRun.NewSave();
		var written = new BitBuffer();
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.EventPacket }, written);
		byte[] data = written.ToArray();
		Assert.Equal(written.hash, new BitBuffer(data).hash);
		// Flipping one bit of the first byte is enough to change the hash.
		data[0] ^= 0x10;
		Assert.NotEqual(written.hash, new BitBuffer(data).hash);
	}

	[Fact]
	public void SeekRewindsForReadingAndRefusesToGoPastTheEnd()
	{
		GameRun.NewSave();
		var buffer = new BitBuffer();
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.UpdatePacket }, buffer);
		// Rewinds the position so that the header just written can be read back from the same
		// buffer.
		buffer.Seek(0);
		PacketHeader header;
		StructSerializer.ToStruct(buffer, out header);
		Assert.Equal(PacketHeader.Type.UpdatePacket, header.type);

		// A header takes 32 bits, and Seek(32) below lands on the second header. Seeking 16 bits
		// past the end is refused, so the write appends at bit 32 and the count becomes 33.
		buffer.Seek(buffer.bitCount + 16);
		buffer.Write(true);
		Assert.Equal(33, buffer.bitCount);

		var sent = new BitBuffer();
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.EventPacket }, sent);
		StructSerializer.ToBuffer(new PacketHeader { type = PacketHeader.Type.UpdatePacket }, sent);
		var received = new BitBuffer(sent.ToArray());
		StructSerializer.ToStruct(received, out header);
		StructSerializer.ToStruct(received, out header);
		// After both headers are read, seeking back to bit 32 rereads the second header, which is
		// UpdatePacket.
		received.Seek(32);
		StructSerializer.ToStruct(received, out header);
		Assert.Equal(PacketHeader.Type.UpdatePacket, header.type);
	}

	struct Fields
	{
		public uint count;
		public ulong id;
		public short offset;
		/// <summary>
		/// Stored with reduced precision, so 2.9 reads back as 3.
		/// </summary>
		[SerializeAsFixed(8)] public float speed;
		public string name;
	}

	[Fact]
	public void EveryFieldTypeRoundTripsAndACorruptStringLengthReadsAsEmpty()
	{
		GameRun.NewSave();
		Fields read;
		// The values are chosen past the range of int, past 32 bits and below zero, to check each
		// field's width and sign.
		StructSerializer.ToStruct(StructSerializer.ToBytes(new Fields { count = 4000000000u, id = 1UL << 40, offset = -1234, speed = 2.9f, name = "rhino" }), out read);
		Assert.Equal(4000000000u, read.count);
		Assert.Equal(1UL << 40, read.id);
		Assert.Equal(-1234, read.offset);
		Assert.Equal(3f, read.speed, 3);
		Assert.Equal("rhino", read.name);

		byte[] corrupt = StructSerializer.ToBytes(new Fields { name = "rhino" });
		corrupt[corrupt.Length - 6] = 0x7f; // the top byte of the name's length, before its 5 characters
		// With the length's top byte set, the declared length runs far past the data, and the
		// string reads back empty instead.
		StructSerializer.ToStruct(corrupt, out read);
		Assert.Equal(string.Empty, read.name);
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

		// Runs nine frames at half game speed. The scale is put back before the asserts, so a
		// failing assert cannot leave it changed for later tests.
		GameTime.timeScale = 0.5f;
		Host.RunFrames(9);
		GameTime.timeScale = 1f;
		// The stepper ran three times with 0.1 each, while the function registered with rate 1 and
		// true ran nine times with 1/60 each.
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
		// One step lets the pad read the pressed key and the axes. In the stick, axis 2's 0.2
		// comes back as 0.
		Host.Step();
		Assert.True(Gamepad.GetButtonDown(Gamepad.Button.Cross));
		Assert.False(Gamepad.GetButton(Gamepad.Button.Circle));
		Assert.Equal(new Vector2(0.8f, 0f), Gamepad.GetAnalogStick(Gamepad.AnalogStick.LeftAnalog));
	}
}
