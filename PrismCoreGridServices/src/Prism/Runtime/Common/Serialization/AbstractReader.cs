namespace Prism.Runtime.Common.Serialization
{
	using System.Xml;

	/// <summary>
	/// Reads back an object that an AbstractWriter of the same key wrote.
	/// </summary>
	public abstract class AbstractReader
	{
		private string key;

		protected AbstractReader(string key) {
			this.key = key;
		}

		public string Key {
			get {
				return this.key;
			}
		}

		/// <summary>
		/// Reads the object's element from the reader.
		/// </summary>
		public abstract void ReadElement(XmlTextReader reader);
	}
}
