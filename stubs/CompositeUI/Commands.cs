// A small stand-in for the Composite UI Application Block's commands, which no package registry
// serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// A named action: Execute runs its handlers, and each invoker's event executes it.
    /// </summary>
    public class Command
    {
        private readonly List<CommandAdapter> adapters = new List<CommandAdapter>();

        public event EventHandler ExecuteAction;

        public TraceSource TraceSource { get; set; }

        public void AddInvoker(object invoker, string eventName)
        {
            adapters.Add(new EventCommandAdapter(this, invoker, eventName));
        }

        public void Execute()
        {
            EventHandler handler = ExecuteAction;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Joins an invoker to the command that it executes.
    /// </summary>
    public abstract class CommandAdapter
    {
    }

    /// <summary>
    /// Executes the command whenever the invoker raises the named event.
    /// </summary>
    public class EventCommandAdapter : CommandAdapter
    {
        private readonly Command command;

        public EventCommandAdapter(Command command, object invoker, string eventName)
        {
            this.command = command;
            EventInfo info = invoker.GetType().GetEvent(eventName);
            info.AddEventHandler(invoker, Delegate.CreateDelegate(info.EventHandlerType, this, typeof(EventCommandAdapter).GetMethod("OnInvoked")));
        }

        public void OnInvoked(object sender, EventArgs e)
        {
            command.Execute();
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}
