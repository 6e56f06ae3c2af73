#region

using System;
using System.Windows.Forms;
using CABCommand.CommandModule.Views;
using CABCommand.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.Commands;

#endregion

namespace CABCommand.CommandModule
{
    /// <summary>
    /// The ModuleController manages the lifetime of our work items, it gets added during the Load call
    /// </summary>
    public class ModuleController : WorkItemController
    {
        public override void Run()
        {
            // Add services
            AddServices();

            // Extend Menu
            ExtendMenu();

            // Extend tool strip
            ExtendToolStrip();

            // Add our views
            AddViews();
        }

        void AddServices()
        {
        }

        void ExtendMenu()
        {
        }

        void ExtendToolStrip()
        {
            ToolStripButton test = new ToolStripButton("Test"); 
            // The button goes into whatever strip is registered as the MainMenu extension site.
            WorkItem.UIExtensionSites["MainMenu"].Add(test);

            // Clicking the button fires the shared TestCommand; the invoker links the button's
            // Click event to that command.
            WorkItem.Commands["TestCommand"].AddInvoker(test, "Click");
        }
        
        /// <summary>
        /// Show our views
        /// </summary>
        void AddViews()
        {
            // The view shows in the workspace registered as LeftWorkspace.
            ShowViewInWorkspace<TestView>("LeftWorkspace");
        }

        [CommandHandler("TestCommand")]
        public void TestCommandH(object sender, EventArgs e)
        {
            MessageBox.Show("test");
        }
    }
}
