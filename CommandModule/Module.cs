#region

using CABCommand.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

#endregion

namespace CABCommand.CommandModule
{
    /// <summary>
    /// This is where the module gets initialised
    /// </summary>
    public partial class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        /// <summary>
        /// The root work item is injected by ObjectBuilder through the service dependency
        /// attribute, so the module keeps a reference for Load.
        /// </summary>
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            // Create controlled work item for the module
            ControlledWorkItem<ModuleController> moduleWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Run is called only after AddNew, so the controller sees a work item already attached
            // under the root.
            moduleWorkItem.Controller.Run();
        }
    }
}
