namespace Prism.Core.GridServices
{
	using System;

	/// <summary>
	/// Raised by a grid data once it has handed every record of a population to its adapters.
	/// </summary>
	public delegate void GridPopulationDoneHandler(object sender, EventArgs e);
}
