/*
 * A child list owned by one parent node. The public Add and Remove route through the node's
 * SetParent so the node's parent link and this list stay in step. The protected internal overloads
 * with updateParent false are the only paths here that change the underlying list directly.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Core.DataStructure
{
	public class TreeNodeList<T> : List<ITreeNode<T>>, ITreeNodeList<T>
	{
		public ITreeNode<T> Parent
		{
			get;
			set;
		}

		public TreeNodeList(ITreeNode<T> parent)
		{
			Parent = parent;
		}

		public ITreeNode<T> Add(ITreeNode<T> node)
		{
			return Add(node, true);
		}

		protected internal ITreeNode<T> Add(ITreeNode<T> node, bool updateParent)
		{
			if (updateParent)
			{
				// Nothing is added to the list here directly; the node is returned whatever
				// SetParent did.
				node.SetParent(this.Parent, true);

				return node;
			}
			else
			{
				base.Add(node);

				return node;
			}
		}

		public bool Remove(ITreeNode<T> node)
		{
			return Remove(node, true);
		}

		protected internal bool Remove(ITreeNode<T> node, bool updateParent)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			// A node not in this list returns false without its parent being touched.
			if (!Contains(node))
				return false;
			else if (updateParent)
			{
				node.SetParent(null, false);

				// Success means the node is no longer in this list after SetParent(null, false).
				return !this.Contains(node);
			}
			else
			{
				bool ret = base.Remove(node);

				return ret;
			}
		}

		/// <summary>
		/// Returns string containing information about the object
		/// </summary>
		/// <returns>String containing count</returns>
		public override string ToString()
		{
			return "Count=" + this.Count.ToString();
		}
	}
}
