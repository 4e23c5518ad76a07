/*
 * Converts structs to and from BitBuffer streams by reflection, walking the public instance fields
 * in the order GetFields returns them. GetBitPrecision chooses each field's width from its
 * BitPrecision, SerializeAsFixed or CompressedEnum attribute, or else from a default size, and the
 * writer and reader must reach the same width field by field. Nested structs are written inline,
 * class fields carry a one-bit null flag before their own fields, strings are a 32-bit length
 * followed by ASCII bytes, and fixed-point floats become unsigned codes. On reading, signed values
 * narrower than their type are sign-extended from their bit width.
 */
using System;
using System.Reflection;

using System.Text;

using UnityEngine;

namespace Framework
{
/// <summary>
/// Sets the width of an integer or enum field; on a float it logs an error and the default 32 bits
/// apply.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class BitPrecision : Attribute
{
    public int numBits;

    public BitPrecision(int bits)
    {
        numBits = bits;
    }
}

/// <summary>
/// Sends an enum with just enough bits for its smallest and largest values, plus a sign bit.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CompressedEnum : Attribute
{
    public CompressedEnum()
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeAsFixed : Attribute
{
    public float min;
    public float max;
    public int numBits;
    
    /// <summary>
    /// The range is symmetric around zero: 4 bits give max 15 and min -15.
    /// </summary>
    public SerializeAsFixed(int bits)
    {
        numBits = bits;
        max = (1 << bits) - 1;
        min = -max;
    }
}

public static class StructSerializer
{
	
    /// <summary>
    /// Counts the bits of the larger magnitude plus one for the sign: min -3 and max 5 shift 5 to
    /// 2, 1, 0, giving 4; a zero range gives 1.
    /// </summary>
    static int GetBitsRequiredForSignedInt(int min, int max)
    {
        max = Mathf.Max(Mathf.Abs(min), Mathf.Abs(max));
        
        int numBits = 1;
        
        while(max > 0)
        {
            max = max >> 1;
            numBits++;
        }
        
        return numBits;
    }
    
    /// <summary>
    /// Returns the first matching attribute, or null when the field has none.
    /// </summary>
    static T GetCustomAttribute<T>(FieldInfo info) where T : System.Attribute
    {
        object[] attributes = info.GetCustomAttributes(typeof(T), true);
        
        foreach(object attribute in attributes)
        {
            return (T)attribute;
        }
        
        return default(T);
    }

    /// <summary>
    /// The first attribute that applies to the value sets the width; otherwise the value's runtime
    /// type decides, then the field's declared type. An unknown type logs an error and returns 0,
    /// so no bits are written for it.
    /// </summary>
    static int GetBitPrecision(FieldInfo info, object obj)
    {
        object[] attributes = info.GetCustomAttributes(true);

        foreach(object attribute in attributes)
        {
            if(attribute.GetType() == typeof(BitPrecision))
            {
                if(obj is float)
                {
                    DebugUtils.LogError("Cannot use attribute BitPrecision on float, consider using SerializeAsFixed");
                }
                else
                {
                    return ((BitPrecision)attribute).numBits;
                }
            }
            else if(attribute.GetType() == typeof(SerializeAsFixed))
            {
                if(obj is float)
                {
                    return ((SerializeAsFixed)attribute).numBits;
                }
                else
                {
                    DebugUtils.LogError("Cannot use SerializeAsFixed attribute on type " + obj.GetType());
                }
            } else if(attribute.GetType() == typeof(CompressedEnum) && obj.GetType().IsEnum)
            {
                Array values = Enum.GetValues(obj.GetType());

                // Both limits start at 0, so an enum with only positive values is still measured
                // from 0.
                int min = 0;
                int max = 0;
                
                foreach(int val in values)
                {
                    if(val < min)
                        min = val;
                    
                    if(val > max)
                        max = val;
                }
                
                DebugUtils.Log("Bits required for " + obj.GetType().Name + " is " + GetBitsRequiredForSignedInt(min, max));
                return GetBitsRequiredForSignedInt(min, max);
            }
        }

        // Default widths: 32 for int, uint, float, enums and a string's length prefix, 64 for long
        // and ulong, and 16 for short.
        if (obj is int || obj is uint)
            return 32;
        if (obj is long || obj is ulong)
            return 64;
        if (obj is float)
            return 32;
		if (obj is short)
			return 16;
        
        if(info.FieldType.IsEnum)
            return 32;

        if (info.FieldType == typeof(string))
            return 32; // 4 bytes for length

        DebugUtils.LogError("Don't know size of " + info.Name);

        return 0;
    }

    /// <summary>
    /// The last byte is padded with zero bits, and even an empty struct yields one byte.
    /// </summary>
    public static byte[] ToBytes<T>(T obj) where T : struct
    {
        BitBuffer buffer = new BitBuffer();

        StructToBytes(obj, buffer);
		
		return buffer.ToArray();
    }

    public static void ToBuffer<T>(T obj, BitBuffer buffer)  where T : struct
    {
        StructToBytes(obj, buffer);
    }

    static void StructToBytes(object obj, BitBuffer buffer)
    {
        Type theType = obj.GetType();
        
        FieldInfo[] fieldInfos = theType.GetFields(BindingFlags.Instance | BindingFlags.Public);
        
        foreach(FieldInfo info in fieldInfos)
        {
            object val = info.GetValue(obj);
            Type type = info.FieldType;
            
            // Structs, meaning value types that are neither primitive nor enum, are written inline
            // with no marker.
            if(type.IsClass == false && type.IsEnum == false && type.IsValueType && type.IsPrimitive == false)
            {
                StructToBytes(val, buffer);
                continue;
            }
            
            int numBits = GetBitPrecision(info, val);
            
            if(val is int)
            {
                // Write keeps the low numBits bits of these bytes, so BitPrecision(4) on -3 stores
                // 1101, which the reader sign-extends.
                buffer.Write(BitConverter.GetBytes((int)val), numBits);
            }
            else if(val is uint)
            {
                buffer.Write(BitConverter.GetBytes((uint)val), numBits);
            }
            else if(val is short)
            {
                buffer.Write(BitConverter.GetBytes((short)val), numBits);
            }
            else if(val is long)
            {
                buffer.Write(BitConverter.GetBytes((long)val), numBits);
            }
            else if(val is ulong)
            {
                buffer.Write(BitConverter.GetBytes((ulong)val), numBits);
            }
            else if(val is float)
            {
                // A float with no SerializeAsFixed gets width 32 and is written as its raw IEEE
                // bytes; any other width uses the fixed-point path.
                if(numBits == 32)
                {
                    buffer.Write(BitConverter.GetBytes((float)val), numBits);
                }
                else
                {
                    SerializeAsFixed fixedPrecision = GetCustomAttribute<SerializeAsFixed>(info);
                    
                    if(fixedPrecision == null)
                    {
                        DebugUtils.LogError("Error calculating number of bits needed for " + info.Name);
                    }
                    else
                    {
                        float fVal = (float)val;
                        
                        if(fVal < fixedPrecision.min || fVal > fixedPrecision.max)
                        {
                            DebugUtils.LogWarning("Truncation on floating point field " + info.Name + " when serialized as fixed point value!  " +
                                                  "Value was: " + fVal + " min: " + fixedPrecision.min + " max: " + fixedPrecision.max);
                            fVal = Mathf.Clamp(fVal, fixedPrecision.min, fixedPrecision.max);
                        }
                        
                        uint maxValue = (uint)((1 << fixedPrecision.numBits) - 1);
                        
                        float normVal = (fVal - fixedPrecision.min) / (fixedPrecision.max - fixedPrecision.min);
                        // With 4 bits, min is -15, max 15 and maxValue 15. The value 3 gives norm
                        // 0.6 and x = 9, which decodes back to 3. The value goes to the nearest code,
                        // and the step between codes is (max-min)/maxValue, which is 2 for any width.
                        uint x = (uint)Mathf.RoundToInt(normVal * maxValue);
                        
                        buffer.Write(BitConverter.GetBytes(x), numBits);
                    }
                }
            }
            else if(type.IsEnum)
            {
                // Enums are written from their int value, at the CompressedEnum width or the
                // default 32.
                buffer.Write(BitConverter.GetBytes((int)val), numBits);
            }
            else if(type == typeof(string))
            {
                if(val == null)
                {
                    // A null string is written as length 0 and reads back as an empty string, not
                    // null.
                    buffer.Write(BitConverter.GetBytes(0), 32);
                }
                else
                {
                    // Encoding.ASCII replaces non-ASCII characters with '?'. The prefix counts
                    // bytes and always takes 32 bits, whatever attributes the field has.
                    byte[] strBytes = System.Text.Encoding.ASCII.GetBytes((string)val);
                    
                    buffer.Write(BitConverter.GetBytes(strBytes.Length), 32);
                    buffer.Write(strBytes);
                }
            }
            else if(type.IsClass)
            {
                if(val == null)
                {
                    // One flag bit: false for null, or true followed by the object's own public
                    // fields.
                    buffer.Write(false);
                }
                else
                {
                    buffer.Write(true);
                    StructToBytes(val, buffer);
                }
            }
            else
            {
                DebugUtils.LogError("Unsupported type: " + type.Name);
            }
        }
    }

    /// <summary>
    /// The boxed default lets reflection fill the fields in place; unboxing at the end copies the
    /// result out.
    /// </summary>
    public static void ToStruct<T>(BitBuffer buffer, out T objOut) where T : struct
    {
        object obj = default(T);

        BytesToStruct(ref obj, buffer);

        objOut = (T)obj;
    }
    
    /// <summary>
    /// Returns the number of whole bytes consumed, rounded down.
    /// </summary>
    public static long ToStruct<T>(byte[] data, out T objOut) where T : struct
    {
        object obj = default(T);

        BitBuffer buffer = new BitBuffer(data);

        BytesToStruct(ref obj, buffer);

        objOut = (T)obj;

        return buffer.seekPosition;
    }

    /// <summary>
    /// Sign-extends from bit numBits-1: for 4 bits, 1101 (13) xor 8 gives 5, and 5 - 8 wraps to -3;
    /// 0101 (5) xor 8 gives 13, and 13 - 8 gives 5. The bits above numBits must be zero, as Read's
    /// zeroed array ensures.
    /// </summary>
    static uint SignExtend(uint data, int numBits)
    {
        uint m = 1U << (numBits - 1);
        data = (data ^ m) - m;
        return data;
    }
    
    static ulong SignExtend(ulong data, int numBits)
    {
        ulong m = 1UL << (numBits - 1);
        data = (data ^ m) - m;
        return data;
    }

    static void BytesToStruct(ref object obj, BitBuffer buffer)
    {
        Type theType = obj.GetType();

        FieldInfo[] fieldInfos = theType.GetFields(BindingFlags.Instance | BindingFlags.Public);

        foreach (FieldInfo info in fieldInfos)
        {
            object val = info.GetValue(obj);
            Type type = info.FieldType;

            // GetValue hands back a boxed copy; the recursion fills that box, and SetValue stores
            // it back into the parent.
            if (type.IsClass == false && type.IsEnum == false && type.IsValueType && type.IsPrimitive == false)
            {
                BytesToStruct(ref val, buffer);
                info.SetValue(obj, val);
                continue;
            }

            // The width comes from the field's current value, so the runtime type checks match the
            // ones the writer made.
            int numBits = GetBitPrecision(info, val);

            if (val is int)
            {
                // Reading at least 4 bytes gives ToUInt32 a full array even for narrow widths.
                info.SetValue(obj, (int)SignExtend(BitConverter.ToUInt32(buffer.Read(numBits, sizeof(uint)), 0), numBits));
            }
            else if (val is uint)
            {
                // Unsigned types are not sign-extended.
                info.SetValue(obj, BitConverter.ToUInt32(buffer.Read(numBits, sizeof(uint)), 0));
            }
            else if (val is short)
            {
                // Read as 32 bits, sign-extended at its width (16 by default), then narrowed to
                // short.
                info.SetValue(obj, (short)SignExtend(BitConverter.ToUInt32(buffer.Read(numBits, sizeof(uint)), 0), numBits));
            }
            else if (val is long)
            {
                info.SetValue(obj, (long)SignExtend(BitConverter.ToUInt64(buffer.Read(numBits, sizeof(ulong)), 0), numBits));
            }
            else if (val is ulong)
            {
                info.SetValue(obj, BitConverter.ToUInt64(buffer.Read(numBits, sizeof(ulong)), 0));
            }
            else if (val is float)
            {
                if (numBits == 32)
                {
                    info.SetValue(obj, BitConverter.ToSingle(buffer.Read(numBits, sizeof(float)), 0));
                }
                else
                {
                    SerializeAsFixed fixedPrecision = GetCustomAttribute<SerializeAsFixed>(info);

                    if(fixedPrecision == null)
                    {
                        DebugUtils.LogError("Error calculating number of bits needed for " + info.Name);
                    }
                    else
                    {
                        uint maxValue = (uint)((1 << fixedPrecision.numBits) - 1);
                        uint x = BitConverter.ToUInt32(buffer.Read(numBits, sizeof(uint)), 0);

                        // Reverses the writer: code 9 out of 15 gives 0.6, and 0.6 * 30 - 15 = 3.
                        float normVal = (float)x / maxValue;
                        float fVal = normVal * (fixedPrecision.max - fixedPrecision.min) + fixedPrecision.min;

                        info.SetValue(obj, fVal);
                    }
                }
            }
            else if (type.IsEnum)
            {
                // Sign extension lets negative values survive, matching the sign bit that
                // CompressedEnum reserves.
                info.SetValue(obj, (int)SignExtend(BitConverter.ToUInt32(buffer.Read(numBits, sizeof(uint)), 0), numBits));
            }
            else if (type == typeof(string))
            {
                int lenBits = 32;

                int len = (int)BitConverter.ToUInt32(buffer.Read(lenBits, sizeof(uint)), 0);

                if (len < 0 || (long)len * 8 > buffer.bitsRemaining)
                {
                    // The length comes from the stream; one longer than what is left is corrupt.
                    DebugUtils.LogError("String length past end of buffer: " + len);
                    info.SetValue(obj, string.Empty);
                }
                else if (len > 0)
                {
                    byte[] strBytes = buffer.Read(len * 8);

                    string str = System.Text.Encoding.ASCII.GetString(strBytes);

                    info.SetValue(obj, str);
                }
                else
                {
                    info.SetValue(obj, string.Empty);
                }
            }
            else if (type.IsClass)
            {
                // This flag bit mirrors the one the writer puts before every class field.
                bool isNull = !buffer.Read();

                if (isNull)
                {
                    info.SetValue(obj, null);
                }
                else
                {
                    // The type needs a public parameterless constructor for
                    // Activator.CreateInstance.
                    object valCopy = Activator.CreateInstance(type);
                    BytesToStruct(ref valCopy, buffer);
                    info.SetValue(obj, valCopy);
                }
            }
            else
            {
                DebugUtils.LogError("Unsupported type: " + type.Name);
            }
        }
    }
}
}
