using Prism.Libraries.QuestionComposition.Data;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// A field of a header row: the caption cell over a column (vertical) or beside a row
	/// (horizontal) of member ranges. Position is its column or row in the grid.
	/// </summary>
	public class FieldRange : MatrixRangeBase
	{
		protected bool visible = true;
		protected int position;
		protected DimensionFieldRange parentFieldRange;

		public FieldRange(string value, string key, int position, DimensionFieldRange parentFieldRange)
			: base(value, key)
		{
			this.position = position;
			this.parentFieldRange = parentFieldRange;
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public int Position
		{
			get { return this.position; }
		}

		/// <summary>
		/// The dimension field this field is a level of, or null for a dimension field.
		/// </summary>
		public DimensionFieldRange ParentFieldRange
		{
			get { return this.parentFieldRange; }
		}

		/// <summary>
		/// The number of visible child fields, at least one: the field itself stands for a
		/// dimension without level fields.
		/// </summary>
		public int CountVisibleChildren(bool recursive)
		{
			int count = 0;
			for (int i = 0; i < this.Children.Count; i++)
			{
				FieldRange child = this.Children[i] as FieldRange;
				if (child.Visible)
				{
					count += recursive ? child.CountVisibleChildren(true) : 1;
				}
			}
			return (count == 0) ? 1 : count;
		}
	}

	/// <summary>
	/// The field of a whole dimension; its children are the fields of its levels.
	/// </summary>
	public class DimensionFieldRange : FieldRange
	{
		protected IDimension dimensionality;

		public DimensionFieldRange(string value, IDimension dimension, int position)
			: base(value, dimension.UniqueName, position, null)
		{
			this.dimensionality = dimension;
		}

		public IDimension Dimensionality
		{
			get { return this.dimensionality; }
		}
	}

	/// <summary>
	/// The range of one level of a dimension, keyed by the slicer's unique id and the level's
	/// unique name.
	/// </summary>
	public class LevelRange : MatrixRangeBase
	{
		protected DimensionRange dimensionRange;
		protected FieldRange fieldRange;

		public LevelRange(string value, string key, DimensionRange dimensionRange, FieldRange fieldRange)
			: base(value, key)
		{
			this.dimensionRange = dimensionRange;
			this.fieldRange = fieldRange;
			this.direction = dimensionRange.Direction;
		}

		public DimensionRange DimensionRange
		{
			get { return this.dimensionRange; }
		}

		/// <summary>
		/// The header field the level's members are laid under.
		/// </summary>
		public FieldRange FieldRange
		{
			get { return this.fieldRange; }
		}
	}

	public class LevelRangeCollection : MatrixRangeCollection
	{
	}

	/// <summary>
	/// The member range of a calculated member, such as a total.
	/// </summary>
	public class CalculationRange : MemberRange
	{
		public CalculationRange(IMember member, LevelRange levelRange, SlicerRange slicerRange)
			: base(member, levelRange, slicerRange)
		{
		}
	}
}
