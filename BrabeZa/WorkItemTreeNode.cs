/*
 * Shows one CAB WorkItem as a tree node whose children are category nodes, one per kind of content
 * the work item holds. The constructor only creates the nine category nodes. Init fills the tree
 * through BuildTree. Update does the same, but when fullUpdate is true it first calls
 * WorkItemBuilder.Clear.
 */
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;

namespace BrabeZa
{
    /// <summary>
    /// A WorkItem's node. Its category nodes are made here and not attached: WorkItemBuilder
    /// attaches those that have entries.
    /// </summary>
    public class WorkItemTreeNode : TreeNode
    {
        /// <summary>
        /// The title is the work item's runtime type name and its ID, so a work item of type
        /// ShellWorkItem with ID "abc" shows "ShellWorkItem - abc". workItem must not be null,
        /// because GetType is called on it before the body runs.
        /// </summary>
        public WorkItemTreeNode(WorkItem workItem)
            : base(workItem.GetType().Name + " - " + workItem.ID)
        {
            WorkItem = workItem;
            ImageIndex = (int)ImageList.WorkItem;
            SelectedImageIndex = (int)ImageList.WorkItem;
            UIExtensionSites = new ItemsNode("UIExtensionSites");
            SmartParts = new ItemsNode("SmartParts");
            WorkSpaces = new ItemsNode("WorkSpaces");
            // Only these three categories are ItemsNode, so only they can lead back to this
            // WorkItem node; the other six are plain TreeNodes with no such link.
            UIExtensionSites.WorkItemTreeNode = this;
            SmartParts.WorkItemTreeNode = this;
            WorkSpaces.WorkItemTreeNode = this;
            Events = new TreeNode("Events");
            Items = new TreeNode("Items");
            WorkItems = new TreeNode("WorkItems");
            Commands = new TreeNode("Commands");
            Services = new TreeNode("Services");
            States = new TreeNode("States");
        }

        public WorkItem WorkItem { get; private set; }

        public ItemsNode UIExtensionSites { get; private set; }

        public ItemsNode SmartParts { get; private set; }

        public ItemsNode WorkSpaces { get; private set; }

        public TreeNode Events { get; private set; }

        public TreeNode Items { get; private set; }

        public TreeNode WorkItems { get; private set; }

        public TreeNode Commands { get; private set; }

        public TreeNode Services { get; private set; }

        public TreeNode States { get; private set; }

        public void Init()
        {
            this.BuildTree();
        }

        public void Update(bool fullUpdate)
        {
            if (fullUpdate)
                WorkItemBuilder.Clear();
            this.BuildTree();
        }
    }
}
