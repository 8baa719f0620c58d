/*
 * Holds the report body: a collection of panels with the body as their parent, plus the value
 * sections laid over the panels and the templates those sections come from. ReportLayout fills the
 * templates when a style is set. On each layout refresh it clears ValuesSections and rebuilds them
 * from the templates.
 */
using System.Collections;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	public class ReportBody:ReportLayoutElement
	{
		protected IReportLayoutElement newBodyPanel;
		
		protected ReportElementsCollection panels;
		
		protected Report report;
		
		protected ArrayList valuesSections = new ArrayList();
		
		protected ArrayList valueSectionsTemplates = new ArrayList();
		public ReportBody(Report report)
		{
			// A body has no parent, so it is the root of its element tree.
			this.parent = null;
			this.report = report;
			this.panels = new ReportElementsCollection(this);
		}

		public IReportLayoutElement NewBodyPanel
		{
			get
			{
				return this.newBodyPanel;
			}
			set
			{
				this.newBodyPanel = value;
			}
		}
		public ReportElementsCollection Panels
		{
			get
			{
				return this.panels;
			}
		}
		public Report Report
		{
			get
			{
				return this.report;
			}
		}
		public ArrayList ValuesSections
		{
			get
			{
				return this.valuesSections;
			}
		}
		/// <summary>
		/// True when every panel has no sections, and also when there are no panels; each panel
		/// must be a ReportPanel.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				int nonEmptyPanels = this.panels.Count;
				for(int i = 0; i < this.panels.Count; i++)
				{
					if((this.panels[i] as ReportPanel).Sections.Count == 0)
					{
						nonEmptyPanels --;
					}
				}
				return nonEmptyPanels == 0;
			}
		}

		
		internal ArrayList ValueSectionsTemplates
		{
			get
			{
				return this.valueSectionsTemplates;
			}
		}
		public void AddSection(ReportPanel panel, ReportSection section)
		{
		}

		
		/// <summary>
		/// Panels are indexed by Name, so adding a second panel with the same name, or one with a
		/// null name, throws.
		/// </summary>
		public void AddPanel(ReportPanel panel) 
		{
			this.panels.Add(panel);
		}

		public void RemovePanel(ReportPanel panel) 
		{
			this.panels.Remove(panel);
		}


	}
}
