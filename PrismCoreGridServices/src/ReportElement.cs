/*
 * Base report element holding a name and a parent link, both settable after construction. The
 * parameterless constructor leaves the parent null.
 */
namespace Prism.Core.GridServices
{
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
