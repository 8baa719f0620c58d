namespace Prism.Core.GridServices
{
	using System.Collections;
	
	public interface IGridData
	{
		/// <summary>
		/// Key identifies this grid data instance.
		/// </summary>
		string Key { get;}
		ArrayList DataAdapters { get;}
		bool IncludeEmptyValues { get; set;}
		object EmptyValue { get; set;}

		/// <summary>
		/// Adds the adapter to DataAdapters, so the adapter takes part in later population and
		/// slicer refreshes.
		/// </summary>
		void AttachNewAdapter(IGridDataAdapter dataAdapter);

		/// <summary>
		/// Refresh available slicers from all the attached data adapters
		/// </summary>
		void RefreshSlicers();
		void ClearData();
		/// <summary>
		/// Clears every available slicer and reset the Top level axix (Slicer)
		/// </summary>
		void ClearSlicers();
		
		/// <summary>
		/// Called once for each incoming record. The record and slicer tables are keyed lookups,
		/// and valueRange carries the cell value for that record.
		/// </summary>
		void OnNewRecord(Hashtable recordTable, Hashtable slicerTable, ValueRange valueRange);
		/// <summary>
		/// Signals that no more records will arrive. Implementations are expected to raise
		/// PopulationDone.
		/// </summary>
		void OnPopulationDone();
		GridAxis[] GetAvailableAxes();
		GridAxis GetAxis(int index);
		void PopulateFromMatrix();
		
		event GridPopulationDoneHandler PopulationDone;
	}
}
