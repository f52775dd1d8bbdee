/*
 * Contract for types that load themselves from, and save themselves to, binary streams.
 */
using System.IO;


namespace RenvoTec
{
	/* SERIALIZE INTERFACE (DATA) */
	public interface IDravatroSerializable
	{
		IDravatroSerializable ReadBinary(BinaryReader aInput);
		void WriteBinary(BinaryWriter aOutput);
	}
}
