using System.IO;

namespace GridServices.FastSerialization
{
	/// <summary>
	/// The binary reader that IOwnedDataSerializable and IFastSerializationTypeSurrogate read object members from.
	/// </summary>
	public class SerializationReader : BinaryReader
	{
		public SerializationReader(Stream stream) : base(stream)
		{
		}
	}
}
