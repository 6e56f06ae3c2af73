using Microsoft.Practices.CompositeUI;

namespace CABCommand.Infrastructure.Interface
{
    /// <summary>
    /// A work item with a controller, built in it once the work item is in the tree.
    /// </summary>
    public class ControlledWorkItem<TController> : WorkItem
    {
        public TController Controller { get; private set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            Controller = Items.AddNew<TController>();
        }
    }
}
