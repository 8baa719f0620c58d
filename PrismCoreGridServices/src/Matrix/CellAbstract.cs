using System;
using System.Drawing;
using Prism.Libraries.QuestionComposition.Data;

///  All information about each cell is available here.
namespace Prism.Core.GridServices.Matrix
{
    /// <summary>
    /// this composite class respresents a format cell in a grid
    /// While human being works with a table indexes start at 1
    /// we have got 1 shirft. So we always will have a corner cell, for example
    /// Actual cell with coordinates X=0, Y=0
    /// </summary>
     public abstract class CellAbstract
    {
        #region Field Initializations
        /// <summary>
        /// provides with visual information
        /// </summary>
        protected Style style;

        /// <summary>
        /// bitmap where this cell is rendered
        /// </summary>
        protected System.Drawing.Image bufferedBitmap;

        /// <summary>
        /// Generation is used to identify cell position in a grid
        /// </summary>
        /// <remarks>
        /// Cell that was created before all other start with 0, 
        /// so next cell would have geeration 0
        /// </remarks>
        protected int generation = -1;

        /// <summary>
        /// indicates start point where to draw actual text point
        /// - constant create problems when not enough space
        /// - only renderer can decide where to draw point
        /// </summary>
        protected Point displayedTextPosition = Point.Empty;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected CellAbstract()
        {
        }

        /// <summary>
        /// meant to fill the properties (only by cell holder) cannot be in the constructor because CellAbstract is agnostic about
        /// existance of ValueRange. this is stil possible to move Cells class inside of ValueRange, however there is another
        /// way to do the index: use memebrRanges that a cell holds and form the nonymous key.
        /// e.g.                                   (id links just for fun)
        /// cell 0,0 members are February Grocery - Jan02St class= corner cell                              
        /// cell 0,1 members are February Batteries - Jan02St - Dec01St = data cell
        /// cell 0,2 members are February House Electrics - Jan02St - Dec01St =data cell
        /// cell 0,3 members are February Pramotion - Jan02St - Dec01St =data cell
        /// cell 1,0 members are March Person - Jan02St = corner cell
        /// cell 1,1 members are March Batteries - Jan02St - Dec01St = data cell
        /// cell 1,2 members are March House Electrics - Jan02St - Dec01St =data cell
        /// cell 1,3 members are March Pramotion - Jan02St - Dec01St =data cell
        /// Given here is a matrix with 2 row ranges and 4 columns range, and still we have got only 10 nontrivial cells available
        /// according to the greedy algorithm even though there are 10 minimal breaks in the matrix
        /// To return specific cell with given key
        /// in this case February Grocery - Jan02St: should be (0,0) though if we have got something like above all keys in
        /// dataCell a uniquie and always different to keys in another type of cells.
        /// does hashing function provide us with uniquie key every time when this method is called 
        /// key1.Equals(key2)==false
        ///  ensured: hashtable key is core in this catergory
        /// </summary>
        /// <returns></returns>
        public virtual string GenerateKey()
        {
            return String.Empty;
        }

        #region Properties

        /// <summary>
        /// Acesss to positions where to draw a display text for this cell
        /// </summary>
        public Point DisplayedTextPosition
        {
            get { return this.displayedTextPosition; }
            set { this.displayedTextPosition = value; }
        }

        /// <summary>
        /// Style
        /// </summary>
        /// Description:Aceses this cell's style
        public Style Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        /// <summary>
        /// Genration associated with this cell
        /// </summary>
        public int Generation
        {
            get { return this.generation; }
            set { this.generation = value; }
        }

        public System.Drawing.Image BufferedBitmap
        {
            get
            {
                return this.bufferedBitmap;
            }
            set
            {
                this.bufferedBitmap = value;
            }
        }
        #endregion
    }
}
