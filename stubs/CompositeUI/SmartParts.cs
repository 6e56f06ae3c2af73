// A small stand-in for the Composite UI Application Block's smart parts and event data, which no
// package registry serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// A place that shows smart parts (views).
    /// </summary>
    public interface IWorkspace
    {
        ReadOnlyCollection<object> SmartParts { get; }

        void Show(object smartPart);

        void Show(object smartPart, ISmartPartInfo smartPartInfo);
    }

    public interface ISmartPartInfo
    {
        string Title { get; }

        string Description { get; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        public SmartPartInfo(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; private set; }

        public string Description { get; private set; }
    }
}

namespace Microsoft.Practices.CompositeUI.Utility
{
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; private set; }
    }
}
