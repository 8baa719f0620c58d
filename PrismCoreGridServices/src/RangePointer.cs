namespace Prism.Core.GridServices
{
	/// <summary>
	/// RangePointer class stores a destination row (Row) and column (Col).
	/// RangePointer objects are used as keys in the RangeSizes hashtables.
	/// These hashtables hold pointers and sizes for all the matricies that
	/// live on a slicer .
	/// </summary>
	public struct RangePointer
	{
		/// <summary>
		/// EmptyRangePointer
		/// </summary>
        public static RangePointer EmptyRangePointer = new RangePointer(-1, -1);

        /// <summary>
        /// Key string
        /// </summary>
        private string key;

        /// <summary>
        /// slicer range size key
        /// </summary>
        private int rangeSizeKey;

        /// <summary>
        /// Row Value
        /// </summary>
        private int row;

        /// <summary>
        /// Col Value
        /// </summary>
        private int col;

        /// <summary>
        /// Cell value
        /// </summary>
        private Prism.Core.GridServices.Matrix.ICell cell;


        /// <summary>
        /// Constructor 1
        /// </summary>
        /// <param name="destRow">destin row</param>
        /// <param name="destCol">destin col</param>
        public RangePointer(int destRow, int destCol)
        {
            cell = null;

            row = destRow;

            col = destCol;

            key = string.Empty;

            key = destRow.ToString() + TextDecoder.DecodeBase64Text("XwA=") + destCol.ToString();

            rangeSizeKey = -1;
       
        }

        /// <summary>
        /// Constructor 2
        /// </summary>
        /// <param name="destRow">destin row</param>
        /// <param name="destCol">destin col</param>
        /// <param name="slicerRangeSizeKey">slicer range size key</param>
        public RangePointer(int destRow, int destCol, int slicerRangeSizeKey)
        {
            cell = null;

            row = destRow;

            col = destCol;

            key = destRow.ToString() + TextDecoder.DecodeBase64Text("XwA=") + destCol.ToString();

            key = string.Empty;

            rangeSizeKey = slicerRangeSizeKey;
        }

        /// <summary>
        /// Property for Row coordinate.
        /// </summary>
        public int Row
        {
            get
            {
                return row ;
            }
        }
        /// <summary>
        /// Property for Col coordinate.
        /// </summary>
        public int Col
        {
            get
            {
                return col ;
            }
        }


        /// <summary>
        /// Property to get the Key string 
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// Get the SlicerRangeSizeKey
        /// </summary>
        public int SlicerRangeSizeKey
        {
            get
            {
                return rangeSizeKey;
            }
        }

        internal void SetKey(string newKey)
        {
            key = newKey;
        }
    }
}
