// A small stand-in for ObjectBuilder's strategies under the Composite UI Application Block, which no
// package registry serves: they construct, inject and bind what this project builds.
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Creates the object with its [InjectionConstructor] constructor, else its public one, and keeps
    /// the choice as the type's ConstructorPolicy.
    /// </summary>
    public class CreationStrategy : IBuilderStrategy
    {
        public object BuildUp(Builder builder, WorkItem workItem, Type typeToBuild, object existing)
        {
            ConstructorPolicy policy = builder.Policies.Get<ConstructorPolicy>(typeToBuild);
            if (policy == null)
            {
                ConstructorInfo[] constructors = typeToBuild.GetConstructors();
                policy = new ConstructorPolicy(Array.Find(constructors, c => c.IsDefined(typeof(InjectionConstructorAttribute), false)) ?? constructors[0]);
                builder.Policies.Set(policy, typeToBuild);
            }
            ParameterInfo[] parameters = policy.Constructor.GetParameters();
            return policy.Constructor.Invoke(Array.ConvertAll(parameters, p => Builder.Resolve(workItem, p.ParameterType)));
        }
    }

    /// <summary>
    /// Sets the [ServiceDependency] properties to their dependency and the [CreateNew] properties to a
    /// new object built by the same builder.
    /// </summary>
    public class PropertyStrategy : IBuilderStrategy
    {
        public object BuildUp(Builder builder, WorkItem workItem, Type typeToBuild, object existing)
        {
            foreach (PropertyInfo property in existing.GetType().GetProperties())
            {
                if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                    property.SetValue(existing, Builder.Resolve(workItem, property.PropertyType), null);
                else if (property.IsDefined(typeof(CreateNewAttribute), true))
                    property.SetValue(existing, builder.BuildUp(workItem, property.PropertyType), null);
            }
            return existing;
        }
    }

    /// <summary>
    /// Binds command handlers, event subscriptions and publications to the work item's commands and
    /// topics, and registers the workspaces among a control's children under their Name.
    /// </summary>
    public class BindingStrategy : IBuilderStrategy
    {
        public object BuildUp(Builder builder, WorkItem workItem, Type typeToBuild, object existing)
        {
            foreach (MethodInfo method in existing.GetType().GetMethods())
            {
                foreach (CommandHandlerAttribute handler in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                    workItem.Commands[handler.CommandName].ExecuteAction += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), existing, method);
                foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                    workItem.EventTopics[subscription.Topic].AddSubscription(existing, method.Name, workItem, subscription.Thread);
            }
            foreach (EventInfo info in existing.GetType().GetEvents())
            {
                foreach (EventPublicationAttribute publication in info.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                    workItem.EventTopics[publication.Topic].AddPublication(existing, info.Name, workItem, publication.Scope);
            }
            Control control = existing as Control;
            if (control != null)
                AddWorkspaces(workItem, control);
            return existing;
        }

        private static void AddWorkspaces(WorkItem workItem, Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is IWorkspace)
                    workItem.Workspaces.Add((IWorkspace)child, child.Name);
                else
                    AddWorkspaces(workItem, child);
            }
        }
    }
}
