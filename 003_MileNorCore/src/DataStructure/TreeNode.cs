using System.Collections.Generic;
using System.Linq;
using MileNor.Core.PlayParser;

namespace MileNor.Core.DataStructure
{
	/// <summary>
	/// A node of a tree holding one value. Its parent and its parent's child list are kept in step
	/// through SetParent.
	/// </summary>
	public class TreeNode<T> : ITreeNode<T>
	{
		private ITreeNode<T> _parent;

		public TreeNode(T value)
		{
			Value = value;
			Children = new TreeNodeList<T>(this);
		}

		public T Value { get; set; }

		public Action ExpandAction { get; set; }

		public TreeNodeList<T> Children { get; private set; }

		public ITreeNode<T> Parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(ITreeNode<T> Node, bool UpdateChildNodes = true)
		{
			if (UpdateChildNodes && _parent != null)
				_parent.Children.Remove(this, false);

			_parent = Node;

			if (UpdateChildNodes && Node != null)
				Node.Children.Add(this, false);
		}

		public ITreeNode<T> Root
		{
			get
			{
				ITreeNode<T> node = this;
				while (node.Parent != null)
					node = node.Parent;
				return node;
			}
		}

		public ITreeNode ParentNode { get { return _parent; } }

		public IEnumerable<ITreeNode> ChildNodes { get { return Children.Cast<ITreeNode>(); } }

		public IEnumerable<ITreeNode> Ancestors
		{
			get
			{
				for (var node = _parent; node != null; node = node.Parent)
					yield return node;
			}
		}

		/// <summary>
		/// Every node below this one, each followed by its own descendants (depth first).
		/// </summary>
		public IEnumerable<ITreeNode> Descendants
		{
			get
			{
				foreach (var child in Children)
				{
					yield return child;
					foreach (var descendant in child.Descendants)
						yield return descendant;
				}
			}
		}

		public int Depth { get { return Ancestors.Count(); } }

		public int Height { get { return Children.Count == 0 ? 0 : Children.Max(x => x.Height) + 1; } }
	}
}
