namespace Prism.Core.GridServices.Serialization
{
    using System.Xml;

    ///<summary>
    /// ICollectionItemWriter does not own a XmlTextWriter to write itself,
    /// but rather writes to the XmlTextWriter that is given as
    /// an argument to its Serialize methods
    ///</summary>
    public interface ICollectionItemWriter
    {
		/// <summary>
		/// Serialization primitive
		/// </summary>
		void Serialize(object item, XmlTextWriter xtw);
		
		/// <summary>
		/// Serialization primitive with a tag
		/// </summary>
		void Serialize(object item, XmlTextWriter xtw, object tag);

        /// <summary>
        /// Position of the item being written within its collection.
        /// </summary>
        int CurrentIndex {get; set;}
    }
	
	public interface ICollectionItemReader
	{
		/// <summary>
		/// Name of the XML element this reader consumes.
		/// </summary>
		string ELEMENT_TAG {get;}
		object ReadElement(XmlTextReader reader);
		/// <summary>
		/// tag passes caller context through to the reader, just as the tag overload does for the
		/// writer.
		/// </summary>
		object ReadElement(XmlTextReader reader, object tag);
	}
	
	public interface IOrderedCollectionItemWriter : ICollectionItemWriter
	{
		/// <summary>
		/// order is written with the item so that readers can restore the collection's sequence.
		/// </summary>
		void Serialize(object item, XmlTextWriter xtw, int order);
		void Serialize(object item, XmlTextWriter xtw, int order, object tag);
		int Order {get;}
	}
	
	public interface IOrderedCollectionItemReader : ICollectionItemReader
	{
		/// <summary>
		/// Order read back from the element, used to sort items into their original sequence.
		/// </summary>
		int Order {get;}
	}
}
