/*
 * Extends themed range formats with evaluation at a position, an outline rectangle and a
 * preparation step.
 */
namespace Prism.Core.GridServices.Appearance.Styles
{
	using System.Drawing;
	using Prism.Core.GridServices;

	public interface ISmartRangeFormat : IRangeFormat, IThemedRangeFormat
	{
		bool Evaluate(IMatrixRange range, Point position);
		Rectangle GetOutlineRectangle();
		void Prepare();
	}
}
