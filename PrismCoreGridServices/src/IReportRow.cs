/*
 * Row contract giving its count and its count of visible fields.
 */
namespace Prism.Core.GridServices
{
    public interface IReportRow
	{
		int Count{get;}
		int CountVisibleFields{get;}
	}
}
