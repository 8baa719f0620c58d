namespace Prism.Core.GridServices
{
	using System.Text;
	using Prism.Libraries.QuestionComposition.Data;

	/// <summary>
	/// The members of one row or one column of an attached grid data, in the order of the
	/// slicers of its axis.
	/// </summary>
	public class GridTuple
	{
		protected IMember[] members = null;
		protected string key = null;

		public GridTuple(IMember[] members)
		{
			this.members = members;
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < members.Length; i++)
			{
				builder.Append(members[i].UniqueName).Append('\n');
			}
			this.key = builder.ToString();
		}

		public IMember[] Members
		{
			get
			{
				return this.members;
			}
		}

		/// <summary>
		/// The unique names of the members: two tuples of the same members have the same key.
		/// </summary>
		public string Key
		{
			get
			{
				return this.key;
			}
		}
	}
}
