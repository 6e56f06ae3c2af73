using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;

namespace CABCommand.Shell
{
    /// <summary>
    /// The start: a root work item with the ShellForm, the modules of ProfileCatalog.xml and the
    /// visualizations of App.config.
    /// </summary>
    public class ShellApplication : FormShellApplication<WorkItem, ShellForm>
    {
        [STAThread]
        public static void Main()
        {
            new ShellApplication().Run();
        }
    }
}
