/*
 * Report element with location, offset, size and total size, a settable direction and anchor
 * element, and a layout restart.
 */
namespace Prism.Core.GridServices
{
	public interface IReportLayoutElement : IReportElement
	{
		ReportPoint Location{get;}
		ReportPoint Offset{get;}
		int Width{get;}
		int Height{get;}
		int TotalWidth{get;}
		int TotalHeight{get;}
		LayoutDirection Direction{get;set;} 
		IReportLayoutElement Anchor {get;set;}
		void RestartLayout();
	}
}
