namespace MileNor.Core.DataStructure
{
	/// <summary>
	/// The root of a tree: a node with no value of its own, whose children are the top-level nodes.
	/// </summary>
	public class Tree<T> : TreeNode<T>
	{
		public Tree()
			: base(default(T))
		{
		}
	}
}
