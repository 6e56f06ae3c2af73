using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.SmartParts;

using CABCommand.Infrastructure.Interface;
namespace CABCommand.CommandModule
{
    public partial class Module : ModuleInit
    {

        public Module(WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // The controller lives in a child work item, so its commands, views and services stay
            // scoped under the root.
            ControlledWorkItem<ModuleController> childWorkItem =
                _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Run is called explicitly right after creation.
            childWorkItem.Controller.Run();
        }
    }
}
