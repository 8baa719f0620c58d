/*
 * Adapter contract that receives grid tuples as records or columns and can be cleared.
 */
namespace Prism.Core.GridServices
{
	using System.Collections;
	
	public interface IGridDataAdapter
	{
		bool IsEmpty { get; set;}
		void PopulateFromMatrix();
		
		void OnNewRecord(GridTuple tuple, ArrayList values);
		void OnNewColumn(GridTuple tuple);
		void Clear();
		string ToString();
	}
}
