namespace Prism.Runtime.Common.Serialization
{
	using System.IO;
	using System.Xml;

	/// <summary>
	/// Writes an object as one XML element: the start element, what serializeObject writes inside it,
	/// and the closing tag.
	/// </summary>
	public abstract class AbstractWriter
	{
		private string key;
		private object value;
		private string startElement;

		/// <param name="key">The name the written object goes by; the element is named so until StartElement is set.</param>
		/// <param name="value">The object written.</param>
		protected AbstractWriter(string key, object value) {
			this.key = key;
			this.value = value;
			this.startElement = key;
		}

		public string Key {
			get {
				return this.key;
			}
		}

		public object Value {
			get {
				return this.value;
			}
		}

		/// <summary>
		/// The name of the element the object is written in.
		/// </summary>
		public string StartElement {
			get {
				return this.startElement;
			}
			set {
				this.startElement = value;
			}
		}

		/// <summary>
		/// Returns the object as serialized text.
		/// </summary>
		public string Serialize() {
			StringWriter text = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(text);
			xtw.WriteStartElement(this.startElement);
			this.serializeObject(xtw);
			xtw.WriteEndElement();
			xtw.Flush();
			return text.ToString();
		}

		/// <summary>
		/// Writes the attributes and the content of the start element.
		/// </summary>
		protected abstract void serializeObject(XmlTextWriter xtw);
	}
}
