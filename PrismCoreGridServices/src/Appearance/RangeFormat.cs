namespace Prism.Core.GridServices.Appearance
{
	using Prism.Core.GridServices.Appearance.Styles;

	/// <summary>
	/// A style laid on the ranges from the one keyed Start to the one keyed End, with the bit set
	/// of the style properties that differ from the ranges' default style.
	/// </summary>
	public class RangeFormat : IRangeFormat
	{
		#region Fields

		protected string start;
		protected string end;
		protected RangeTypes type;
		protected Style style;
		protected bool isDefaultFormat;
		protected bool isGeneratedBySmartFormat;
		protected int rank;
		protected RangeFormatModification modifications = RangeFormatModification.None;
		protected RangeSelectionMode appliedRangeSelectionMode = RangeSelectionMode.Default;
		protected MatrixRangeCollection participatingRanges = new MatrixRangeCollection();

		#endregion

		/// <summary>
		/// A format from the range keyed start to the range keyed end; a default format is the
		/// one a range of its type takes when no format of its own applies.
		/// </summary>
		public RangeFormat(string start, string end, RangeTypes type, Style style, bool isDefaultFormat)
		{
			this.start = start;
			this.end = end;
			this.type = type;
			this.style = style;
			this.isDefaultFormat = isDefaultFormat;
		}

		#region IRangeFormat Members

		public MatrixRangeCollection ParticipatingRanges
		{
			get { return this.participatingRanges; }
			set { this.participatingRanges = value; }
		}

		/// <summary>
		/// True when the format spans from one range to another.
		/// </summary>
		public bool IsSpanned
		{
			get { return this.start != this.end; }
		}

		public bool IsGeneratedBySmartFormat
		{
			get { return this.isGeneratedBySmartFormat; }
			set { this.isGeneratedBySmartFormat = value; }
		}

		public string Start
		{
			get { return this.start; }
		}

		public string End
		{
			get { return this.end; }
		}

		public RangeTypes Type
		{
			get { return this.type; }
		}

		public bool IsDefaultFormat
		{
			get { return this.isDefaultFormat; }
		}

		/// <summary>
		/// The key of the first range, which a format over one range shares with its Key.
		/// </summary>
		public string PartialKey
		{
			get { return this.start; }
		}

		/// <summary>
		/// A copy sharing the style, over a copy of the participating ranges.
		/// </summary>
		public object Clone()
		{
			RangeFormat copy = new RangeFormat(this.start, this.end, this.type, this.style, this.isDefaultFormat);
			copy.isGeneratedBySmartFormat = this.isGeneratedBySmartFormat;
			copy.rank = this.rank;
			copy.modifications = this.modifications;
			copy.appliedRangeSelectionMode = this.appliedRangeSelectionMode;
			copy.participatingRanges = this.participatingRanges.Clone() as MatrixRangeCollection;
			return copy;
		}

		public Style Style
		{
			get { return this.style; }
			set { this.style = value; }
		}

		public RangeFormatModification Modifications
		{
			get { return this.modifications; }
			set { this.modifications = value; }
		}

		public RangeSelectionMode AppliedRangeSelectionMode
		{
			get { return this.appliedRangeSelectionMode; }
			set { this.appliedRangeSelectionMode = value; }
		}

		#endregion

		#region IFormat Members

		/// <summary>
		/// The start key, followed by the end key when the format spans.
		/// </summary>
		public string Key
		{
			get { return this.IsSpanned ? this.start + ":" + this.end : this.start; }
		}

		public int Rank
		{
			get { return this.rank; }
			set { this.rank = value; }
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders formats by rank, lowest first.
		/// </summary>
		public int CompareTo(object obj)
		{
			IFormat other = obj as IFormat;
			if (other == null)
			{
				return 1;
			}
			return this.rank.CompareTo(other.Rank);
		}

		#endregion
	}
}
