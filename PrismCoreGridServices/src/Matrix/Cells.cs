using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;


namespace Prism.Core.GridServices.Matrix
{
    /// <summary>
    /// virtual part of "virtual table" that follows a MVC pattern.
    /// Provides quick access to cells based on index. usually partial quick reference 
    /// array. Each cell has got a flag that idicates wheather it's empty or filled up.
    /// Efforts to access an empty cell provides with 
    /// </summary>
    public class Cells:Hashtable
    {
        /// <summary>
        /// Indicates that this cell is empty, we return common dash
        /// because it is used in calculations to minimize the search
        /// Dash in persentage calculation would remove an entire column/stacked bar.        
        /// </summary>
        private static Rectangle cellNotFound = new Rectangle(new Point(-1, -1), new Size(0, 0));

        /// <summary>
        /// Gives quicker search of the first cell in the cell collection
        /// </summary>
        private IFormattedCell firstCell = null;

        /// <summary>
        /// Gives quicker search of the last cell in the cell collection
        /// </summary>
        private IFormattedCell lastCell = null;

        /// <summary>
        /// Collection of cells actually visible after outslicing
        /// </summary>
        private int recordCount = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public Cells():base()
        {
        }


        #region Properties
        /// <summary>
        /// Access to the underlying collection 
        /// </summary>
        /// <param name="key"></param>
        public new ICell this[object key]
        {
            get
            {
                return base[key] as ICell;
            }
            set
            {
                base[key] = value;
            }
        }


        /// <summary>
        /// Zero based first cell in a collection
        /// </summary>
        public IFormattedCell FirstCell
        {
            get
            {
                if (this.firstCell == null)
                {
                    if (this.Count > 0)
                    {
                        IDictionaryEnumerator enumerator = this.GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            this.firstCell = enumerator.Value as IFormattedCell;
                        }
                    }
                }
                return this.firstCell;
            }
        }

        /// <summary>
        /// Zero based last cell in a collection
        /// </summary>
        public IFormattedCell LastCell
        {
            get
            {
                return this.lastCell;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Overload of a base (Hastable) method to keep tracking of a first and a last position in the collection
        /// </summary>
        /// <param name="key"></param>
        /// <param name="cell"></param>
        public void Add(int key, IFormattedCell cell)
        {
            if (this.firstCell == null)
            {
                this.firstCell = cell;
            }
            this.lastCell = cell;
            base.Add(key, cell);
        }

        /// <summary>
        /// Simple wrapper for Remove(int), so the first and last cell are kept up to date
        /// </summary>
        /// <param name="key"></param>
        public override void Remove(object key)
        {
            this.Remove((int)key);
        }


        /// <summary>
        /// Removes and modifies the first and last cell in a collection
        /// </summary>
        /// <param name="key"></param>
        public void Remove(int key)
        {
            if (this.ContainsKey(key))
            {
                ICell cell = this[key];
                if (this.firstCell != null && this.firstCell.Equals(cell))
                {
                    this.firstCell = null;
                }
                if (this.lastCell != null && this.lastCell.Equals(cell))
                {
                    this.lastCell = null;
                }
                //actual removal
                base.Remove(key);
            }
        }

        /// <summary>
        /// Overload of the base (Hastable) method to keep tracking of first and a Last cells
        /// </summary>
        public override void Clear()
        {
            this.firstCell = null;
            this.lastCell = null;
            base.Clear();
        }

        #endregion
    }
}
