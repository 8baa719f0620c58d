/*
 * Base for laid-out report elements, holding location, offset, width, height, size, direction,
 * anchor, header and footer. TotalWidth and TotalHeight add the header and footer extents only
 * along the element's direction. RestartLayout clears only that same extent, and ReportLayout
 * calls it on visible panels before rebuilding value sections.
 */
namespace Prism.Core.GridServices
{
	public class ReportLayoutElement:ReportElement, IReportLayoutElement
	{
		protected ReportPoint location = new ReportPoint();
		protected ReportPoint offset = new ReportPoint();
		protected int height = 0;
		protected int width = 0;
		protected int size = -1;
		protected LayoutDirection direction;
		protected IReportLayoutElement anchor;
		protected ReportLayoutElement header;
		protected ReportLayoutElement footer;

		public ReportLayoutElement(){}
		public ReportLayoutElement(IReportLayoutElement parent):base(parent)
		{
		}	

		public ReportPoint Location{get{return this.location;}}
		public ReportPoint Offset{get{return this.offset;}}
		
		public IReportLayoutElement Anchor
		{
			get
			{
				return this.anchor;
			}
			set
			{
				this.anchor = value;
			}
		}

		public virtual int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}
		public virtual int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}
		public ReportLayoutElement Header
		{
			get
			{
				return this.header;
			}
		}
		public ReportLayoutElement Footer
		{
			get
			{
				return this.footer;
			}
		}
		/// <summary>
		/// A horizontal element spans its header, own and footer widths, so 10, 50 and 5 give 65; a
		/// vertical element reports its own width. The horizontal case needs header and footer to
		/// be set.
		/// </summary>
		public virtual int TotalWidth
		{
			get
			{
				if(this.direction == LayoutDirection.vertical)
				{
					return this.width;
				}
				else
				{
					return this.header.Width
						+ this.width
						+ this.footer.Width;
				}
			}
		}
		/// <summary>
		/// The height counterpart: a vertical element adds header and footer heights, and a
		/// horizontal one reports only its own height.
		/// </summary>
		public virtual int TotalHeight
		{
			get
			{
				if(this.direction == LayoutDirection.vertical)
				{
					return this.header.Height
						+ this.height
						+ this.footer.Height;
				}
				else
				{
					return this.height;
				}
			}
		}
		
		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public LayoutDirection Direction
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}
		/// <summary>
		/// Zeroes the height of a vertical element and the width of any other, leaving the other
		/// extent as it was.
		/// </summary>
		public virtual void RestartLayout()
		{
			if(this.direction == LayoutDirection.vertical)
			{
				this.height = 0;
			}
			else
			{
				this.width = 0;
			}
		}
	}
}
