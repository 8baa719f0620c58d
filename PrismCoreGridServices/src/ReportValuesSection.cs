namespace Prism.Core.GridServices
{
	/// <summary>
	/// The body area where a vertical and a horizontal element cross and the values are shown.
	/// </summary>
	public class ReportValuesSection : ReportLayoutElement
	{
		protected IReportLayoutElement verticalAnchor;
		protected IReportLayoutElement horizontalAnchor;
		protected AnchorModes anchorMode;

		public ReportValuesSection(ReportBody body) : base(body)
		{
		}

		public IReportLayoutElement VerticalAnchor
		{
			get
			{
				return this.verticalAnchor;
			}
			set
			{
				this.verticalAnchor = value;
			}
		}

		public IReportLayoutElement HorizontalAnchor
		{
			get
			{
				return this.horizontalAnchor;
			}
			set
			{
				this.horizontalAnchor = value;
			}
		}

		public AnchorModes AnchorMode
		{
			get
			{
				return this.anchorMode;
			}
			set
			{
				this.anchorMode = value;
			}
		}
	}
}
