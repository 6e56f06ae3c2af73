// A small stand-in for the Composite UI Application Block's Windows Forms shell, workspaces and
// visualizer host, which no package registry serves. It is written from what this project calls,
// and holds only that.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Shows its smart parts docked on top of each other, the newest on top.
    /// </summary>
    public class DeckWorkspace : Control, IWorkspace
    {
        private readonly List<object> smartParts = new List<object>();

        public ReadOnlyCollection<object> SmartParts
        {
            get { return smartParts.AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Control control = (Control)smartPart;
            if (!smartParts.Contains(smartPart))
            {
                smartParts.Add(smartPart);
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
            control.BringToFront();
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Show(smartPart);
        }
    }

    /// <summary>
    /// Shows each smart part on a tab of its own, titled from its smart part info.
    /// </summary>
    public class TabWorkspace : TabControl, IWorkspace
    {
        private readonly List<object> smartParts = new List<object>();

        public ReadOnlyCollection<object> SmartParts
        {
            get { return smartParts.AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Show(smartPart, new SmartPartInfo(((Control)smartPart).Name, string.Empty));
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Control control = (Control)smartPart;
            TabPage page = new TabPage(smartPartInfo.Title);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            TabPages.Add(page);
            smartParts.Add(smartPart);
        }
    }

    /// <summary>
    /// Runs a shell: the root work item and its builder, the shell form built in it, the modules of
    /// ProfileCatalog.xml beside the program, in order, then the visualizations that App.config names
    /// (the appSetting "Visualizations", type names split by ';'), then the shell's message loop.
    /// </summary>
    public class FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        public TWorkItem RootWorkItem { get; private set; }

        public TShell Shell { get; private set; }

        public void Run()
        {
            RootWorkItem = new TWorkItem();
            RootWorkItem.Builder = new Builder();
            Shell = RootWorkItem.Items.AddNew<TShell>();

            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (XElement module in XDocument.Load(Path.Combine(folder, "ProfileCatalog.xml")).Descendants("ModuleInfo"))
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)module.Attribute("AssemblyFile")));
                Type moduleType = Array.Find(assembly.GetTypes(), t => typeof(ModuleInit).IsAssignableFrom(t));
                ((ModuleInit)RootWorkItem.Builder.BuildUp(RootWorkItem, moduleType)).Load();
            }

            string visualizations = ConfigurationManager.AppSettings["Visualizations"];
            if (!string.IsNullOrEmpty(visualizations))
                new VisualizerHost(RootWorkItem, Shell, visualizations.Split(';'));

            Start();
        }

        protected virtual void Start()
        {
            Application.Run(Shell);
        }
    }

    /// <summary>
    /// Opens a window beside the shell whose TabWorkspace "MainWorkspace" holds the visualizations,
    /// each built in a work item of its own that serves this IVisualizer.
    /// </summary>
    public class VisualizerHost : IVisualizer
    {
        public VisualizerHost(WorkItem cabRootWorkItem, Form shell, string[] visualizationTypes)
        {
            CabRootWorkItem = cabRootWorkItem;
            WorkItem workItem = new WorkItem();
            workItem.Builder = new Builder();
            workItem.Services.Add<IVisualizer>(this);

            Form form = new Form();
            TabWorkspace mainWorkspace = new TabWorkspace();
            mainWorkspace.Dock = DockStyle.Fill;
            form.Controls.Add(mainWorkspace);
            form.Text = "CAB Visualizer";
            form.Size = shell.Size;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new System.Drawing.Point(shell.Right, shell.Top);
            workItem.Workspaces.Add(mainWorkspace, "MainWorkspace");

            foreach (string typeName in visualizationTypes)
                workItem.Items.AddNew(Type.GetType(typeName.Trim(), true));
            form.Show();
        }

        public WorkItem CabRootWorkItem { get; private set; }
    }
}
