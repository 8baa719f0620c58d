using System.Collections.Generic;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// What the matrix knows about one grid row or column: the member tuple that heads it, the
	/// extremes of its numeric values and its widest range.
	/// </summary>
	public class Header
	{
		protected MemberRange[] rangeTuple;
		protected bool hasVerticalGlobalHeight;
		protected bool hasFields;
		protected double maximumValue = double.MinValue;
		protected double minimumValue = double.MaxValue;
		protected IMatrixRange maxRange;

		public MemberRange[] RangeTuple
		{
			get { return this.rangeTuple; }
			set { this.rangeTuple = value; }
		}

		public bool HasVerticalGlobalHeight
		{
			get { return this.hasVerticalGlobalHeight; }
			set { this.hasVerticalGlobalHeight = value; }
		}

		public bool HasFields
		{
			get { return this.hasFields; }
			set { this.hasFields = value; }
		}

		public double MaximumValue
		{
			get { return this.maximumValue; }
			set { this.maximumValue = value; }
		}

		public double MinimumValue
		{
			get { return this.minimumValue; }
			set { this.minimumValue = value; }
		}

		public IMatrixRange MaxRange
		{
			get { return this.maxRange; }
			set { this.maxRange = value; }
		}

		/// <summary>
		/// Forgets everything the header has gathered.
		/// </summary>
		public void Restart()
		{
			this.rangeTuple = null;
			this.hasVerticalGlobalHeight = false;
			this.hasFields = false;
			this.maximumValue = double.MinValue;
			this.minimumValue = double.MaxValue;
			this.maxRange = null;
		}
	}

	/// <summary>
	/// The headers of the grid rows or columns, by index. An index past the end grows the list,
	/// so every row or column of the grid has a header.
	/// </summary>
	public class HeaderCollection
	{
		protected List<Header> headers = new List<Header>();

		public int Count
		{
			get { return this.headers.Count; }
		}

		public Header this[int index]
		{
			get
			{
				if (index < 0)
				{
					return null;
				}
				this.EnsureIndex(index);
				return this.headers[index];
			}
		}

		internal void EnsureIndex(int index)
		{
			while (this.headers.Count <= index)
			{
				this.headers.Add(new Header());
			}
		}

		internal void Clear()
		{
			this.headers.Clear();
		}
	}
}
