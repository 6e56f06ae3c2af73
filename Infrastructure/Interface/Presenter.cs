/*
 * Base class for presenters. The WorkItem is injected through [ServiceDependency]. Each assignment
 * to View stores the new view and then calls OnViewSet, which subclasses override to react once
 * the view is known.
 */
using Microsoft.Practices.CompositeUI;

namespace CABCommand.Infrastructure.Interface
{
    public abstract class Presenter<TView>
    {
        private TView view;

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public TView View
        {
            get { return view; }
            set
            {
                view = value;
                OnViewSet();
            }
        }

        protected virtual void OnViewSet()
        {
        }
    }
}
