/*
 * Reads one layout element from an XmlTextReader and exposes a tag string.
 */
namespace Prism.Core.GridServices
{
	using System.Xml;

	public interface ILayoutReader
	{
        void ReadElement(XmlTextReader reader);
		string Tag {get;}
	}
}
