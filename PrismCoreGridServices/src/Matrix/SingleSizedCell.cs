using System;
using System.Drawing;

namespace Prism.Core.GridServices.Matrix 
{
    /// <summary>
    /// 10x10 cells - > point to use to access a cell is 0,0;
    /// 1x10 cells - > cell can be accessed using X=0, and Y=0,1,2 ..9
    /// With a cell such small we reduce sizing from 2 parameters to one if we put it in the
    /// symentric limitation
    /// String key is used in the Hashtable to reference a string
    /// </summary>
    public class SingleSizedCell : CellAbstract, ICell,IFormattedCell
    {
        /// <summary>
        /// X index
        /// </summary>
        private int x;

        /// <summary>
        /// Y index
        /// </summary>
        private int y;
 
        /// <summary>
        /// Actual direction of where a cell
        /// </summary>
        private LayoutDirection direction;

        /// <summary>
        /// Constructor:Integer Probaly mostly used though we want to access visuals
        /// from the Hash.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        public SingleSizedCell(LayoutDirection direction, int x, int y)
        {
            this.x = x;
            this.y = y;
            this.direction = direction;
        }

        /// <summary>
        /// Convinience method for hash code key so cell only needs to know itself
        /// </summary>
        /// <returns></returns>
        public override string GenerateKey()
        {
            return this.y.ToString()+":"+this.x.ToString();
        }

        /// <summary>
        /// Access
        /// </summary>
        /// <returns>generated rectangle based on x and y</returns>
        public Rectangle GetRectangle()
        {
            return new Rectangle(this.x, this.y, 1, 1);
        }
    }
}
