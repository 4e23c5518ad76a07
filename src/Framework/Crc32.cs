/*
 * Computes the standard reflected CRC-32 of a byte array, using a 256-entry lookup table that the
 * constructor builds from the polynomial 0xEDB88320.
 */
using System;

namespace Framework
{
public class Crc32
{
    private uint[] table;

    public Crc32()
    {
        uint poly = 0xedb88320;
        table = new uint[256];
        uint temp = 0;
        for (uint i = 0; i < table.Length; ++i)
        {
            temp = i;
            for (int j = 8; j > 0; --j)
            {
                if ((temp & 1) == 1)
                {
                    temp = (temp >> 1) ^ poly;
                }
                else
                {
                    temp >>= 1;
                }
            }
            table[i] = temp;
        }
    }

    public uint ComputeChecksum(byte[] bytes)
    {
        // The register starts at all ones and the result is inverted; each byte xors into the low
        // 8 bits of the register to pick a table entry.
        uint crc = 0xffffffff;
        for (int i = 0; i < bytes.Length; ++i)
        {
            byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (crc >> 8) ^ table[index];
        }
        return ~crc;
    }

    public byte[] ComputeChecksumBytes(byte[] bytes)
    {
        // BitConverter orders the four bytes by machine endianness.
        return BitConverter.GetBytes(ComputeChecksum(bytes));
    }
}
}
