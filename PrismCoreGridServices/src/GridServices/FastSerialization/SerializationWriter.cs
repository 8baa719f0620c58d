using System.IO;

namespace GridServices.FastSerialization
{
	/// <summary>
	/// The binary writer that IOwnedDataSerializable and IFastSerializationTypeSurrogate write object members to.
	/// </summary>
	public class SerializationWriter : BinaryWriter
	{
		public SerializationWriter(Stream stream) : base(stream)
		{
		}
	}
}
