// A small stand-in for the Composite UI Application Block's work item and its parts, which no
// package registry serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A container of the objects of one use case. A child gets its parent and its parent's Builder
    /// when it is added to the parent's WorkItems; the event topics are the root's for the whole tree.
    /// </summary>
    public class WorkItem
    {
        private readonly ManagedObjectCollection<EventTopic> eventTopics;

        public WorkItem()
        {
            ID = Guid.NewGuid().ToString();
            WorkItems = new ManagedObjectCollection<WorkItem>(this, w => w.WorkItems, null);
            Items = new ManagedObjectCollection<object>(this, w => w.Items, null);
            SmartParts = new ManagedObjectCollection<object>(this, w => w.SmartParts, null);
            Commands = new ManagedObjectCollection<Command>(this, w => w.Commands, () => new Command());
            eventTopics = new ManagedObjectCollection<EventTopic>(this, w => w.EventTopics, () => new EventTopic());
            Workspaces = new ManagedObjectCollection<IWorkspace>(this, w => w.Workspaces, null);
            UIExtensionSites = new UIExtensionSiteCollection(this);
            Services = new ServiceCollection(this);
            State = new State();
        }

        public string ID { get; private set; }

        public WorkItem Parent { get; private set; }

        public Builder Builder { get; set; }

        public TraceSource TraceSource { get; set; }

        public ManagedObjectCollection<WorkItem> WorkItems { get; private set; }

        public ManagedObjectCollection<object> Items { get; private set; }

        public ManagedObjectCollection<object> SmartParts { get; private set; }

        public ManagedObjectCollection<Command> Commands { get; private set; }

        public ManagedObjectCollection<EventTopic> EventTopics
        {
            get { return Parent == null ? eventTopics : Parent.EventTopics; }
        }

        public ManagedObjectCollection<IWorkspace> Workspaces { get; private set; }

        public UIExtensionSiteCollection UIExtensionSites { get; private set; }

        public ServiceCollection Services { get; private set; }

        public State State { get; private set; }

        internal void Attach(WorkItem parent, string id)
        {
            Parent = parent;
            Builder = parent.Builder;
            ID = id;
            OnAttached();
        }

        /// <summary>
        /// Runs once the work item has its parent and builder.
        /// </summary>
        protected virtual void OnAttached()
        {
        }
    }

    public class ModuleInit
    {
        public virtual void Load()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class ServiceDependencyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CreateNewAttribute : Attribute
    {
    }

    public interface IVisualizer
    {
        WorkItem CabRootWorkItem { get; }
    }

    public class State
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public ICollection<string> Keys
        {
            get { return values.Keys; }
        }

        public TraceSource TraceSource { get; set; }
    }

    /// <summary>
    /// The named sites where modules add UI elements; a name is looked up here, then in the parents.
    /// Enumerating gives this work item's own site names.
    /// </summary>
    public class UIExtensionSiteCollection : IEnumerable<string>
    {
        private readonly Dictionary<string, UIExtensionSite> sites = new Dictionary<string, UIExtensionSite>();
        private readonly WorkItem workItem;

        internal UIExtensionSiteCollection(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        public UIExtensionSite this[string siteName]
        {
            get
            {
                WorkItem owner = workItem;
                while (owner.Parent != null && !owner.UIExtensionSites.sites.ContainsKey(siteName))
                    owner = owner.Parent;
                return owner.UIExtensionSites.sites[siteName];
            }
        }

        public void RegisterSite(string siteName, object uiElement)
        {
            sites.Add(siteName, new UIExtensionSite((ToolStrip)uiElement));
        }

        public IEnumerator<string> GetEnumerator()
        {
            return sites.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UIExtensionSite
    {
        private readonly ToolStrip strip;

        internal UIExtensionSite(ToolStrip strip)
        {
            this.strip = strip;
        }

        public void Add(object uiElement)
        {
            strip.Items.Add((ToolStripItem)uiElement);
        }
    }
}
