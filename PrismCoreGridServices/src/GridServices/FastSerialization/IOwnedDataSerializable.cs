using System;

namespace GridServices.FastSerialization {

	/// <summary>
	/// An interface to customize how individual types are saved.
	/// </summary>
	/// <remarks>
	/// The difference between IOwnedDataSerializable and ISerializable is that
	/// IOwnedDataSerializable.DeserializeOwnedData() is used to fill in an existing
	/// object instead of returning a new one.
	/// The same result would be achieved by adding:
	/// 
	///			[OnDeserialized]
	///			private void OnDeserialized (StreamingContext context)
	/// 
	/// to the class for which this interface is implemented.
	/// </remarks>
	public interface IOwnedDataSerializable {

		/// <summary>
		/// Serialized the object to the output writer.
		/// </summary>
		/// <param name="writer">The output writer.</param>
		/// <param name="context">Identifies the context in which the instance is currently serialized.</param>
		void SerializeOwnedData (SerializationWriter writer, Object context);

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		/// <param name="reader">The input reader.</param>
		/// <param name="context">Identifies the context in which the instance is currently deserialized.</param>
		void DeserializeOwnedData (SerializationReader reader, object context);
	}
}
