using System;

namespace GridServices.FastSerialization
{
	/// <summary>
	/// Special confutation to handle even non-[Serilizable] types.
	/// The surrogate will control serialization and deserialization of the type.
	/// </summary>
	/// <remarks>
	/// Types that implement IFastSerializationTypeSurrogate will cause all
	/// serialization to be delegated to the surrogate.
	/// </remarks>
	public interface IFastSerializationTypeSurrogate
	{
		/// <summary>
		/// Return true for all types supported by the surrogate.
		/// </summary>
		bool SupportsType(Type type);

		/// <summary>
		/// The surrogate should write all object members to the writer.
		/// </summary>
		void Serialize(SerializationWriter writer, object value);

		/// <summary>
		/// The surrogate should read all object members from the reader.
		/// </summary>
		object Deserialize(SerializationReader reader, Type type);
	}
}
