using System;
using System.Windows.Forms;
using CABCommand.Infrastructure.Interface;
using CABCommand.CommandModule.Views;
using Microsoft.Practices.CompositeUI.Configuration;

namespace CABCommand.CommandModule
{
    public class ModuleController : WorkItemController
    {
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        private void AddServices()
        {

        }

        private void ExtendMenu()
        {

        }

        private void ExtendToolStrip()
        {
             // The button is added to the "MainMenu" site, not a tool strip, and only appears if
             // the shell registered a site under that name.
             ToolStripButton btn = new ToolStripButton("Test");
              base.WorkItem.UIExtensionSites["MainMenu"].Add(btn);
             // Clicking the button fires "TestCommand"; TestCommandH carries no CommandHandler
             // attribute here, so the command has no handler bound in this code.
             WorkItem.Commands["TestCommand"].AddInvoker(btn,"Click");
        }

        private void AddViews()
        {
              ShowViewInWorkspace<TestView>("LeftWorkspace");
        }

        public void TestCommandH(object sender, EventArgs  e)
        {
            MessageBox.Show("test");

        }
    }
}
