/*
 * Declares the header value alignments and a header that owns a report row collection, which its
 * constructor creates empty.
 */
namespace Prism.Core.GridServices
{
	public enum HeaderValueAlignment{None,Left,Right,TopLeft, 
									 TopRight,BottomRight,BottomLeft,
									 TopDown,RightDown,LeftTop,LeftDown,RightTop}

	public class ReportHeader
	{
		/// <summary>
		/// Description: the report rows collection.
		/// </summary>
		protected ReportRowCollection rows;
		public ReportHeader(int numberOfRows)
		{
			this.rows = new ReportRowCollection();
		}
		public ReportRowCollection Rows
		{
			get
			{
				return rows;
			}
		}
		

	}
}
