namespace Prism.Core.GridServices
{
	/// <summary>
	/// A cell coordinate of a layout element. As an offset it may be anchored to the elements
	/// whose extent it follows.
	/// </summary>
	public class ReportPoint
	{
		protected int x = 0;
		protected int y = 0;
		protected IReportLayoutElement xAnchor;
		protected IReportLayoutElement yAnchor;

		public ReportPoint(){}

		public int X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		public int Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;
			}
		}

		/// <summary>
		/// The element to whose right edge the X coordinate is added.
		/// </summary>
		public IReportLayoutElement XAnchor
		{
			get
			{
				return this.xAnchor;
			}
			set
			{
				this.xAnchor = value;
			}
		}

		/// <summary>
		/// The element below whose bottom edge the Y coordinate is added.
		/// </summary>
		public IReportLayoutElement YAnchor
		{
			get
			{
				return this.yAnchor;
			}
			set
			{
				this.yAnchor = value;
			}
		}
	}
}
