namespace Prism.Core.GridServices.Appearance
{
	using System.Collections;
	using System.Drawing;

	using Prism.Core.GridServices.Appearance.Styles;

	/// <summary>
	/// The smart formats of a report: each lays its style on the ranges that fall in its area of
	/// the laid out matrix and carry no format of their own.
	/// </summary>
	public class FormattingTemplate
	{
		protected Appearance appearance;
		protected ArrayList smartFormats = new ArrayList();

		/// <summary>
		/// The template of an appearance: the row header block of the report's summary table.
		/// </summary>
		public FormattingTemplate(Appearance appearance)
		{
			this.appearance = appearance;
			this.smartFormats.Add(new RowHeaderSmartRangeFormat(appearance, StylesFactory.GetDefaultVerticalMemberRangeStyle()));
		}

		/// <summary>
		/// Prepares each smart format for the current layout, then gives its style to the ranges
		/// of its outline that it evaluates to and that have no format of their own. Values are
		/// left alone: they take their format as they are placed.
		/// </summary>
		public void Prepare()
		{
			ReportMatrix matrix = this.appearance.Report.Matrix;
			foreach (ISmartRangeFormat format in this.smartFormats)
			{
				format.Prepare();
				format.ParticipatingRanges = new MatrixRangeCollection();
				Rectangle outline = format.GetOutlineRectangle();
				for (int row = outline.Top; row < outline.Bottom; row++)
				{
					for (int col = outline.Left; col < outline.Right; col++)
					{
						IMatrixRange range = matrix[row, col];
						if (range == null || range.Key == null || range is ValueRange || this.appearance.HasFormat(range) || format.ParticipatingRanges.Contains(range))
						{
							continue;
						}
						if (format.Evaluate(range, new Point(col, row)))
						{
							range.CurrentStyle = format.Style;
							format.ParticipatingRanges.Add(range);
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the style is the style of one of the smart formats.
		/// </summary>
		internal bool IsSmartStyle(Style style)
		{
			foreach (ISmartRangeFormat format in this.smartFormats)
			{
				if (format.Style == style)
				{
					return true;
				}
			}
			return false;
		}
	}
}
