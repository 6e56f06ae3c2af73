/*
 * Fills a Windows Forms tree branch for a CAB WorkItem, with one category node per kind of
 * content: UI extension sites, event topics, items, smart parts, child WorkItems, commands,
 * workspaces, services and state. BuildTree is the entry point; it empties each category node and
 * calls the matching Build method. Each Build method adds child nodes tagged with the underlying
 * objects, and attaches the category under the WorkItem node only when it has children. When
 * IsSingleParent is true, static dictionaries shared across builds record keys already seen; for a
 * repeated key, a SearchUp helper climbs the tree and skips the entry if an ancestor WorkItem node
 * already lists it. Event topics and commands are read through reflection on non-public fields,
 * and Clear resets the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using CABWorkItemVisualizations.Trace;
using System.Reflection;
using BrabeZa;
using System.Collections;

namespace BrabeZa
{
    public static partial class WorkItemBuilder
    {
        /// <summary>
        /// When true, each cache below records the first WorkItem's entry for a key, and later
        /// WorkItems reuse or skip repeats; when false, the caches are neither read nor written and
        /// every WorkItem lists all of its entries.
        /// </summary>
        public static bool IsSingleParent = true;

        /// <summary>
        /// Maps an event topic name to the tree node first created for it, so later WorkItems
        /// refill that one node instead of adding another.
        /// </summary>
        private static Dictionary<string, TreeNode> Events = new Dictionary<string, TreeNode>();
        private static Dictionary<string, object> Items = new Dictionary<string, object>();
        private static Dictionary<string, object> SmartParts = new Dictionary<string, object>();
        private static Dictionary<string, WorkItem> WorkItems = new Dictionary<string, WorkItem>();
        /// <summary>
        /// Keyed by command name; the build code only tests for membership.
        /// </summary>
        private static Dictionary<string, Command> Commands = new Dictionary<string, Command>();
        private static Dictionary<string, IWorkspace> Workspaces = new Dictionary<string, IWorkspace>();
        /// <summary>
        /// Keyed by service type, while the ancestor search compares service instances.
        /// </summary>
        private static Dictionary<Type, object> Services = new Dictionary<Type, object>();
        private static Dictionary<string, object> States = new Dictionary<string, object>();
        /// <summary>
        /// Maps a UI extension site name to the WorkItem that first listed it.
        /// </summary>
        private static Dictionary<string, object> UIEx = new Dictionary<string, object>();

        public static void BuildEventTopics(this TreeNode root, WorkItem wi, TreeNode wiNode)
        {
            root.Tag = wi.EventTopics;
            foreach (var e in wi.EventTopics)
            {
                // A topic name that is already cached is not added under this WorkItem; the cached
                // node's children are rebuilt from this WorkItem's topic object, while its Tag
                // keeps the first topic.
                if (IsSingleParent && Events.ContainsKey(e.Key))
                {
                    //populate only
                    Events[e.Key].Nodes.Clear();
                    BuildPublications(Events[e.Key], e.Value);
                    BuildSubscriptions(Events[e.Key], e.Value);
                }
                else
                {
                    e.Value.TraceSource = CABTraceSources.tsEvent;
                    TreeNode evT = root.Nodes.Add(e.Key);
                    evT.ImageIndex = (int)ImageList.Event;
                    evT.SelectedImageIndex = (int)ImageList.Event;
                    evT.Tag = e.Value;

                    BuildPublications(evT, e.Value);
                    BuildSubscriptions(evT, e.Value);

                    // The new node is remembered so that any later WorkItem with the same topic
                    // name takes the reuse branch above.
                    if(IsSingleParent && !Events.ContainsKey(e.Key))
                        Events.Add(e.Key, evT);
                }
            }
            // If every topic of this WorkItem was reused, root gets no children and the Events
            // category stays detached from the WorkItem node.
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        public static void BuildPublications(this TreeNode root, EventTopic ev)
        {
            TreeNode tn = root.Nodes.Add("Publications");
            tn.ImageIndex = (int)ImageList.CloseFolder;
            tn.SelectedImageIndex = (int)ImageList.CloseFolder;
            // Publications are held in a non-public field, so it is read by reflection; each
            // element's Publisher, EventName, Scope and WorkItem properties are then read by name.
            FieldInfo fldpubs = typeof(EventTopic).GetField("publications", BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance);
            IList colPubs = fldpubs.GetValue(ev) as IList;
            foreach (var publication in colPubs)
            {
                object publisher = publication.GetType().GetProperty("Publisher").GetValue(publication, null);
                string eventName = publication.GetType().GetProperty("EventName").GetValue(publication, null).ToString();
                PublicationScope scope = (PublicationScope)publication.GetType().GetProperty("Scope").GetValue(publication, null);
                WorkItem workItemOwner = publication.GetType().GetProperty("WorkItem").GetValue(publication, null) as WorkItem;

                string cType = publisher.GetType().Name;
                // The node text is the publisher's type name, and the Tag bundles the publisher,
                // event name, owning WorkItem ID and scope in one anonymous object.
                tn.Nodes.Add(cType).Tag = new { Publisher = publisher, Event = eventName, WorkItem = workItemOwner.ID, Scope = scope };
            }
        }
        public static void BuildSubscriptions(this TreeNode root, EventTopic ev)
        {
            IList colSubs = null;
            TreeNode tn = root.Nodes.Add("Subscriptions");
            tn.ImageIndex = (int)ImageList.CloseFolder;
            tn.SelectedImageIndex = (int)ImageList.CloseFolder;
            // The Subscriptions folder is added before the field lookup, so it stays as an empty
            // folder when the field is not found.
            FieldInfo fldsubs = typeof(EventTopic).GetField("workItemSubscriptions", BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance);
            if (fldsubs == null) return;
            colSubs = fldsubs.GetValue(ev) as IList;
            foreach (var subscription in colSubs)
            {
                // Subscriptions are nested two deep: each element of the outer list holds its own
                // non-public "subscriptions" list, and one node is added per inner entry.
                IList subs = subscription.GetType().GetField("subscriptions", BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance).GetValue(subscription) as IList;
                foreach (var sub in subs)
                {
                    object subscriber = sub.GetType().GetProperty("Subscriber").GetValue(sub, null);
                    string callback = sub.GetType().GetProperty("HandlerMethodName").GetValue(sub, null).ToString();
                    ThreadOption thread = (ThreadOption)sub.GetType().GetProperty("ThreadOption").GetValue(sub, null);

                    string cType = subscriber.GetType().Name;
                    // The node text is the subscriber's type name; the Tag keeps the subscriber
                    // with its handler method name and thread option.
                    tn.Nodes.Add(cType).Tag = new { Subscriber = subscriber, HandlerMethod = callback, ThreadOption = thread };
                }
            }
        }
        public static void BuildWorkItems(this TreeNode root, WorkItem wi, TreeNode wiNode)
        {
            if (wi == null || wi.WorkItems == null)
                return;
            // The category node's Tag holds the whole collection, and each child node's Tag holds
            // one element.
            root.Tag = wi.WorkItems;
            root.Nodes.Clear();
            foreach (var w in wi.WorkItems)
            {
                // Each child WorkItem gets the WorkItem trace source before its node is created.
                w.Value.TraceSource = CABTraceSources.tsWorkItem;

                // Each child WorkItem gets its own WorkItemTreeNode, which nests a full category
                // set beneath this one.
                WorkItemTreeNode childWI = new WorkItemTreeNode(w.Value);
                // Nodes were just cleared, so a count of zero means this is the first child; the
                // category node is attached then, unless an earlier build attached it, and an
                // empty collection adds nothing.
                if (root.Nodes.Count == 0 && !wiNode.Nodes.Contains(root))
                    wiNode.Nodes.Add(root);
                root.Nodes.Add(childWI);
                childWI.Tag = w.Value;
                // Init runs after the child has been attached and tagged. By then its Parent is
                // this WorkItems category node, and its Parent.Parent is this WorkItem node, which
                // is the chain the SearchUp helpers climb.
                childWI.Init();
            }
        }

        public static void BuildSmartParts(this ItemsNode root, WorkItem wi, TreeNode wiNode)
        {
            if (wi == null || wi.SmartParts == null)
                return;
            root.Tag = wi.SmartParts;
            root.Nodes.Clear();
            // Smart parts are not cached, so every entry is listed under every WorkItem that holds
            // it.
            foreach (var sp in wi.SmartParts)
            {
                // For example, a smart part of type OrdersView stored under key "orders" gets the
                // text "OrdersView - orders".
                string keyName = string.Format("{0} - {1}", sp.Value.GetType().Name, sp.Key);
                ItemsNode item = new ItemsNode(keyName);
                root.Nodes.Add(item);
                item.Tag = sp.Value;
                // Each child is linked to the same owning WorkItemTreeNode as its category node.
                item.WorkItemTreeNode = root.WorkItemTreeNode;
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        public static void BuildItems(this TreeNode root, WorkItem wi, TreeNode wiNode)
        {
            if (wi == null || wi.Items == null)
                return;
            root.Tag = wi.Items;
            root.Nodes.Clear();
            foreach (var item in wi.Items)
            {
                // Items use the same "TypeName - key" text as smart parts and are also listed
                // without caching.
                string keyName = item.Value.GetType().Name + " - " + item.Key;
                TreeNode tvNode = root.Nodes.Add(keyName);
                tvNode.Tag = item.Value;
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        public static void BuildUIExtensionSites(this ItemsNode root, WorkItem wi, WorkItemTreeNode wiNode)
        {
            if (wi == null || wi.UIExtensionSites == null)
                return;

            root.Tag = wi.UIExtensionSites;
            // Each element is a site name string, which serves as both the node text and the Tag.
            foreach (var item in wi.UIExtensionSites)
            {
                // A cached name is skipped only when an ancestor WorkItem node already shows it. A
                // name first seen under a sibling or cousin WorkItem is listed again here.
                if (IsSingleParent && UIEx.ContainsKey(item))
                {
                    if (SearchUpUIExtensionSites(wiNode, item))
                        continue;
                }
                // Only the first WorkItem to list a site name is recorded; repeats keep the
                // original entry.
                if (IsSingleParent && !UIEx.ContainsKey(item))
                    UIEx.Add(item, wi);

                string keyName = item;
                TreeNode tvNode = root.Nodes.Add(keyName);
                tvNode.Tag = item;
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        private static bool SearchUpUIExtensionSites(this WorkItemTreeNode root, string siteName)
        {
            // A WorkItem node sits under its parent's WorkItems category node, so two levels up is
            // the parent WorkItem node. A top-level node, or a grandparent that is not a
            // WorkItemTreeNode, ends the search with false.
            if (root.Parent != null && root.Parent.Parent != null)
            {
                WorkItemTreeNode parentNode = root.Parent.Parent as WorkItemTreeNode;
                if (parentNode != null)
                {
                    foreach (TreeNode u in parentNode.UIExtensionSites.Nodes)
                    {
                        if (u.Text == siteName)
                            return true;
                    }
                    // Recursion checks every ancestor up to the top, not just the direct parent.
                    return SearchUpUIExtensionSites(parentNode, siteName);
                }
            }
            return false;
        }
        public static void BuildCommands(this TreeNode root, WorkItem wi, WorkItemTreeNode wiNode)
        {
            if (wi == null || wi.Commands == null)
                return;
            root.Tag = wi.Commands;
            // Commands follow the same cache-then-ancestor rule as extension sites, keyed by
            // command name.
            foreach (var item in wi.Commands)
            {
                if (IsSingleParent && Commands.ContainsKey(item.Key))
                {
                    if (SearchUpCommand(wiNode, item.Key))
                        continue;
                }
                if (IsSingleParent && !Commands.ContainsKey(item.Key))
                    Commands.Add(item.Key, item.Value);

                // The command gets the command trace source before it is shown.
                item.Value.TraceSource = CABTraceSources.tsCommand;
                TreeNode tvNode = root.Nodes.Add(item.Key);
                tvNode.Tag = item.Value;
                // Each command node gets Handlers and Invokers folders beneath it.
                BuildCommandInfo(tvNode, item.Value);
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        public static void BuildCommandInfo(this TreeNode root, Command cmd)
        {
            TreeNode cmdh = root.Nodes.Add("Handlers");
            cmdh.ImageIndex = (int)ImageList.CloseFolder;
            cmdh.SelectedImageIndex = (int)ImageList.CloseFolder;
            // The handler delegate sits in a non-public field and is read by reflection. If it is
            // null, no handlers are subscribed and the Handlers folder stays empty.
            FieldInfo fld = typeof(Command).GetField("ExecuteAction", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            EventHandler eh = fld.GetValue(cmd) as EventHandler;
            if (eh != null)
            {
                // Each subscribed delegate becomes its own node, in invocation order, tagged with
                // the delegate itself.
                Delegate[] arrDel = eh.GetInvocationList();
                for (int i = 0; i < arrDel.Length; i++)
                {
                    Delegate d = arrDel[i];
                    // Text is target type and method name, for example "ShellController - OnSave";
                    // a static method has no target, so its declaring type is shown.
                    string keyName = (d.Target != null ? d.Target.GetType() : d.Method.DeclaringType).Name + " - " + d.Method.Name;

                    cmdh.Nodes.Add(keyName).Tag = d;
                }
            }

            TreeNode cmdi = root.Nodes.Add("Invokers");
            cmdi.ImageIndex = (int)ImageList.CloseFolder;
            cmdi.SelectedImageIndex = (int)ImageList.CloseFolder;
            // Invokers are the command's adapters, read from a non-public list. One node per
            // adapter is named by the adapter's type name.
            FieldInfo fld1 = typeof(Command).GetField("adapters", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
            List<CommandAdapter> colAdapters = fld1.GetValue(cmd) as List<CommandAdapter>;
            foreach (CommandAdapter a in colAdapters)
            {
                cmdi.Nodes.Add(a.GetType().Name).Tag = a;
            }
        }
        private static bool SearchUpCommand(this WorkItemTreeNode root, string cmdKey)
        {
            if (root.Parent != null && root.Parent.Parent != null)
            {
                WorkItemTreeNode parentNode = root.Parent.Parent as WorkItemTreeNode;
                if (parentNode != null)
                {
                    foreach (TreeNode u in parentNode.Commands.Nodes)
                    {
                        // Node text equals the command key, because BuildCommands names each node
                        // by its key.
                        if (u.Text == cmdKey)
                            return true;
                    }
                    return SearchUpCommand(parentNode, cmdKey);
                }
            }
            return false;
        }
        public static void BuildWorkSpaces(this ItemsNode root, WorkItem wi, WorkItemTreeNode wiNode)
        {
            if (wi == null || wi.Workspaces == null)
                return;
            root.Tag = wi.Workspaces;
            foreach (var item in wi.Workspaces)
            {
                // The cache is keyed by workspace key, but the ancestor search compares this
                // composed text. If an ancestor shows "DeckWorkspace - main" and this WorkItem has
                // a TabWorkspace under "main", the cache hits but the search fails, so the entry
                // is listed.
                string keyName = string.Format("{0} - {1}", item.Value.GetType().Name, item.Key);
                if (IsSingleParent && Workspaces.ContainsKey(item.Key))
                {
                    if (SearchUpWorkSpaces(wiNode, keyName))
                        continue;
                }
                if (IsSingleParent && !Workspaces.ContainsKey(item.Key))
                    Workspaces.Add(item.Key, item.Value);
                ItemsNode tvNode = new ItemsNode(keyName);
                root.Nodes.Add(tvNode);
                tvNode.Tag = item.Value;
                tvNode.WorkItemTreeNode = root.WorkItemTreeNode;
                tvNode.ImageIndex = (int)ImageList.WorkSpace;
                tvNode.SelectedImageIndex = (int)ImageList.WorkSpace;
                // One child per smart part currently in the workspace, with the text "SmartPart: "
                // plus its type name.
                foreach (object val in item.Value.SmartParts)
                {
                    tvNode.Nodes.Add("SmartPart: " + val.GetType().Name).Tag = val;
                }
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        private static bool SearchUpWorkSpaces(this WorkItemTreeNode root, string keyName)
        {
            if (root.Parent != null && root.Parent.Parent != null)
            {
                WorkItemTreeNode parentNode = root.Parent.Parent as WorkItemTreeNode;
                if (parentNode != null)
                {
                    foreach (TreeNode u in parentNode.WorkSpaces.Nodes)
                    {
                        if (u.Text == keyName)
                            return true;
                    }
                    return SearchUpWorkSpaces(parentNode, keyName);
                }
            }
            return false;
        }
        public static void BuildServices(this TreeNode root, WorkItem wi, WorkItemTreeNode wiNode)
        {
            if (wi == null || wi.Services == null)
                return;
            root.Tag = wi.Services;
            foreach (var item in wi.Services)
            {
                // A cached service type is skipped only if an ancestor shows the very same service
                // instance. A different instance registered under the same type is still listed.
                if (IsSingleParent && Services.ContainsKey(item.Key))
                {
                    if (SearchUpServices(wiNode, item.Value))
                        continue;
                }
                if (IsSingleParent && !Services.ContainsKey(item.Key))
                    Services.Add(item.Key, item.Value);
                // The node text is the service type's name, not the implementation's type.
                TreeNode tvNode = root.Nodes.Add(item.Key.Name);
                tvNode.ImageIndex = (int)ImageList.Interface;
                tvNode.SelectedImageIndex = (int)ImageList.Interface;
                tvNode.Tag = item.Value;
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }
        private static bool SearchUpServices(this WorkItemTreeNode root, object val)
        {
            if (root.Parent != null && root.Parent.Parent != null)
            {
                WorkItemTreeNode parentNode = root.Parent.Parent as WorkItemTreeNode;
                if (parentNode != null)
                {
                    foreach (TreeNode u in parentNode.Services.Nodes)
                    {
                        // Reference comparison: only the identical instance counts as already
                        // shown.
                        if (u.Tag == val)
                            return true;
                    }
                    return SearchUpServices(parentNode, val);
                }
            }
            return false;
        }
        public static void BuildStates(this TreeNode root, WorkItem wi, WorkItemTreeNode wiNode)
        {
            if (wi == null || wi.State == null)
                return;
            root.Tag = wi.State;
            // The whole State object gets the state trace source before its keys are listed.
            wi.State.TraceSource = CABTraceSources.tsState;
            foreach (var key in wi.State.Keys)
            {
                // State keys are compared as strings everywhere, both in the cache and in the
                // ancestor search.
                if (IsSingleParent && States.ContainsKey(key.ToString()))
                {
                    if (SearchUpStates(wiNode, key.ToString()))
                        continue;
                }
                if (IsSingleParent && !States.ContainsKey(key.ToString()))
                    States.Add(key.ToString(), wi.State[key.ToString()]);
                // The node text is the value's type name; the node's name is the key, which the
                // ancestor search compares.
                TreeNode tvNode = root.Nodes.Add(key.ToString(), wi.State[key.ToString()].GetType().Name);
                tvNode.Tag = wi.State[key.ToString()];
            }
            if (root.Nodes.Count > 0 && !wiNode.Nodes.Contains(root))
                wiNode.Nodes.Add(root);
        }

        private static bool SearchUpStates(this WorkItemTreeNode root, string stateKey)
        {
            if (root.Parent != null && root.Parent.Parent != null)
            {
                WorkItemTreeNode parentNode = root.Parent.Parent as WorkItemTreeNode;
                if (parentNode != null)
                {
                    foreach (TreeNode u in parentNode.States.Nodes)
                    {
                        // Matching is on Name rather than Text, because the Text is only the
                        // value's type name and different keys can share it.
                        if (u.Name == stateKey)
                            return true;
                    }
                    return SearchUpStates(parentNode, stateKey);
                }
            }
            return false;
        }

        /// <summary>
        /// The caches are kept across builds, so an entry that an ancestor WorkItem node already
        /// shows is skipped here; only Clear() forgets them.
        /// </summary>
        public static void BuildTree(this WorkItemTreeNode root)
        {
            WorkItem wi = root.WorkItem;

            // Several Build methods append to their category without clearing it, so emptying each
            // category first keeps a rebuild from duplicating entries.
            root.UIExtensionSites.Nodes.Clear();
            BuildUIExtensionSites(root.UIExtensionSites, wi, root);

            // BuildEventTopics does not clear root itself. Reused topic nodes live under whichever
            // WorkItem created them first, so they are not cleared here.
            root.Events.Nodes.Clear();
            BuildEventTopics(root.Events, wi, root);

            root.Items.Nodes.Clear();
            BuildItems(root.Items, wi, root);

            root.SmartParts.Nodes.Clear();
            BuildSmartParts(root.SmartParts, wi, root);

            root.WorkItems.Nodes.Clear();
            // Child WorkItem nodes are built here, before this node's Commands, Workspaces,
            // Services and States.
            BuildWorkItems(root.WorkItems, wi, root);

            root.Commands.Nodes.Clear();
            BuildCommands(root.Commands, wi, root);

            root.WorkSpaces.Nodes.Clear();
            BuildWorkSpaces(root.WorkSpaces, wi, root);

            root.Services.Nodes.Clear();
            BuildServices(root.Services, wi, root);

            root.States.Nodes.Clear();
            BuildStates(root.States, wi, root);
        }
        public static void Clear()
        {
            // After this, the next build treats every key as first seen and drops the cached event
            // topic nodes, so repeated topics get fresh nodes.
            UIEx.Clear();
            Events.Clear();
            Items.Clear();
            SmartParts.Clear();
            WorkItems.Clear();
            Commands.Clear();
            Workspaces.Clear();
            Services.Clear();
            States.Clear();

        }
     }
}
