using System;
using System.Collections;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// Report Elements Collection
	/// </summary>
	public class ReportElementsCollection
	{
		/// <summary>
		/// Description: a collection of ReportElements under control
		/// </summary>
		ArrayList elements = new ArrayList();
		/// <summary>
		/// Description: a collection of ReportElements under control indexed by name
		/// </summary>
		private Hashtable elementsByName = new Hashtable();
		/// <summary>
		/// Description: reference to a control parent
		/// </summary>
		private IReportLayoutElement parent;
		/// <summary>
		/// Constructor
		/// </summary>
		public ReportElementsCollection(IReportLayoutElement parent)
		{
			this.parent = parent;
		}
		
		public IReportLayoutElement this [int index]
		{
			get
			{
				return elements[index] as IReportLayoutElement;
			}
		}
		public IReportLayoutElement this [string key]
		{
			get
			{
				return elementsByName[key] as IReportLayoutElement;
			}
		}
		public bool Contains(IReportLayoutElement element)
		{
			return elements.Contains(element);
		}
		public IReportLayoutElement Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		/// <summary>
		/// number of elements under control
		/// </summary>
		public int Count
		{
			get
			{
				return elements.Count;
			}
		}
		internal void Add(IReportLayoutElement element)
		{
			elementsByName.Add(element.Name, element);
			elements.Add(element);
		}
		internal void Remove(IReportLayoutElement element)
		{
			elementsByName.Remove(element.Name);
			elements.Remove(element);
		}
		
	}
}
