/*
 * Represents a report panel as a matrix range. The constructors copy the panel's direction and its
 * empty width or height into the range. The methods answer geometry questions from the panel's
 * location, width, height and first section. Children hold the panel's dimension ranges, and
 * HasReachedMaxDimensions compares their count to the panel's limit.
 */
using System.Drawing;

namespace Prism.Core.GridServices
{
	public class PanelRange : MatrixRangeBase
	{
        #region Declarations
        private ReportPanel _reportPanel;
        #endregion
		public PanelRange( string value, string key, ReportPanel panel ) : base(value, key)
		{
			_reportPanel = panel;
			this.Direction = panel.Direction;
			// The vertical width and size both use EmptyWidth; the horizontal height and size
			// both use EmptyHeight.
			if( direction == LayoutDirection.vertical )
			{
				width = panel.EmptyWidth;
				size = panel.EmptyWidth; 
			}
			else
			{
				height = panel.EmptyHeight;
				size = panel.EmptyHeight;
			}
		}

        /// <summary>
        /// Same setup as the keyed constructor, but the key is left unset.
        /// </summary>
        public PanelRange(string value, ReportPanel panel) : base(value)
        {
            _reportPanel = panel;
            this.Direction = panel.Direction;
            if (direction == LayoutDirection.vertical)
            {
                width = panel.EmptyWidth;
                size = panel.EmptyWidth;
            }
            else
            {
                height = panel.EmptyHeight;
                size = panel.EmptyHeight;
            }
        }

		public bool IsEmpty
		{
			get { return ( _reportPanel.Sections.Count == 0 ); }
		}

		public ReportPanel Panel
		{
			get { return _reportPanel; }
		}

		public MatrixRangeCollection DimensionRanges
		{
			get{ return Children; }
		}

		/// <summary>
		/// A panel maximum of -1 means no limit. The test is equality, so it is true only when the
		/// child count equals the maximum exactly.
		/// </summary>
		public bool HasReachedMaxDimensions()
		{
			if ( _reportPanel.MaximumDimensionCount == -1 )
			{
				return false;
			}
			return ( Children.Count == _reportPanel.MaximumDimensionCount );
		}

		public Rectangle GetRectangle()
		{
			return new Rectangle(_reportPanel.Location.X,_reportPanel.Location.Y,_reportPanel.Width,_reportPanel.Height);
		}
		
		/// <summary>
		/// With fields, the result is the panel's full bounds. Without them, the top edge moves
		/// down past the first section's visible header rows, and the height shrinks by the same
		/// count. Example: Y 5, height 10, 3 visible header rows give Y 8, height 7. The panel must
		/// have at least one section.
		/// </summary>
		public Rectangle GetRectangle(bool withFields)
		{
			if( withFields )
			{
				return new Rectangle(_reportPanel.Location.X,_reportPanel.Location.Y,_reportPanel.Width,_reportPanel.Height);
			}
			else
			{
				return new Rectangle(_reportPanel.Location.X,_reportPanel.Location.Y + _reportPanel.Sections[0].HeaderRows.CountVisibleRows,
					_reportPanel.Width, _reportPanel.Height - _reportPanel.Sections[0].HeaderRows.CountVisibleRows);
			}
		}

		public bool ContainsPosition( int row, int col )
		{
			// The upper bounds are exclusive, so a position one past the width or height is outside.
			if ( row >= _reportPanel.Location.Y && row < ( _reportPanel.Location.Y + _reportPanel.Height) &&
				col >= _reportPanel.Location.X && col < ( _reportPanel.Location.X + _reportPanel.Width ) )
			{
				return true;
			}
			return false;
		}
    }
}
