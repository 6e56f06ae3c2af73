// A small stand-in for the Composite UI Application Block's event broker, which no package registry
// serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum PublicationScope
    {
        /// <summary>
        /// CAB's PublicationScope also has a Descendants value, which this stub lacks.
        /// </summary>
        Global,
        WorkItem
    }

    public enum ThreadOption
    {
        /// <summary>
        /// CAB's ThreadOption also has a Background value, which this stub lacks.
        /// </summary>
        Publisher,
        UserInterface
    }

    /// <summary>
    /// A named event: its publications fire it, and firing calls its subscribers' handlers, those of
    /// every work item for a global scope, else those of the firing work item.
    /// </summary>
    public class EventTopic
    {
        private readonly List<Publication> publications = new List<Publication>();
        private readonly List<WorkItemSubscriptions> workItemSubscriptions = new List<WorkItemSubscriptions>();

        /// <summary>
        /// This stub never writes to this TraceSource, whereas CAB's event topic traces its firing
        /// through it.
        /// </summary>
        public TraceSource TraceSource { get; set; }

        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            foreach (WorkItemSubscriptions subscriptions in workItemSubscriptions.ToArray())
            {
                if (scope == PublicationScope.Global || subscriptions.WorkItem == workItem)
                    subscriptions.Fire(sender, e);
            }
        }

        internal void AddPublication(object publisher, string eventName, WorkItem workItem, PublicationScope scope)
        {
            publications.Add(new Publication(this, publisher, eventName, workItem, scope));
        }

        internal void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            WorkItemSubscriptions subscriptions = workItemSubscriptions.Find(s => s.WorkItem == workItem);
            if (subscriptions == null)
                workItemSubscriptions.Add(subscriptions = new WorkItemSubscriptions(workItem));
            subscriptions.Add(new Subscription(subscriber, handlerMethodName, threadOption));
        }
    }

    /// <summary>
    /// A publisher's event joined to a topic: raising the event fires the topic.
    /// </summary>
    public class Publication
    {
        private readonly EventTopic topic;

        internal Publication(EventTopic topic, object publisher, string eventName, WorkItem workItem, PublicationScope scope)
        {
            this.topic = topic;
            Publisher = publisher;
            EventName = eventName;
            WorkItem = workItem;
            Scope = scope;
            System.Reflection.EventInfo info = publisher.GetType().GetEvent(eventName);
            info.AddEventHandler(publisher, Delegate.CreateDelegate(info.EventHandlerType, this, typeof(Publication).GetMethod("OnPublished")));
        }

        public object Publisher { get; private set; }

        public string EventName { get; private set; }

        public PublicationScope Scope { get; private set; }

        public WorkItem WorkItem { get; private set; }

        public void OnPublished(object sender, EventArgs e)
        {
            topic.Fire(sender, e, WorkItem, Scope);
        }
    }

    /// <summary>
    /// The subscriptions of one work item to a topic.
    /// </summary>
    public class WorkItemSubscriptions
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        internal WorkItemSubscriptions(WorkItem workItem)
        {
            WorkItem = workItem;
        }

        public WorkItem WorkItem { get; private set; }

        internal void Add(Subscription subscription)
        {
            subscriptions.Add(subscription);
        }

        internal void Fire(object sender, EventArgs e)
        {
            foreach (Subscription subscription in subscriptions.ToArray())
                subscription.Invoke(sender, e);
        }
    }

    /// <summary>
    /// A subscriber's handler; with ThreadOption.UserInterface it runs on the thread that subscribed.
    /// </summary>
    public class Subscription
    {
        private readonly SynchronizationContext context;

        internal Subscription(object subscriber, string handlerMethodName, ThreadOption threadOption)
        {
            Subscriber = subscriber;
            HandlerMethodName = handlerMethodName;
            ThreadOption = threadOption;
            if (threadOption == ThreadOption.UserInterface)
                context = SynchronizationContext.Current;
        }

        public object Subscriber { get; private set; }

        public string HandlerMethodName { get; private set; }

        public ThreadOption ThreadOption { get; private set; }

        internal void Invoke(object sender, EventArgs e)
        {
            // In this stub, a handler that throws stops the firing at that handler, and reflection
            // wraps the error in a TargetInvocationException. CAB instead runs the remaining
            // subscribers and then throws an EventTopicException that holds the collected errors.
            SendOrPostCallback call = state => Subscriber.GetType().GetMethod(HandlerMethodName).Invoke(Subscriber, new object[] { sender, e });
            if (context != null)
                context.Send(call, null);
            else
                call(null);
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic, ThreadOption thread)
        {
            Topic = topic;
            Thread = thread;
        }

        public string Topic { get; private set; }

        public ThreadOption Thread { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public class EventPublicationAttribute : Attribute
    {
        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            Topic = topic;
            Scope = scope;
        }

        public string Topic { get; private set; }

        public PublicationScope Scope { get; private set; }
    }
}
