namespace Prism.Core.GridServices
{
	/// <summary>
	/// Names a member set of a list box, for the keys of its cell styles.
	/// </summary>
	public class MemberSetID
	{
	}
}
