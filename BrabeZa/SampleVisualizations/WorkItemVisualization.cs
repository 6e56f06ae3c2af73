/*
 * A WinForms user control that shows work items as a tree, with a property grid for the selected
 * node and a picture preview when that node holds a control. The injection constructor seeds the
 * tree from the visualizer's root work item, then shows this control and an About panel in the
 * "MainWorkspace" workspace. Nodes are found by recursive searches, either by work item or by the
 * object stored in a node's Tag. Selecting a node sends its work item, or else its Tag, to the
 * property grid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using BrabeZa;
using Microsoft.Practices.ObjectBuilder;

namespace SampleVisualizations
{
    [ToolboxItem(false)]
    public class WorkItemVisualization : UserControl 
    {
        /// <summary>
        /// Set only by the injection constructor; the parameterless constructor leaves it null.
        /// </summary>
        private IVisualizer visualizer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.workItemTree = new System.Windows.Forms.TreeView();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.spliterData = new System.Windows.Forms.SplitContainer();
            this.gbView = new System.Windows.Forms.GroupBox();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.spliterData.Panel1.SuspendLayout();
            this.spliterData.Panel2.SuspendLayout();
            this.spliterData.SuspendLayout();
            this.SuspendLayout();
            // 
            // workItemTree
            // 
            this.workItemTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workItemTree.Location = new System.Drawing.Point(0, 0);
            this.workItemTree.Name = "workItemTree";
            this.workItemTree.Size = new System.Drawing.Size(357, 569);
            this.workItemTree.TabIndex = 0;
            this.workItemTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.workItemTree_AfterSelect);
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.Location = new System.Drawing.Point(0, 0);
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.workItemTree);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.spliterData);
            this.splitter.Size = new System.Drawing.Size(735, 569);
            this.splitter.SplitterDistance = 357;
            this.splitter.TabIndex = 1;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(374, 280);
            this.propertyGrid1.TabIndex = 0;
            // 
            // spliterData
            // 
            this.spliterData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spliterData.Location = new System.Drawing.Point(0, 0);
            this.spliterData.Name = "spliterData";
            this.spliterData.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spliterData.Panel1
            // 
            this.spliterData.Panel1.Controls.Add(this.gbView);
            // 
            // spliterData.Panel2
            // 
            this.spliterData.Panel2.Controls.Add(this.propertyGrid1);
            this.spliterData.Size = new System.Drawing.Size(374, 569);
            this.spliterData.SplitterDistance = 285;
            this.spliterData.TabIndex = 1;
            // 
            // gbView
            // 
            this.gbView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbView.Location = new System.Drawing.Point(0, 0);
            this.gbView.Name = "gbView";
            this.gbView.Padding = new System.Windows.Forms.Padding(10);
            this.gbView.Size = new System.Drawing.Size(374, 285);
            this.gbView.TabIndex = 0;
            this.gbView.TabStop = false;
            this.gbView.Text = "Control Visualizer";
            // 
            // WorkItemVisualization
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter);
            this.Margin = new System.Windows.Forms.Padding(8);
            this.Name = "WorkItemVisualization";
            this.Size = new System.Drawing.Size(735, 569);
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel2.ResumeLayout(false);
            this.splitter.ResumeLayout(false);
            this.spliterData.Panel1.ResumeLayout(false);
            this.spliterData.Panel2.ResumeLayout(false);
            this.spliterData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        System.Windows.Forms.TreeView workItemTree;
        System.Windows.Forms.SplitContainer splitter;
        System.Windows.Forms.PropertyGrid propertyGrid1;
        System.Windows.Forms.SplitContainer spliterData;
        System.Windows.Forms.GroupBox gbView;
        private System.ComponentModel.IContainer components = null;

        public WorkItemVisualization()
        {
            InitializeComponent();
            // Set after InitializeComponent, because that is what creates workItemTree.
            workItemTree.ImageList = new UCImageList().ImagesList;
        }

        /// <summary>
        /// ObjectBuilder picks this constructor because of the attribute; it chains to the
        /// parameterless one first, so the tree and image list exist before any node is added.
        /// </summary>
        [InjectionConstructor]
        public WorkItemVisualization(IVisualizer visualizer, WorkItem workItem)
            : this()
        {
            this.visualizer = visualizer;      
            workItemTree.Nodes.Clear();
            // The tree was just cleared, so only a root whose Parent is null ends up in it; any
            // other item would find no parent node.
            WorkItemAdded(this, new DataEventArgs<WorkItem>(visualizer.CabRootWorkItem));
            // Both parts go to the same named workspace, this control first and then a new About
            // instance.
            workItem.Workspaces["MainWorkspace"].Show(this, new SmartPartInfo("WorkItems Visualization", string.Empty) );
            workItem.Workspaces["MainWorkspace"].Show(new About(), new SmartPartInfo("About", string.Empty));
           
        }

        WorkItemTreeNode GetTreeNodeByValue(object value, TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                // Tag is compared by reference, so an equal but distinct object does not match. A
                // hit returns the owning work item node: the node itself, its parent, or its
                // grandparent when the item sits under a group node.
                if (n.Tag == value)
                {
                    if (n is WorkItemTreeNode)  return n as WorkItemTreeNode;
                    if (n.Parent != null && n.Parent is WorkItemTreeNode ) return n.Parent as WorkItemTreeNode;
                    // If the grandparent is not a work item node, the cast gives null and this
                    // call returns null at once, so the caller's loop moves on to the next
                    // subtree.
                    if (n.Parent != null && n.Parent.Parent != null) return n.Parent.Parent as WorkItemTreeNode; 
               }
            }

            // Every node at this level is checked before descending, so the shallowest match wins.
            foreach (TreeNode n in nodes)
            {
                WorkItemTreeNode result = GetTreeNodeByValue(value, n.Nodes);
                if (result != null) return result;
            }

            return null;
        }

        WorkItemTreeNode GetTreeNode(WorkItem wi)
        {
            return GetTreeNode(wi, workItemTree.Nodes);
        }

        WorkItemTreeNode GetTreeNode(WorkItem wi, TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                WorkItemTreeNode node = n as WorkItemTreeNode;
                // A node that is not a WorkItemTreeNode yields null from the cast and is skipped,
                // though its children are still searched below.
                if (node != null && node.WorkItem == wi) return node;
            }

            // Siblings are checked before descending; null means wi is not in the tree.
            foreach (TreeNode n in nodes)
            {
                WorkItemTreeNode result = GetTreeNode(wi, n.Nodes);
                if (result != null) return result;
            }

            return null;
        }
     

        void WorkItemAdded(object sender, DataEventArgs<WorkItem> e)
        {
            WorkItem wi = e.Data;
            WorkItemTreeNode newnode = new WorkItemTreeNode(wi);
            if (wi.Parent == null)
            {
                workItemTree.Nodes.Add(newnode);
            }
            else
            {
                // The parent must already be in the tree; otherwise the new node is dropped
                // without error.
                WorkItemTreeNode node = GetTreeNode(wi.Parent) ;
                // Child items go under the parent's WorkItems sub-node rather than directly under
                // the parent, which is why GetTreeNode must recurse.
                if (node != null) node.WorkItems.Nodes.Add(newnode);
            }
            // Init runs whether or not the node was attached, including when the parent was not
            // found.
            newnode.Init();
        }

        /// <summary>
        /// FullUpDate is passed unchanged to the node's own Update.
        /// </summary>
        void Update(WorkItem wi, bool FullUpDate)
        {
            WorkItemTreeNode node = GetTreeNode(wi);
            // A work item with no node in the tree is ignored.
            if (node != null) node.Update(FullUpDate);            
        }



        private void workItemTree_AfterSelect(object sender, TreeViewEventArgs e)
        {

            if (e.Node is WorkItemTreeNode)
            {
                propertyGrid1.SelectedObject = ((WorkItemTreeNode)e.Node).WorkItem;
            }
            else
            {
                if (e.Node.Tag is Control)
                {
                    Control ctl = e.Node.Tag as Control;
                    // The preview is a picture of the control, so the live part stays in its own
                    // parent; the previous picture is disposed first, keeping a single preview.
                    Bitmap picture = new Bitmap(System.Math.Max(ctl.Width, 1), System.Math.Max(ctl.Height, 1));
                    ctl.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));
                    // The cast relies on the group box's only child being the PictureBox added on
                    // the next line.
                    if (gbView.Controls.Count > 0) { ((PictureBox)gbView.Controls[0]).Image.Dispose(); gbView.Controls[0].Dispose(); }
                    gbView.Controls.Add(new PictureBox { Image = picture, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
                }
                // Any non-work-item node, whether or not its Tag is a control, shows its Tag in
                // the grid.
                propertyGrid1.SelectedObject = e.Node.Tag;
            }

        }

    }
}
