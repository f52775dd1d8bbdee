/*
 * Provides binary read and write helpers over BinaryReader and BinaryWriter. The single-value form
 * picks the bool, int or string call by testing T. The dictionary form reads an int count, then
 * that many key and value pairs through the single-value form. The class form passes the stream to
 * the type's own ReadBinary and WriteBinary.
 */
using System.Collections.Generic;
using System.IO;


namespace RenvoTec
{
	/* SERIALIZE A VALUE (bool, int, string) */
	public static class DravatroSerializer<T>
	{
		public static void Read(BinaryReader aInput, ref T aValue)
		{
			if (typeof(T) == typeof(bool))
			{
				aValue = (T)(object)aInput.ReadBoolean();
			}
			else if (typeof(T) == typeof(int))
			{
				aValue = (T)(object)aInput.ReadInt32();
			}
			else
			{
				// Any T other than bool or int takes this branch, so T must then be string for the
				// cast to succeed.
				aValue = (T)(object)aInput.ReadString();
			}
		}

		public static void Write(BinaryWriter aOutput, T aValue)
		{
			if (typeof(T) == typeof(bool))
			{
				aOutput.Write((bool)(object)aValue);
			}
			else if (typeof(T) == typeof(int))
			{
				aOutput.Write((int)(object)aValue);
			}
			else
			{
				aOutput.Write((string)(object)aValue);
			}
		}
	}

	/* SERIALIZE A DICTIONARY: the count, then each key and value */
	public static class DravatroSerializer<TDictionary, TKey, TValue> where TDictionary : IDictionary<TKey, TValue>, new()
	{
		public static void Read(BinaryReader aInput, ref TDictionary aValue)
		{
			aValue = new TDictionary();
			int l_Count = 0;
			DravatroSerializer<int>.Read(aInput, ref l_Count);
			for (int i = 0; i < l_Count; ++i)
			{
				TKey l_Key = default(TKey);
				TValue l_Value = default(TValue);
				DravatroSerializer<TKey>.Read(aInput, ref l_Key);
				DravatroSerializer<TValue>.Read(aInput, ref l_Value);
				// The indexer is used rather than Add, so a repeated key keeps the last value read
				// and does not throw.
				aValue[l_Key] = l_Value;
			}
		}
	}

	/* SERIALIZE A CLASS THROUGH IDravatroSerializable */
	public static class DravatroSerializerClass<T> where T : IDravatroSerializable, new()
	{
		public static void Read(BinaryReader aInput, out T aValue)
		{
			// ReadBinary runs on a fresh instance, and what it returns is cast to T.
			aValue = (T)new T().ReadBinary(aInput);
		}

		public static void Write(BinaryWriter aOutput, T aValue)
		{
			aValue.WriteBinary(aOutput);
		}
	}
}
