using Microsoft.Practices.CompositeUI;

namespace CABCommand.Infrastructure.Interface
{
    /// <summary>
    /// The controller of a module's work item; Run sets the module's parts up.
    /// </summary>
    public abstract class WorkItemController
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public virtual void Run()
        {
        }

        /// <summary>
        /// Builds a new view into the work item's smart parts and shows it in the named workspace.
        /// </summary>
        protected TView ShowViewInWorkspace<TView>(string workspaceName)
        {
            TView view = WorkItem.SmartParts.AddNew<TView>();
            WorkItem.Workspaces[workspaceName].Show(view);
            return view;
        }
    }
}
