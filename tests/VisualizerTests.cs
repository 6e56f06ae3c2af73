/*
 * Tests the visualizer window that the shell opens beside itself: its tabs, the WorkItemTreeNode
 * tree built from the running root work item, the property grid and preview that follow the tree's
 * selection, and the TreeNode build extensions, each called on a fresh node. The helpers find the
 * window by its title, its controls by name anywhere under its tab workspace, and tree nodes by a
 * path of text prefixes. Each test starts and disposes its own TestShell.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrabeZa;
using CABCommand.CommandModule.Views;
using CABCommand.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Xunit;

namespace CABCommand.Tests
{
    public class VisualizerTests
    {
        /// <summary>
        /// The child node whose text starts with each given text in turn, or null.
        /// </summary>
        private static TreeNode Find(TreeNode node, params string[] path)
        {
            foreach (string text in path)
            {
                // Each step searches only the direct children of the current node, and matching on
                // a prefix lets a path name a node whose text continues past that name. Once a
                // step misses, node stays null for the remaining steps, so a wrong path gives null
                // rather than throwing.
                node = node == null ? null : node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text.StartsWith(text));
            }
            return node;
        }

        private static List<string> Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
        }

        private static TabWorkspace MainWorkspace()
        {
            // Controls[0] is the TabWorkspace, the only control VisualizerHost adds to its form.
            return (TabWorkspace)Application.OpenForms.Cast<Form>().Single(f => f.Text == "CAB Visualizer").Controls[0];
        }

        private static Control Visualizer(string name)
        {
            // Find with true searches every descendant, so a control on any tab page is reached by
            // its name; Single fails if there are none or several.
            return MainWorkspace().Controls.Find(name, true).Single();
        }

        private static WorkItemTreeNode RootNode()
        {
            // The first node of the tree stands for the root work item.
            return (WorkItemTreeNode)((TreeView)Visualizer("workItemTree")).Nodes[0];
        }

        [Fact]
        public void VisualizerShowsTheRunningShellsWorkItemTree()
        {
            using (TestShell app = TestShell.Started())
            {
                TabWorkspace tabs = MainWorkspace();
                // The tabs appear in the order the visualizations were added.
                Assert.Equal(new[] { "WorkItems Visualization", "About" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));

                WorkItemTreeNode root = RootNode();
                Assert.Same(app.RootWorkItem, root.WorkItem);
                TreeNode child = Find(root, "WorkItems", "ControlledWorkItem");
                Assert.Equal(new[] { "ModuleController - TestCommandH" }, Texts(Find(child, "Commands", "TestCommand", "Handlers")));
                Assert.Equal(new[] { "EventCommandAdapter" }, Texts(Find(child, "Commands", "TestCommand", "Invokers")));
                // The root node lists the topic's subscriber by its type name.
                Assert.Equal(new[] { "ShellLayoutViewPresenter" }, Texts(Find(root, "Events", "StatusUpdate", "Subscriptions")));
                Assert.Equal(new[] { "MainMenu", "MainStatus", "MainToolbar" }, Texts(root.UIExtensionSites));
                Assert.NotNull(Find(root, "WorkSpaces", "DeckWorkspace - LeftWorkspace", "SmartPart: TestView"));
                // The root has no commands of its own, so that category stays unattached.
                Assert.Null(root.Commands.Parent);

                TreeView tree = (TreeView)Visualizer("workItemTree");
                PropertyGrid grid = (PropertyGrid)Visualizer("propertyGrid1");
                // Selecting the root node puts its work item into the property grid.
                tree.SelectedNode = root;
                Assert.Same(app.RootWorkItem, grid.SelectedObject);
                TreeNode view = Find(child, "SmartParts", "TestView");
                tree.SelectedNode = view;
                // For any other node, the grid shows the object in its Tag.
                Assert.Same(view.Tag, grid.SelectedObject);
                // The preview is a picture; the part itself stays in its workspace.
                Assert.Same(app.RootWorkItem.Workspaces["LeftWorkspace"], ((Control)view.Tag).Parent);
                // The preview box holds a single control, and that control is a picture.
                Assert.IsType<PictureBox>(Visualizer("gbView").Controls.Cast<Control>().Single());
            }
        }

        [Fact]
        public void AnEntryThatAnAncestorShowsIsNotShownAgainUntilCleared()
        {
            using (TestShell app = TestShell.Started())
            {
                WorkItemTreeNode child = (WorkItemTreeNode)Find(RootNode(), "WorkItems", "ControlledWorkItem");
                // The child sees the root's StatusUpdate topic, which the root node already lists.
                Assert.Null(child.Events.Parent);
                WorkItemBuilder.Clear();
                // After Clear, rebuilding the child attaches its Events category, which now lists
                // the shared topic.
                child.Init();
                Assert.Same(child, child.Events.Parent);
                Assert.Equal(new[] { "StatusUpdate" }, Texts(child.Events));
                // A full update rebuilds the root, whose WorkItems category is already attached.
                WorkItemTreeNode root = RootNode();
                root.Update(true);
                Assert.Same(root, root.WorkItems.Parent);
                // The rebuild does not add a second child node to the category that was already
                // attached.
                Assert.Single(root.WorkItems.Nodes);
            }
        }

        [Fact]
        public void BuilderTreeListsStagesStrategiesAndPolicies()
        {
            using (TestShell app = TestShell.Started())
            {
                TreeNode node = new TreeNode();
                node.BuildTree(app.RootWorkItem.Builder);
                // The four stage nodes come first in stage order, then the policies node; no
                // strategy is listed under PreCreation.
                Assert.Equal(new[] { "PreCreation", "Creation", "Initialization", "PostInitialization", "Polices" }, Texts(node));
                Assert.Empty(node.Nodes[0].Nodes);
                Assert.Equal(new[] { "CreationStrategy" }, Texts(node.Nodes[1]));
                Assert.Equal(new[] { "BindingStrategy" }, Texts(node.Nodes[3]));
                Assert.Contains("ConstructorPolicy - ConstructorPolicy", Texts(node.Nodes[4]));
            }
        }

        [Fact]
        public void PlainBuildersAddOneTaggedChildPerEntry()
        {
            using (TestShell app = TestShell.Started())
            {
                WorkItem child = app.Child;
                TreeNode commands = new TreeNode();
                commands.BuildCommands(child);
                // Each build method tags the parent node with the collection it read and tags
                // every child node with one entry, which is what the grid shows on selection.
                Assert.Same(child.Commands, commands.Tag);
                Assert.Same(child.Commands["TestCommand"], commands.Nodes.Cast<TreeNode>().Single(n => n.Text == "TestCommand").Tag);
                TreeNode smartParts = new TreeNode();
                smartParts.BuildSmartParts(child);
                Assert.IsType<TestView>(smartParts.Nodes.Cast<TreeNode>().Single().Tag);
                TreeNode workItems = new TreeNode();
                workItems.BuildWorkItems(app.RootWorkItem);
                // Child work items are added as WorkItemTreeNode, which carries the work item
                // itself.
                Assert.Same(child, ((WorkItemTreeNode)workItems.Nodes[0]).WorkItem);
                TreeNode sites = new TreeNode();
                sites.BuildUIExtensionSites(app.RootWorkItem);
                Assert.Equal(new[] { "MainMenu", "MainStatus", "MainToolbar" }, Texts(sites));
            }
        }

        public class StatusPublisher
        {
            [EventPublication("StatusUpdate", PublicationScope.Global)]
            public event System.EventHandler<EventArgs<string>> StatusChanged;

            public void Publish(string text)
            {
                StatusChanged(this, new EventArgs<string>(text));
            }
        }

        [Fact]
        public void TopicNodesListPublicationsAndAHandlerlessCommandHasNoHandlers()
        {
            using (TestShell app = TestShell.Started())
            {
                // AddNew on the child builds the publisher so its event is wired to the
                // StatusUpdate topic.
                StatusPublisher publisher = app.Child.Items.AddNew<StatusPublisher>();
                // Publish invokes the event without a null check, so getting to the next line
                // shows that a handler was attached; a global publication reaches the root's
                // subscriber.
                publisher.Publish("published");
                Assert.Equal("published", app.View.MainStatusStrip.Items[0].Text);
                TreeNode topic = new TreeNode();
                topic.BuildPublications(app.RootWorkItem.EventTopics["StatusUpdate"]);
                Assert.Equal(new[] { "StatusPublisher" }, Texts(topic.Nodes[0]));
                // The tag text of the publication node includes the ID of the child, the work item
                // the publisher was added to.
                Assert.Contains(app.Child.ID, topic.Nodes[0].Nodes[0].Tag.ToString());

                TreeNode command = new TreeNode();
                command.BuildCommandInfo(new Command());
                // A new command still gets both category nodes, with no entries under Handlers.
                Assert.Equal(new[] { "Handlers", "Invokers" }, Texts(command));
                Assert.Empty(command.Nodes[0].Nodes);
            }
        }
    }
}
