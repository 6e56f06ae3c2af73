using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// A category or entry node that knows the WorkItem node it belongs to.
    /// </summary>
    public class ItemsNode : TreeNode
    {
        public ItemsNode(string text)
            : base(text)
        {
        }

        public WorkItemTreeNode WorkItemTreeNode { get; set; }
    }
}
