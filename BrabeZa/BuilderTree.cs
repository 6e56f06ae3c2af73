/*
 * Fills a WinForms tree node with the contents of an ObjectBuilder Builder: one folder per builder
 * stage listing its strategies, then a folder listing its policies. Neither list is public, so
 * both are read from private fields through reflection. Each leaf's Tag keeps the strategy object
 * or policy entry it shows.
 */
using System;
using System.Reflection;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;

namespace BrabeZa
{
    public static class BuilderTree
    {
        /// <summary>
        /// Adds the child folders in this order: the four stages in build order, then the policies
        /// folder.
        /// </summary>
        public static void BuildTree(this TreeNode root, Builder b)
        {
            BuildPreCreation(root, b);
            BuildCreation(root, b);
            BuildInitialization(root, b);
            BuildPostInitialization(root, b);
            BuildTypes(root, b);
        }

        public static void BuildPreCreation(this TreeNode root, Builder b)
        {
            GetStages(root, b, BuilderStage.PreCreation);
        }

        public static void BuildCreation(this TreeNode root, Builder b)
        {
            GetStages(root, b, BuilderStage.Creation);
        }

        public static void BuildInitialization(this TreeNode root, Builder b)
        {
            GetStages(root, b, BuilderStage.Initialization);
        }

        public static void BuildPostInitialization(this TreeNode root, Builder b)
        {
            GetStages(root, b, BuilderStage.PostInitialization);
        }

        public static void BuildTypes(this TreeNode root, Builder b)
        {
            var polices = root.Nodes.Add("Polices");
            // Setting both image indices keeps the closed-folder icon even when the node is
            // selected.
            polices.ImageIndex = (int)ImageList.CloseFolder;
            polices.SelectedImageIndex = (int)ImageList.CloseFolder;
            
            // Reads the private "policies" dictionary of the PolicyList that b.Policies holds.
            FieldInfo f = typeof(PolicyList).GetField("policies", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            var policycache = f.GetValue(b.Policies) as System.Collections.Generic.Dictionary<BuilderPolicyKey, IBuilderPolicy>;

            foreach (var s in policycache)
            {
                FieldInfo policyTypeField = typeof(BuilderPolicyKey).GetField("PolicyType", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                var type = policyTypeField.GetValue(s.Key) as Type;
                // Node text is the policy key type, then the policy's runtime type, e.g.
                // "IFooPolicy - FooPolicy".
                var polNode = type.Name + " - " + s.Value.GetType().Name;
                // The Tag holds the whole key/value pair, not just the policy.
                polices.Nodes.Add(polNode).Tag = s;
            }
        }

        private static void GetStages(TreeNode root, Builder b, BuilderStage stage)
        {
            // The folder is added even if the stage has no strategies, in which case it stays
            // empty.
            TreeNode node = root.Nodes.Add(stage.ToString());
            node.ImageIndex = (int)ImageList.CloseFolder;
            node.SelectedImageIndex = (int)ImageList.CloseFolder;
            
            FieldInfo f = typeof(StrategyList<BuilderStage>).GetField("stages", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            var dict = f.GetValue(b.Strategies) as System.Collections.Generic.Dictionary<BuilderStage, System.Collections.Generic.List<IBuilderStrategy>>;

            foreach (var s in dict)
            {
                if (s.Key == stage)
                {
                    // Strategies appear in the order the stage's list holds them.
                    foreach (var spy in s.Value)
                        node.Nodes.Add(spy.GetType().Name).Tag = spy;
                }
            }
        }
    }

    /// <summary>
    /// Values are image indices. Unassigned members count on from the previous one, so WorkItem is
    /// 1 and Endpoint through Properties are 4 to 7. Several names share an index, e.g. Interface
    /// and Contract are both 3.
    /// </summary>
    public enum ImageList : int
    {
        Operation = 0,
        WorkItem,
        Interface = 3,
        Endpoint,
        Body,
        Message,
        Properties,
        Headers = 9,
        Messages = 10,
        CloseFolder = 11,
        ChannelDispatcher = 8,
        WorkSpace = 13,
        Event = 17,
        ServiceDesc = 1,
        Contract = 3,
        DispatchRuntime = 13
    }
}
