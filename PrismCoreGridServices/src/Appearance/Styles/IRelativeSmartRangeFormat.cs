/*
 * Adds an outline rectangle computed from a given matrix range and point.
 */
namespace Prism.Core.GridServices.Appearance.Styles
{
	using System.Drawing;
	using System.Windows.Forms;
	using Prism.Core.GridServices;
	
	public interface IRelativeSmartRangeFormat : IRangeFormat, ISmartRangeFormat
	{
		Rectangle GetOutlineRectangle(IMatrixRange range, Point point);
	}
}
