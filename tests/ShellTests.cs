/*
 * Each test starts a fresh TestShell and checks the running shell through its root work item, the
 * command module's child work item and the layout view with its strips, then disposes the shell so
 * its windows close. Modal windows are read and closed through TestShell.WhileModal, so a test
 * that opens one does not hang. Parallel runs are turned off because every test uses the same
 * Application.OpenForms and the state that TestShell.Started clears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CABCommand.CommandModule;
using CABCommand.CommandModule.Views;
using CABCommand.Infrastructure.Interface;
using CABCommand.Infrastructure.Layout;
using CABCommand.Infrastructure.Library.UI;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CABCommand.Tests
{
    public class ShellTests
    {
        [Fact]
        public void StartShowsTheShellWithItsModulesLoadedInOrder()
        {
            using (TestShell app = TestShell.Started())
            {
                Assert.True(app.Shell.Visible);
                // View is the first smart part of LayoutWorkspace, so a ParentForm equal to the
                // shell shows that the layout view was placed inside the shell form.
                Assert.Same(app.Shell, app.View.ParentForm);
                Assert.True(app.View.MainMenuStrip.Visible && app.View.MainToolbarStrip.Visible && app.View.MainStatusStrip.Visible);
                // The command module's view stands in the layout module's workspace.
                Assert.IsType<TestView>(app.RootWorkItem.Workspaces["LeftWorkspace"].SmartParts.Single());
            }
        }

        [Fact]
        public void LayoutModuleRegistersItsSitesAndAModalWorkspace()
        {
            using (TestShell app = TestShell.Started())
            {
                Assert.IsType<DeckWorkspace>(app.RootWorkItem.Workspaces["LayoutWorkspace"]);
                // Enumerating UIExtensionSites yields only the root's own site names, so this is
                // exactly the set the layout module registered on the root, in this order.
                Assert.Equal(new[] { "MainMenu", "MainStatus", "MainToolbar" }, app.RootWorkItem.UIExtensionSites.ToArray());
                Assert.IsType<WindowWorkspace>(app.RootWorkItem.Workspaces["ModalWindows"]);
            }
        }

        [Fact]
        public void CommandModuleRunsItsControllerInAChildWorkItem()
        {
            using (TestShell app = TestShell.Started())
            {
                ControlledWorkItem<ModuleController> child = app.Child;
                // Parent is set when the child is added to the root's WorkItems; the controller
                // must point back to this same child.
                Assert.Same(app.RootWorkItem, child.Parent);
                Assert.Same(child, child.Controller.WorkItem);
                // The command module's menu item comes after every item the layout module put on
                // the main menu.
                Assert.Equal("Test", app.View.MainMenuStrip.Items.Cast<ToolStripItem>().Last().Text);
                // The child's SmartParts entries are read through Value, so they are key/value
                // pairs; Single also fails if more than one view is registered.
                Assert.IsType<TestView>(child.SmartParts.Single().Value);
            }
        }

        [Fact]
        public void ClickingTestShowsTheTestMessage()
        {
            using (TestShell app = TestShell.Started())
            {
                ToolStripItem test = app.View.MainMenuStrip.Items.Cast<ToolStripItem>().Last();
                // The click opens a modal message box that blocks PerformClick; WhileModal's timer
                // reads the box's type name and closes it, so the click returns.
                string shown = TestShell.WhileModal(test.PerformClick, modal => modal.GetType().Name);
                Assert.Equal("MessageBoxForm", shown);
            }
        }

        [Fact]
        public void StatusUpdateTopicSetsTheStatusLabel()
        {
            using (TestShell app = TestShell.Started())
            {
                // The topic is fired globally on the root, as a publisher would fire it; the
                // subscriber then writes the text into the first status item.
                app.RootWorkItem.EventTopics["StatusUpdate"].Fire(this, new EventArgs<string>("Saved"), app.RootWorkItem, PublicationScope.Global);
                Assert.Equal("Saved", app.View.MainStatusStrip.Items[0].Text);
            }
        }

        [Fact]
        public void FileExitClosesTheShell()
        {
            using (TestShell app = TestShell.Started())
            {
                ToolStripMenuItem file = (ToolStripMenuItem)app.View.MainMenuStrip.Items[0];
                // The first drop-down item of the first menu is the exit item. A modeless form
                // that is closed is also disposed, which is what the assertion checks.
                file.DropDownItems[0].PerformClick();
                Assert.True(app.Shell.IsDisposed);
            }
        }

        [Fact]
        public void ModalWindowsShowsASmartPartInAWindowOwnedByTheShell()
        {
            using (TestShell app = TestShell.Started())
            {
                IWorkspace modalWindows = app.RootWorkItem.Workspaces["ModalWindows"];
                // Show on this workspace blocks until its window closes, so every check on the
                // open window runs inside inspect.
                Form owner = TestShell.WhileModal(() => modalWindows.Show(new TestView(), new SmartPartInfo("Details", "")), modal =>
                {
                    Assert.Equal("Details", modal.Text);
                    Assert.IsType<TestView>(modalWindows.SmartParts.Single());
                    return modal.Owner;
                });
                Assert.Same(app.Shell, owner);
                // Once the window has closed, the workspace no longer lists the view.
                Assert.Empty(modalWindows.SmartParts);
            }
        }

        [Fact]
        public void LookupsFromTheChildWorkItemGoThroughItsParents()
        {
            using (TestShell app = TestShell.Started())
            {
                WorkItem child = app.Child;
                // The child has no ModalWindows workspace of its own, so the lookup returns the
                // root's instance.
                Assert.Same(app.RootWorkItem.Workspaces["ModalWindows"], child.Workspaces["ModalWindows"]);
                child.UIExtensionSites["MainStatus"].Add(new ToolStripStatusLabel("added"));
                Assert.Equal("added", app.View.MainStatusStrip.Items[1].Text);
                // A missing site throws: the indexer walks up to the root and then reads the
                // root's dictionary, which raises KeyNotFoundException. A missing workspace gives
                // null instead.
                Assert.Throws<KeyNotFoundException>(() => child.UIExtensionSites["Missing"]);
                Assert.Null(child.Workspaces["Missing"]);
                // A command missing everywhere is made where it was asked for.
                Assert.Same(child.Commands["Other"], child.Commands["Other"]);
                // The command made on lookup belongs to the child only, so the root's collection
                // stays empty.
                Assert.Empty(app.RootWorkItem.Commands);
            }
        }

        [Fact]
        public void AWorkItemScopedTopicReachesOnlyThatWorkItemsSubscribers()
        {
            using (TestShell app = TestShell.Started())
            {
                // The child returns the root's topic object, because EventTopics defers to the
                // parent whenever there is one.
                EventTopic statusUpdate = app.Child.EventTopics["StatusUpdate"];
                Assert.Same(app.RootWorkItem.EventTopics["StatusUpdate"], statusUpdate);
                statusUpdate.Fire(this, new EventArgs<string>("child"), app.Child, PublicationScope.WorkItem);
                // WorkItem scope reaches only subscribers of the work item named in the call; the
                // label's subscriber is in the root, so the child's fire leaves it at Ready.
                Assert.Equal("Ready", app.View.MainStatusStrip.Items[0].Text);
                statusUpdate.Fire(this, new EventArgs<string>("root"), app.RootWorkItem, PublicationScope.WorkItem);
                Assert.Equal("root", app.View.MainStatusStrip.Items[0].Text);
            }
        }
    }
}
