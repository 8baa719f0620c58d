/*
 * Describes a grid range with a string value and key, four style slots (current, selection,
 * highlight, default), width and height, selection, highlight and overlap flags, a layout
 * direction, its cells and an int generation, a member that ICell also carries.
 */
namespace Prism.Core.GridServices
{
	using Prism.Core.GridServices.Matrix;

	public interface IMatrixRange
	{
		string Value {get; set;}
		string Key {get; set;}
		Style CurrentStyle {get; set;}
		Style SelectionStyle {get; set;}
		Style HighlightStyle {get; set;}
		Style DefaultStyle {get; set;}
		int Width {get; set;}
		int Height {get; set;}
		bool Selected {get; set;}
		bool SpannedSelection {get; set;}
		bool Highlighted {get; set;}
		bool Overlapped {get; set;}
		LayoutDirection Direction {get; set;}
		Cells Cells {get;}
		RangeSelectionMode SelectionMode {get; set;}
		int Generation {get; set;}

		void AddNewEmptyCell(SlicerInsertMode insertMode);
		void Dispose();
	}
}
