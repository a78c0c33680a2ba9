/*
 * Declares tree-node contracts: ITreeNode gives untyped navigation up (parent, ancestors) and down
 * (children, descendants) plus depth, height and an ExpandAction; ITreeNode<T> adds a typed root,
 * parent, value and children list; ITreeNodeList<T> is a typed node list whose Add returns a node.
 */
using System.Collections.Generic;
using MileNor.Core.PlayParser;

namespace MileNor.Core.DataStructure
{
    public interface ITreeNode
    {
        Action ExpandAction { get; set; }
        IEnumerable<ITreeNode> Ancestors { get; }
        ITreeNode ParentNode { get; }
        IEnumerable<ITreeNode> ChildNodes { get; }
        IEnumerable<ITreeNode> Descendants { get; }
        int Depth { get; }
        int Height { get; }
    }

    public interface ITreeNodeList<T> : IList<ITreeNode<T>>
    {
        ITreeNode<T> Add(ITreeNode<T> node);
    }

    public interface ITreeNode<T> : ITreeNode
    {
        ITreeNode<T> Root { get; }
        ITreeNode<T> Parent { get; set; }
        void SetParent(ITreeNode<T> Node, bool UpdateChildNodes = true);
        T Value { get; set; }
        TreeNodeList<T> Children { get; }
    }
}
