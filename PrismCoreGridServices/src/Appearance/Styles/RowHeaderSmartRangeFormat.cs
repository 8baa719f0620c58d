/*
 * Prepare computes a rectangle covering the row header panel, widened by the column header panel
 * when one exists, and caches it. Evaluate and GetOutlineRectangle both answer from that cached
 * rectangle. Prepare must therefore run before them, or they use the last computed rectangle or
 * Rectangle.Empty.
 */
namespace Prism.Core.GridServices.Appearance.Styles
{
	using System;
	using System.Drawing;
	using Prism.Core.GridServices;
	using Prism.Core.GridServices.Appearance;
	using Prism.Runtime.Common.Drawing.Theme;

	internal class RowHeaderSmartRangeFormat : SmartRangeFormat
	{
		private Rectangle outline	= Rectangle.Empty;

		public RowHeaderSmartRangeFormat(Prism.Core.GridServices.Appearance.Appearance appearance, Style style) : base(appearance, RangeTypes.Smart) {
			this.style = style;
		}

		public override void Prepare() {
			PanelRange rowHeaders		= report.Matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
			PanelRange columnHeaders	= report.Matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);
			int headerFields			= 0;
			// Reset first so that, when there are no visible header rows, the outline stays empty
			// and Evaluate returns false for every point.
			this.outline				= Rectangle.Empty;

			if (rowHeaders.HeaderRows.CountVisibleRows > 0) {
				ReportRow row = rowHeaders.HeaderRows[0];

				if (row.CountVisibleFields > 0) {					
					FieldRange field = row[0];

					if (field.Cells.Count > 0) {
						// One row is left out at the top when the first header row's first field
						// has cells; e.g. a panel at Y 0 with height 5 gives an outline at Y 1
						// with height 4.
						headerFields = 1;
					}
				}

				if (columnHeaders == null) {
					this.outline	= new Rectangle(new Point(rowHeaders.Panel.Location.X, rowHeaders.Panel.Location.Y + headerFields),
						new Size(rowHeaders.Panel.Width, rowHeaders.Panel.Height - headerFields));
				} else {
					this.outline	= new Rectangle(new Point(rowHeaders.Panel.Location.X, rowHeaders.Panel.Location.Y + headerFields),
						new Size(rowHeaders.Panel.Width + columnHeaders.Panel.Width, rowHeaders.Panel.Height - headerFields));
				}
			}
		}

		///<summary>
		///Evaluates if the given point in the Matrix is contained by this smart range
		///</summary>
		public override bool Evaluate(IMatrixRange currentRange, Point point) {
			return this.outline.Contains(point);
		}


		///<summary>
		///Returns the outline rectangle of this smart range
		///</summary>
		public override Rectangle GetOutlineRectangle() {
			return this.outline;
		}

		public override GridThemeElementNames ThemeKey {
			get {
				return GridThemeElementNames.SummaryTable;
			}
		}
	}
}
