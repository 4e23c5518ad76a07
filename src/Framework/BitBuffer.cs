/*
 * Packs bits into a growable byte list through one shared cursor, filling the least significant
 * bit of each byte first. The multi-bit Write and Read overloads loop over the single-bit methods,
 * so a value written with n bits reads back with the same n from the same position. _bitCount
 * records the furthest bit written and bounds Seek, while bitsRemaining counts up to the end of
 * the last allocated byte. hash runs CRC-32 over every stored byte, padding bits included.
 */
using System.Collections.Generic;

namespace Framework
{
public class BitBuffer
{
    List<byte> _buffer;
    /// <summary>
    /// Next bit position, shared by reads and writes; seek back before reading what was written.
    /// </summary>
    long _bitLocation;
    /// <summary>
    /// Furthest position written, or every bit of wrapped data; it only grows.
    /// </summary>
    long _bitCount;

	public BitBuffer(byte[] data)
	{
        // Wraps existing data for reading. All of its bits count as written, so Seek can reach them.
        _buffer = new List<byte>(data);
        _bitLocation = 0;
        _bitCount = data.Length * 8L;
    }
	
	public BitBuffer()
	{
		_buffer = new List<byte>();
		// Starts with one zero byte, so an empty buffer's ToArray returns one byte and
		// bitsRemaining is 8.
		_buffer.Add(0);
        _bitLocation = 0;
        _bitCount = 0;
    }

    static Crc32 _crcHasher = new Crc32();

    public void Write(bool bit)
    {
        // Bit n lives in byte n/8 at bit n%8; for n = 13 that is byte 1, bit 5. Growing by one
        // byte is enough because the cursor moves one bit per write.
        int byteLocation = (int)_bitLocation >> 3;
        
        if (byteLocation >= _buffer.Count)
            _buffer.Add(0);

        // Only 1 bits touch the byte; a 0 bit leaves the existing value, which is zero in newly
        // added bytes.
        if (bit)
        {
            int bitLocation = (int)_bitLocation & 7;
            _buffer[byteLocation] |= (byte) (1 << bitLocation);
        }
        
        _bitLocation++;
        
        // Rewriting inside already-written data after a Seek does not raise the count.
        if (_bitLocation > _bitCount)
            _bitCount++;
    }

	public void Write(byte data, int numBits)
	{
		for(int i=0; i<numBits; i++)
		{
            Write((((data >> i) & 1) != 0));
		}
    }
	
	/// <summary>
	/// Writes the first numBits bits, starting with the low bit of data[0]; once numBits reaches
	/// zero the remaining bytes add nothing, and a count above data.Length*8 writes only
	/// data.Length*8 bits.
	/// </summary>
	public void Write(byte[] data, int numBits)
	{
		for(int i=0; i<data.Length; i++)
		{
			byte dataByte = data[i];

            for (int j = 0; j < 8; j++)
            {
                if (numBits == 0)
                    break;
                
                Write((((dataByte >> j) & 1) != 0));
                numBits--;
            }
		}
    }

	public void Write(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
		{
			byte dataByte = data[i];

			for(int j=0; j<8; j++)
			{
                Write((((dataByte >> j) & 1) != 0));
			}
		}
    }
	
	/// <summary>
	/// Copies only the other buffer's written bits, not the padding in its last byte.
	/// </summary>
	public void Write(BitBuffer data)
	{
		Write(data.ToArray(), (int)data.bitCount);
	}

    public bool Read()
    {
        int byteLocation = (int)_bitLocation >> 3;
        
        // Past the byte list it logs and returns false without moving the cursor; bits past
        // _bitCount but inside the last byte read as zero with no error.
        if(byteLocation >= _buffer.Count)
        {
            DebugUtils.LogError("Read past end of buffer: " + _bitLocation);
            DebugUtils.LogError(UnityEngine.StackTraceUtility.ExtractStackTrace());
            return false;
        }
        
        int bitLocation = (int)_bitLocation & 7;
        _bitLocation++;
        
        return (_buffer[byteLocation] & (1 << bitLocation)) == 0 ? false : true;
    }

    public byte[] Read(int numBits)
    {
        return Read(numBits, 0);
    }

    /// <summary>
    /// minBytes pads the result for BitConverter: numBits 5 with minBytes 4 gives 4 bytes, where
    /// the data sits in the low 5 bits of byte 0 and the rest are zero.
    /// </summary>
    public byte[] Read(int numBits, int minBytes)
    {
        // (numBits / 8) + ((numBits % 8) == 0 ? 0 : 1)
        int byteCount = (numBits >> 3) + ((numBits & 7) == 0 ? 0 : 1);

        if (byteCount < minBytes)
            byteCount = minBytes;

        byte[] data = new byte[byteCount];

        for (int i = 0; i < numBits; i++)
        {
            int byteLocation = i >> 3;

            if (this.Read())
            {
                int bitLocation = i & 7;
                data[byteLocation] |= (byte) (1 << bitLocation);
            }
        }

        return data;
    }

    public void Seek(long seekPosition)
    {
        // Valid positions run from 0 to _bitCount inclusive; an out-of-range request logs and
        // leaves the cursor unchanged.
        if (seekPosition < 0 || seekPosition > _bitCount)
        {
            DebugUtils.LogError("Cannot seek past end of buffer!");
            return;
        }
        
        _bitLocation = seekPosition;
    }

    public byte[] ToArray()
    {
        return _buffer.ToArray();
    }

    public void Dump()
    {
        DebugUtils.Log("Buffer length: " + _buffer.Count);
        DebugUtils.Log("Bit location: " + _bitLocation);

        string str = string.Empty;

        foreach(byte k in _buffer)
        {
            str += k.ToString() + " ";
        }

        DebugUtils.Log("buf: " + str);
        DebugUtils.Log("Hash: " + this.hash);
    }
    
    public long seekPosition
    {
        get
        {
            // Byte index of the cursor, rounded down: bit 13 gives 1.
            return _bitLocation >> 3;
        }
    }
    
    public long bitsRemaining
    {
        get
        {
            return _buffer.Count * 8L - _bitLocation;
        }
    }

    public long bitCount
    {
        get
        {
            return _bitCount;
        }
    }

    public uint hash
    {
        get
        {
            return _crcHasher.ComputeChecksum(_buffer.ToArray());
        }
    }
}
}
