/*
 * Fills WinForms tree nodes with the contents of a CompositeUI WorkItem's collections, with one
 * extension method per collection. Each method tags the given root with the whole collection and
 * adds one child per entry, whose Tag holds the entry's value, so a selected node leads back to
 * its object. The methods are independent and none clears existing children, so calling one twice
 * on the same root adds duplicate entries.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace BrabeZa
{
    public static partial class WorkItemBuilder
    {
        public static void BuildWorkItems(this TreeNode root, WorkItem wi)
        {
            // Tagging the root with the collection lets a handler on the root node reach the
            // entire collection, not just one entry.
            root.Tag = wi.WorkItems;
            // Child work items get a WorkItemTreeNode built from the work item itself.
            foreach (KeyValuePair<string, WorkItem> item in wi.WorkItems)
            {
                WorkItemTreeNode current = new WorkItemTreeNode(item.Value);
                root.Nodes.Add(current);
                current.Tag = item.Value;

            }
        }

        public static void BuildSmartParts(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.SmartParts;
            foreach (KeyValuePair<string, object> item in wi.SmartParts)
            {
                // The text joins the value's runtime type name and its key, so a smart part of
                // type MainView stored under "main" shows as "MainView - main".
                string txt = string.Format("{0} - {1}", item.Value.GetType().Name, item.Key);
                TreeNode current = root.Nodes.Add(txt);
                current.Tag = item.Value;
            }
        }

        public static void BuildCommands(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.Commands;
            foreach (KeyValuePair<string, Command> item in wi.Commands)
            {
                TreeNode current = root.Nodes.Add(item.Key);
                current.Tag = item.Value;
            }
        }

        public static void BuildWorkSpaces(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.Workspaces;

            foreach (KeyValuePair<string, IWorkspace> item in wi.Workspaces)
            {
                // Workspaces use the same "type - key" text as smart parts.
                string txt = string.Format("{0} - {1}", item.Value.GetType().Name, item.Key);
                TreeNode current = root.Nodes.Add(txt);
                current.Tag = item.Value;
            }
        }

        public static void BuildEventTopics(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.EventTopics;
            foreach (KeyValuePair<string, EventTopic> item in wi.EventTopics)
            {
                TreeNode current = root.Nodes.Add(item.Key);
                current.Tag = item.Value;
            }
        }

        public static void BuildServices(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.Services;
            foreach (KeyValuePair<Type, object> item in wi.Services)
            {
                // Services are keyed by Type, so the text is the short type name without
                // namespace, and two service types with the same name show identical text.
                TreeNode current = root.Nodes.Add(item.Key.Name);
                current.Tag = item.Value;
            }
        }

        public static void BuildItems(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.Items;
            foreach (KeyValuePair<string, object> item in wi.Items)
            {
                TreeNode current = root.Nodes.Add(item.Key);
                current.Tag = item.Value;
            }
        }

        public static void BuildStates(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.State;
            // State keys are enumerated as objects and read back through ToString, and the node
            // text is the stored value's type name, so the key itself is not displayed.
            foreach (object item in wi.State.Keys)
            {
                TreeNode current = root.Nodes.Add(wi.State[item.ToString()].GetType().Name);
                current.Tag = wi.State[item.ToString()];
            }
        }

        public static void BuildUIExtensionSites(this TreeNode root, WorkItem wi)
        {
            root.Tag = wi.UIExtensionSites;
            // Enumeration yields site names as strings, so each child's text and Tag are both that
            // name.
            foreach (string item in wi.UIExtensionSites)
            {
                TreeNode current = root.Nodes.Add(item);
                current.Tag = item;
            }
        }
    }
}
