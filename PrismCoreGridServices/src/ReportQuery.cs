using System;
using System.Collections.Generic;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.UalClient;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The query of a report: its connection to a data source and the slicers on the rows, on
	/// the columns and in the background (scope), kept in step with the layout.
	/// </summary>
	public class ReportQuery
	{
		protected Report report;
		protected UalQuery ualQuery = new UalQuery(null);
		protected List<ISlicer> availableSlicers = new List<ISlicer>();

		public ReportQuery(Report report)
		{
			this.report = report;
		}

		public UalQuery UalQuery
		{
			get { return this.ualQuery; }
		}

		public DataSource DataSource
		{
			get { return this.ualQuery.DataSource; }
		}

		public bool IsConnected
		{
			get { return this.ualQuery.DataSource != null; }
		}

		/// <summary>
		/// The slicers on the rows and the columns.
		/// </summary>
		public List<ISlicer> AvailableSlicers
		{
			get { return this.availableSlicers; }
		}

		public void ConnectToDataSource(DataSource dataSource)
		{
			this.ualQuery.DataSource = dataSource;
		}

		public void Disconnect()
		{
			this.ualQuery.DataSource = null;
		}

		/// <summary>
		/// Puts the slicer, in a section of its own, after the other slicers of the axis.
		/// </summary>
		public void AddSlicer(ISlicer slicer, Axis axis)
		{
			QuerySection section = new QuerySection();
			section.Slicers.Add(slicer);
			this.GetAxis(axis).Add(section);
			this.availableSlicers.Add(slicer);
		}

		/// <summary>
		/// Puts the new slicer, with the included slicers the query does not hold yet, in a section
		/// before or after the existing slicer's section (at the end of the axis when the axis
		/// does not hold the existing slicer).
		/// </summary>
		public void InsertSlicer(ISlicer newSlicer, ISlicer existingSlicer, ISlicer[] includedSlicers, SlicerInsertMode insertMode, Axis axis)
		{
			QuerySectionCollection sections = this.GetAxis(axis);
			QuerySection section = new QuerySection();
			section.Slicers.Add(newSlicer);
			this.availableSlicers.Add(newSlicer);
			for (int i = 0; includedSlicers != null && i < includedSlicers.Length; i++)
			{
				if (!this.availableSlicers.Contains(includedSlicers[i]))
				{
					section.Slicers.Add(includedSlicers[i]);
					this.availableSlicers.Add(includedSlicers[i]);
				}
			}
			int index = sections.FindIndex(delegate(QuerySection s)
			{
				return s.Slicers.Contains(existingSlicer);
			});
			if (index == -1)
			{
				sections.Add(section);
			}
			else
			{
				bool after = insertMode == SlicerInsertMode.After || insertMode == SlicerInsertMode.AfterMember;
				sections.Insert(after ? index + 1 : index, section);
			}
		}

		/// <summary>
		/// Adds the slicer to the axis with its calculated members loaded into its member list:
		/// the calculations above before the members, those below after them.
		/// </summary>
		public void AddCalculations(ISlicer slicer, Axis axis)
		{
			this.AddSlicer(slicer, axis);
			if (!(slicer is MemberSlicer))
			{
				return;
			}
			for (int i = slicer.CalculationsAbove.Count - 1; i >= 0; i--)
			{
				if (!slicer.Parameters[0].Value.ContainsUniqueId(slicer.CalculationsAbove[i].UniqueID))
				{
					slicer.Parameters[0].Value.Insert(0, slicer.CalculationsAbove[i]);
				}
			}
			for (int i = 0; i < slicer.CalculationsBelow.Count; i++)
			{
				if (!slicer.Parameters[0].Value.ContainsUniqueId(slicer.CalculationsBelow[i].UniqueID))
				{
					slicer.Parameters[0].Value.Append(slicer.CalculationsBelow[i]);
				}
			}
		}

		/// <summary>
		/// The background sets' slicers become the scope of the query.
		/// </summary>
		public void UpdateBackground(Set[] backgroundSets)
		{
			this.ualQuery.Scope.Clear();
			for (int i = 0; backgroundSets != null && i < backgroundSets.Length; i++)
			{
				if (backgroundSets[i] != null)
				{
					this.ualQuery.Scope.Add(backgroundSets[i].Slicer);
				}
			}
		}

		/// <summary>
		/// Brings the axes in step with the layout: the slicers of the vertical panels on the
		/// rows and those of the horizontal panels on the columns, in layout order.
		/// </summary>
		public void Refresh()
		{
			this.ualQuery.Rows.Clear();
			this.ualQuery.Columns.Clear();
			this.availableSlicers.Clear();
			ReportBody body = this.report.Layout.Body;
			for (int p = 0; p < body.Panels.Count; p++)
			{
				ReportPanel panel = body.Panels[p] as ReportPanel;
				Axis axis = (panel.Direction == LayoutDirection.vertical) ? Axis.Rows : Axis.Columns;
				for (int s = 0; s < panel.Sections.Count; s++)
				{
					for (int i = 0; i < panel.Sections[s].Slicers.Count; i++)
					{
						this.AddSlicer(panel.Sections[s].Slicers[i], axis);
					}
				}
			}
		}

		internal void RemoveSlicer(ISlicer slicer)
		{
			Predicate<QuerySection> holdsSlicer = delegate(QuerySection s)
			{
				return s.Slicers.Contains(slicer);
			};
			this.ualQuery.Rows.RemoveAll(holdsSlicer);
			this.ualQuery.Columns.RemoveAll(holdsSlicer);
			this.availableSlicers.Remove(slicer);
		}

		/// <summary>
		/// Empties the axes and the scope; the connection stays.
		/// </summary>
		internal void Clear()
		{
			this.ualQuery.Rows.Clear();
			this.ualQuery.Columns.Clear();
			this.ualQuery.Scope.Clear();
			this.availableSlicers.Clear();
		}

		protected QuerySectionCollection GetAxis(Axis axis)
		{
			return (axis == Axis.Rows) ? this.ualQuery.Rows : this.ualQuery.Columns;
		}
	}
}
