namespace Prism.Core.GridServices
{
	public enum ReportLayoutStyle{Pivot, ListBox, Tabular, Section, Card}

	public interface IReportElement
	{
		/// <summary>
		/// Unique name to a ReportElement under a parent's control
		/// </summary>
		string Name{get;set;}
		
		/// <summary>
		/// Reference to ReportElement containet that contains me
		/// </summary>
		IReportElement Parent{get;set;}
	}
	public class ReportElement:IReportElement
	{
		protected string name;
		protected IReportElement parent;

		public ReportElement(){}
		public ReportElement(IReportElement parent)
		{
			this.parent = parent;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public IReportElement Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}
	}
}
