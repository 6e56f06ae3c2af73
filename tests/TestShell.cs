/*
 * Runs the real shell application for tests without blocking, and gives direct access to the
 * layout view and the command module's child work item. Start is overridden to Show the shell
 * instead of running a message loop, and Dispose closes every open form, the visualizer window
 * included, so that the next test begins with none open.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrabeZa;
using CABCommand.CommandModule;
using CABCommand.Infrastructure.Interface;
using CABCommand.Infrastructure.Layout;
using CABCommand.Shell;
using Microsoft.Practices.CompositeUI;

namespace CABCommand.Tests
{
    /// <summary>
    /// The shell as the program starts it, shown without a message loop; Dispose closes its windows.
    /// </summary>
    public class TestShell : ShellApplication, IDisposable
    {
        public static TestShell Started()
        {
            WorkItemBuilder.Clear();
            TestShell app = new TestShell();
            app.Run();
            return app;
        }

        public ShellLayoutView View
        {
            // DeckWorkspace keeps its smart parts in the order they were first shown, so index 0
            // is the first view placed there.
            get { return (ShellLayoutView)RootWorkItem.Workspaces["LayoutWorkspace"].SmartParts[0]; }
        }

        public ControlledWorkItem<ModuleController> Child
        {
            // Single throws unless the root holds exactly one child work item.
            get { return (ControlledWorkItem<ModuleController>)RootWorkItem.WorkItems.Single().Value; }
        }

        protected override void Start()
        {
            Shell.Show();
        }

        /// <summary>
        /// Runs action and closes the first modal window that it opens, once inspect has read it.
        /// </summary>
        public static T WhileModal<T>(Action action, Func<Form, T> inspect)
        {
            T seen = default(T);
            // A Windows Forms timer ticks on this thread while the modal window's own message loop
            // runs, which lets inspect run while action is still blocked.
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    // Ticks that come before the modal window opens find none and wait for the
                    // next tick.
                    Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (modal == null)
                        return;
                    timer.Stop();
                    seen = inspect(modal);
                    modal.Close();
                };
                timer.Start();
                action();
            }
            return seen;
        }

        public void Dispose()
        {
            // ToList copies the forms first, because disposing a form removes it from OpenForms
            // while the loop is still running.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }
    }
}
