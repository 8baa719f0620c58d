namespace Prism.Core.GridServices
{
	using System.Drawing;

	using Prism.Core.GridServices.Appearance;
	using Prism.Runtime.Common.ValueMasks;

	/// <summary>
	/// The look of a range: colours, font, alignment, border and the mask of its values.
	/// </summary>
	public class Style
	{
		/// <summary>
		/// Whether a style shows a range as it is, or highlighted.
		/// </summary>
		public enum StyleBehavior
		{
			regular,
			highlight
		}

		#region Fields

		protected string name;
		protected StyleBehavior behavior = StyleBehavior.regular;
		protected Color backColor;
		protected Color foreColor;
		protected Font textFont;
		protected ContentAlignment textAlignment = ContentAlignment.BottomLeft;
		/// <summary>
		/// Drawn on every side until a style gives a border of its own.
		/// </summary>
		protected Border border = new Border(BorderEdgeType.All);
		protected bool showValues = true;
		protected ValueMask mask = new ValueMask();
		/// <summary>
		/// Whether repeated members of a range merge into one cell.
		/// </summary>
		protected bool grouped = true;

		#endregion

		/// <summary>
		/// A style named by the key that collections look it up by.
		/// </summary>
		protected Style(string name)
		{
			this.name = name;
		}

		#region Properties

		public string Name
		{
			get { return this.name; }
		}

		public StyleBehavior Behavior
		{
			get { return this.behavior; }
			set { this.behavior = value; }
		}

		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		public Font TextFont
		{
			get { return this.textFont; }
			set { this.textFont = value; }
		}

		public ContentAlignment TextAlignment
		{
			get { return this.textAlignment; }
			set { this.textAlignment = value; }
		}

		public Border Border
		{
			get { return this.border; }
			set { this.border = value; }
		}

		/// <summary>
		/// False hides the values of the ranges that take this style.
		/// </summary>
		public bool ShowValues
		{
			get { return this.showValues; }
		}

		public ValueMask Mask
		{
			get { return this.mask; }
			set { this.mask = value; }
		}

		public bool Grouped
		{
			get { return this.grouped; }
		}

		#endregion
	}
}
