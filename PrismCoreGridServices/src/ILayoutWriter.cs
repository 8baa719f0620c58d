/*
 * Serializes a report layout to a string and exposes that layout.
 */
namespace Prism.Core.GridServices
{
	public interface ILayoutWriter
	{
		string Serialize();
		ReportLayout Layout{get;}
	}
}
