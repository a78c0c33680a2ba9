using System.Windows.Forms;

namespace MileNor.Core.Models
{
    /// <summary>
    /// A panel of the add-in: told when it is shown and hidden, so it can load and release its
    /// content, and giving the tree node selected in it (null where it has no tree).
    /// </summary>
    public interface IPanel
    {
        void Showing();
        void Hiding();
        TreeNode SelectedNode { get; }
    }
}
