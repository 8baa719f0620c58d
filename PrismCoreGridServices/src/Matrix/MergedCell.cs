using System.Drawing;

namespace Prism.Core.GridServices.Matrix
{
    /// <summary>
    ///  A cell that covers more then one cell in the grid
    ///  ColSpanDatCell,RowSpanDataCell,SpanCell (*=Member or ValueCell)
    ///  Rich with additional information
    /// </summary>
    public class MergedCell:CellAbstract,ICell,IFormattedCell
    {
        /// <summary>
        /// actual span
        /// </summary>
        private LayoutDirection direction;

        /// <summary>
        /// X --> the span is in a row, Y-->the colspan
        /// </summary>
        private Rectangle spannedRecatngle;

        /// <summary>
        /// Constructor
        /// </summary>
        public MergedCell(LayoutDirection direction, Rectangle rectangle)
        {
            this.spannedRecatngle=rectangle;
            this.direction =direction;
        }

        /// <summary>
        /// Access to the actually spanned rectangle
        /// </summary>
        /// <returns></returns>
        public Rectangle GetRectangle()
        {
            return this.spannedRecatngle;
        }


        /// <summary>
        /// Convinience, actual definitions are in base
        /// </summary>
        /// <returns></returns>
        public override string GenerateKey()
        {
             //return unique key
            return this.spannedRecatngle.Y.ToString()+":"+this.spannedRecatngle.X.ToString();
        }
    }
}
