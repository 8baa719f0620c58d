using System.Drawing;
using Prism.Libraries.QuestionComposition.Data;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The range of one dimension in a panel; its children are the slicer ranges that show the
	/// dimension. Keyed by the dimension's unique name.
	/// </summary>
	public class DimensionRange : MatrixRangeBase
	{
		protected IDimension dimensionality;
		protected PanelRange panelRange;
		protected SlicerRangeCollection slicerRanges = new SlicerRangeCollection();
		protected bool multipleFieldsPerDimension;

		public DimensionRange(IDimension dimension, PanelRange panelRange, bool multipleFieldsPerDimension)
			: base(dimension.UniqueName, dimension.UniqueName)
		{
			this.dimensionality = dimension;
			this.panelRange = panelRange;
			this.direction = panelRange.Direction;
			this.multipleFieldsPerDimension = multipleFieldsPerDimension;
		}

		public IDimension Dimensionality
		{
			get { return this.dimensionality; }
		}

		public PanelRange PanelRange
		{
			get { return this.panelRange; }
		}

		public SlicerRangeCollection SlicerRanges
		{
			get { return this.slicerRanges; }
		}

		/// <summary>
		/// True when the dimension shows one field per level rather than a single field.
		/// </summary>
		public bool MultipleFieldsPerDimension
		{
			get { return this.multipleFieldsPerDimension; }
		}

		/// <summary>
		/// The grid area the dimension's slicer ranges cover, empty before they are laid out.
		/// </summary>
		public Rectangle GetRectangle()
		{
			Rectangle area = Rectangle.Empty;
			for (int i = 0; i < this.slicerRanges.Count; i++)
			{
				foreach (Matrix.ICell cell in this.slicerRanges[i].Cells.Values)
				{
					area = area.IsEmpty ? cell.GetRectangle() : Rectangle.Union(area, cell.GetRectangle());
				}
			}
			return area;
		}
	}

	public class DimensionRangeCollection : MatrixRangeCollection
	{
		public DimensionRangeCollection() : base() {}

		public DimensionRangeCollection(int size) : base(size) {}

		public new DimensionRange this[int index]
		{
			get { return base[index] as DimensionRange; }
		}
	}
}
