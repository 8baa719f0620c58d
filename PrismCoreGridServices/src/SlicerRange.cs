using System.Drawing;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The range of one slicer: its children are the member ranges of the slicer's members.
	/// Keyed by the slicer's unique id.
	/// </summary>
	public class SlicerRange : MatrixRangeBase
	{
		protected ISlicer slicer;
		protected DimensionRange dimensionRange;
		protected SlicerRange parentSlicerRange;
		protected Point startingPoint = new Point(-1, -1);

		public SlicerRange(ISlicer slicer, DimensionRange dimensionRange)
			: base(slicer.Caption, slicer.UniqueID)
		{
			this.slicer = slicer;
			this.dimensionRange = dimensionRange;
			this.direction = dimensionRange.Direction;
		}

		public ISlicer Slicer
		{
			get { return this.slicer; }
		}

		public DimensionRange DimensionRange
		{
			get { return this.dimensionRange; }
		}

		/// <summary>
		/// The custom slicer range this range is stacked in, or null.
		/// </summary>
		public SlicerRange ParentSlicerRange
		{
			get { return this.parentSlicerRange; }
		}

		/// <summary>
		/// The top left cell of the slicer's block; (-1, -1) until it is laid out.
		/// </summary>
		public Point StartingPoint
		{
			get { return this.startingPoint; }
			set { this.startingPoint = value; }
		}
	}

	/// <summary>
	/// A stack of slicer ranges of one dimension shown as one; its children are the stacked ranges.
	/// </summary>
	public class CustomSlicerRange : SlicerRange
	{
		public CustomSlicerRange(ISlicer slicer, DimensionRange dimensionRange) : base(slicer, dimensionRange) {}

		public SlicerRange TopSlicerRange
		{
			get { return this.Children[0] as SlicerRange; }
		}

		public SlicerRange BottomSlicerRange
		{
			get { return this.Children[this.Children.Count - 1] as SlicerRange; }
		}
	}

	/// <summary>
	/// Slicer ranges, by index or by slicer unique id.
	/// </summary>
	public class SlicerRangeCollection : MatrixRangeCollection
	{
		public new SlicerRange this[int index]
		{
			get { return base[index] as SlicerRange; }
		}

		public new SlicerRange this[string uniqueID]
		{
			get { return base[uniqueID] as SlicerRange; }
		}

		public SlicerRange FindSlicerRangeByDimensionality(IDimension dimension)
		{
			return this.FindSlicerRangeByDimensionality(dimension.UniqueName);
		}

		/// <summary>
		/// The first slicer range of the dimension, or null.
		/// </summary>
		public SlicerRange FindSlicerRangeByDimensionality(string dimensionUniqueName)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Slicer.Dimensionality.UniqueName == dimensionUniqueName)
				{
					return this[i];
				}
			}
			return null;
		}
	}
}
