namespace Prism.Core.GridServices.Appearance
{
	/// <summary>
	/// A border whose edges are removed, tested and ranked one by one.
	/// </summary>
	public interface IAdvancedBorder
	{
		void RemoveEdge(BorderEdgeType borderEdgeType);
		void ClearEdges();
		bool ContainsEdge(BorderEdgeType borderEdgeType);
		void UpdateEdgesRank(int rank);
	}
}
