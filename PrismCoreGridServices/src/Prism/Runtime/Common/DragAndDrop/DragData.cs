namespace Prism.Runtime.Common.DragAndDrop
{
	/// <summary>
	/// What is dragged onto a grid: a Set, or an array of slicers.
	/// </summary>
	public class DragData
	{
		private object data;

		public DragData(object data) {
			this.data = data;
		}

		public object Data {
			get {
				return this.data;
			}
		}
	}
}
