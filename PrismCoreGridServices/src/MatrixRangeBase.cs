using System;
using System.Drawing;
using System.Xml.Serialization;
using Prism.Libraries.QuestionComposition.Data;

namespace Prism.Core.GridServices
{
	/// <summary>
	///  Base class that represents a range within a Matrix. These ranges can be 
	/// used in GridObject as well as MatrixFormatter operations. For instance, a format can 
	/// be applied on a range of the Matrix and then the manager can address these ranges directly.
	/// </summary>
	public class MatrixRangeBase : IMatrixRange
	{
		#region Declarations

        /// <summary>
        /// Caption used where a matrix range has no member or field value of its own.
        /// </summary>
        public const String EMPTY_MATRIXRANGE_CAPTION = "slicer";
		protected string key;
		protected bool overlapped;
		protected bool selected;
		protected bool spannedSelection;
        protected bool highlighted;
		protected string rangeValue;
		protected int width = 1;
		protected int height = 1;
		protected Style currentStyle;
		protected Style selectionStyle;
		protected Style highlightStyle;
		protected Style defaultStyle;
		protected LayoutDirection direction;
		protected MatrixRangeCollection children;
		protected ReportRowCollection headerRows;
		protected ReportRowCollection footerRows;
		protected MatrixRangeCollection footerRanges;
		protected Matrix.Cells cells;
		protected MatrixRangeCollection footerCalculations;
		protected MatrixRangeCollection headerCalculations;
		/// <summary>
		/// Size starts at -1 until a derived type or caller sets it; PanelRange sets it from its
		/// panel's empty width or height.
		/// </summary>
		protected int size = -1;
		protected int generation;
		protected RangeSelectionMode selectionMode;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Constructor for MatrixRangeBase instances.
		/// </summary>
		public MatrixRangeBase()
		{
			// Every constructor chains here, so each range starts unselected and not overlapped.
			selected = false;
			overlapped = false;
		}

		/// <summary>
		/// Constructor for MatrixRangeBase instances.
		/// </summary>
		protected MatrixRangeBase( string value ) : this()
		{
			this.rangeValue = value;
		}

		/// <summary>
		/// Constructor for MatrixRangeBase instances.
		/// </summary>
		/// <param name="value">Contains the value of this MatrixRange, this is the value of the
		/// table cell or field/member name</param>
		/// <param name="key">unique name that identifies this range uniquely</param>
		protected MatrixRangeBase( string value, string key ) : this()
		{
			this.key = key;
			this.rangeValue = value;
		}

		/// <summary>
		/// Constructor for the MatrixRangeBase instance that preallocates the container for child instances that
		/// will be added into this MatrixRange if applicable.
		/// </summary>
		/// <param name="value">Value of the range to create. Value is used as the display value on the Matrix</param>
		/// <param name="key">unique key under which this range can be accessed</param>
		/// <param name="capacity">the number of initial allocation in the plots structure</param>
		protected MatrixRangeBase( string value, string key, int capacity ) : this()
		{
			this.key = key;
			this.rangeValue = value;
			// Only this overload preallocates children; the others leave them null until Children
			// is first read.
			this.children = new MatrixRangeCollection( capacity );
		}

		#endregion

		#region Properties

        /// <summary>
        /// The lazy collections and row sets below are created on first read, so reading them never
        /// returns null but does allocate.
        /// </summary>
        public MatrixRangeCollection FooterCalculations
		{
			get
			{
				if ( footerCalculations == null )
				{
					footerCalculations = new MatrixRangeCollection();
				}
				return footerCalculations;
			}
		}

        public MatrixRangeCollection HeaderCalculations
		{
			get
			{
				if ( headerCalculations == null )
				{
					headerCalculations = new MatrixRangeCollection();
				}

				return headerCalculations;
			}
		}

        /// <summary>
        /// Reports false for both a null and an empty header row set, and does not create the set
        /// the way HeaderRows does.
        /// </summary>
        public bool ContainsHeader
		{
			get
			{
				if ( headerRows == null )
				{
					return false;
				}
				return (headerRows.Count == 0 ) ? false : true;
			}
		}

        public bool ContainsFooter
		{
			get
			{
				if ( footerRows == null )
				{
					return false;
				}
				return ( footerRows.Count == 0 ) ? false : true;
			}
		}

        public ReportRowCollection HeaderRows
		{
			get
			{
				if ( headerRows == null )
				{
					headerRows = new ReportRowCollection();
				}

				return headerRows;
			}
		}

        public ReportRowCollection FooterRows
		{
			get
			{
				if ( footerRows == null )
				{
					footerRows = new ReportRowCollection();
				}

				return footerRows;
			}
		}

        public MatrixRangeCollection FooterRanges
		{
			get
			{
				if(footerRanges == null)
				{
					footerRanges = new MatrixRangeCollection();
				}
				return footerRanges;
			}
		}

		#endregion

		#region IQSMatrixRange Members

		public Style CurrentStyle
		{
            get { return currentStyle; }
            set { currentStyle = value; }
		}

		public Style SelectionStyle
		{
            get { return selectionStyle; }
            set { selectionStyle = value; }
		}

		public Style HighlightStyle
		{
            get { return highlightStyle; }
            set { highlightStyle = value; }
		}

		public Style DefaultStyle
		{
			get { return defaultStyle; }
			set { defaultStyle = value; }
		}

		public LayoutDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public bool Overlapped
		{
			get { return overlapped; }
			set { overlapped = value; }
		}
        
        public virtual bool Highlighted
        {
            get { return highlighted; }
            set { highlighted = value; }
        }

		/// <summary>
		/// Setting Selected always clears SpannedSelection, which in turn resets SelectionMode to
		/// Default, so set a spanned selection after Selected.
		/// </summary>
		public virtual bool Selected
		{
			get { return selected; }
			set { selected = value;
					SpannedSelection = false;
				}
		}

		/// <summary>
		/// Turning spanned selection off resets SelectionMode to Default; turning it on leaves the
		/// mode as it was.
		/// </summary>
		public virtual bool SpannedSelection
		{
			get { return spannedSelection; }
			set { spannedSelection = value;
					if (!spannedSelection)
						this.selectionMode = RangeSelectionMode.Default;
				}
		}

		/// <summary>
		/// Both branches assign the same value, so direction has no effect on the stored width.
		/// </summary>
		public virtual int Width
		{
			get { return width; }
			set 
			{
				if ( direction == LayoutDirection.vertical )
				{
					width = value;
				}
				else
				{
					width = value;
				}
			}
		}

		public virtual int Height
		{
			get { return height; }
			set { height = value; }
		}

		public virtual string Key
		{
			get { return key; }
			set { key = value; }
		}

		public virtual string Value
		{
			get { return rangeValue; }
			set { rangeValue = value; }
		}

		public virtual MatrixRangeCollection Children
		{
			get { 
				if (children == null) 
				{
					children = new MatrixRangeCollection();
				}
				return children; }
		}

		public Matrix.Cells Cells
		{
			get 
			{
				if ( cells == null )
				{
					cells = new Matrix.Cells();
				}

				return cells;
			}
		}

		public int Size
		{
			get { return size; }
			set { size = value; }
		}

		public RangeSelectionMode SelectionMode
		{
			get { return selectionMode; }
			set { selectionMode = value; }
		}

		public int Generation
		{
			get { return generation; }
			set { generation = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Empty here; derived ranges that support inserting empty cells override it.
		/// </summary>
		public virtual void AddNewEmptyCell(SlicerInsertMode insertMode)
		{
		}

		#endregion

		#region Platform independent operations

		/// <summary>
		/// Empty here; MemberRange overrides it to release cells and children.
		/// </summary>
		public virtual void Dispose()
		{
		}

		#endregion

	}
}
