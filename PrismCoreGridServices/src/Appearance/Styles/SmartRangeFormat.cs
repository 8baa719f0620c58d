namespace Prism.Core.GridServices.Appearance.Styles
{
	using System.Drawing;
	using Prism.Core.GridServices;
	using Prism.Runtime.Common.Drawing.Theme;

	/// <summary>
	/// A format that finds its ranges by their position in the matrix rather than by their keys:
	/// Prepare works out the area for the current layout, and Evaluate tells whether a range at a
	/// given cell falls in it. Its colours come from a theme element.
	/// </summary>
	public abstract class SmartRangeFormat : RangeFormat, ISmartRangeFormat
	{
		protected Report report;

		/// <summary>
		/// A smart format of the appearance's report; it is keyed by its kind, as it covers no
		/// range by key.
		/// </summary>
		protected SmartRangeFormat(Prism.Core.GridServices.Appearance.Appearance appearance, RangeTypes type)
			: base(null, null, type, null, false)
		{
			this.report = appearance.Report;
			this.start = this.GetType().Name;
			this.end = this.start;
		}

		#region ISmartRangeFormat Members

		/// <summary>
		/// True when the range at the given position lies in the outline.
		/// </summary>
		public virtual bool Evaluate(IMatrixRange range, Point position)
		{
			return this.GetOutlineRectangle().Contains(position);
		}

		public abstract Rectangle GetOutlineRectangle();

		public abstract void Prepare();

		#endregion

		#region IThemedRangeFormat Members

		public abstract GridThemeElementNames ThemeKey { get; }

		/// <summary>
		/// The theme colour becomes the back colour of the format's style.
		/// </summary>
		public void ApplyThemeColor(Color color)
		{
			this.style.BackColor = color;
		}

		/// <summary>
		/// The colour of the theme element becomes the back colour of the format's style.
		/// </summary>
		public void ApplyTheme(IThemeElement element)
		{
			this.ApplyThemeColor(element.Color);
		}

		#endregion
	}
}
