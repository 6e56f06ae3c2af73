// A small stand-in for the Composite UI Application Block's work item collections, which no package
// registry serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>
    /// One of a work item's collections. Enumerating gives its own entries; the indexer looks an ID
    /// up here, then in the same collection of each parent, and where a maker is given it makes a
    /// missing one here.
    /// </summary>
    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
    {
        private readonly Dictionary<string, TItem> items = new Dictionary<string, TItem>();
        private readonly WorkItem workItem;
        private readonly Func<WorkItem, ManagedObjectCollection<TItem>> sameCollection;
        private readonly Func<TItem> makeMissing;

        internal ManagedObjectCollection(WorkItem workItem, Func<WorkItem, ManagedObjectCollection<TItem>> sameCollection, Func<TItem> makeMissing)
        {
            this.workItem = workItem;
            this.sameCollection = sameCollection;
            this.makeMissing = makeMissing;
        }

        public TItem this[string id]
        {
            get
            {
                TItem item;
                for (WorkItem owner = workItem; owner != null; owner = owner.Parent)
                {
                    if (sameCollection(owner).items.TryGetValue(id, out item))
                        return item;
                }
                if (makeMissing == null)
                    return default(TItem);
                item = makeMissing();
                Add(item, id);
                return item;
            }
        }

        /// <summary>
        /// Adds item under id; a work item added so becomes a child of this collection's work item.
        /// </summary>
        public void Add(TItem item, string id)
        {
            items.Add(id, item);
            WorkItem child = (object)item as WorkItem;
            if (child != null)
                child.Attach(workItem, id);
        }

        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild));
        }

        /// <summary>
        /// Builds typeToBuild through the work item's builder and adds it under a new ID.
        /// </summary>
        public TItem AddNew(Type typeToBuild)
        {
            TItem item = (TItem)workItem.Builder.BuildUp(workItem, typeToBuild);
            Add(item, Guid.NewGuid().ToString());
            return item;
        }

        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A work item's services by type; Get looks here, then in the parents.
    /// </summary>
    public class ServiceCollection : IEnumerable<KeyValuePair<Type, object>>
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly WorkItem workItem;

        internal ServiceCollection(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        public void Add<TService>(TService service)
        {
            services.Add(typeof(TService), service);
        }

        public object Get(Type serviceType)
        {
            object service;
            for (WorkItem owner = workItem; owner != null; owner = owner.Parent)
            {
                if (owner.Services.services.TryGetValue(serviceType, out service))
                    return service;
            }
            return null;
        }

        public IEnumerator<KeyValuePair<Type, object>> GetEnumerator()
        {
            return services.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
