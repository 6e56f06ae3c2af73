// A small stand-in for ObjectBuilder, the builder under the Composite UI Application Block, which no
// package registry serves. It is written from what this project calls, and holds only that.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.CompositeUI;

namespace Microsoft.Practices.ObjectBuilder
{
    public enum BuilderStage
    {
        PreCreation,
        Creation,
        Initialization,
        PostInitialization
    }

    public interface IBuilderStrategy
    {
        object BuildUp(Builder builder, WorkItem workItem, Type typeToBuild, object existing);
    }

    public interface IBuilderPolicy
    {
    }

    [AttributeUsage(AttributeTargets.Constructor)]
    public class InjectionConstructorAttribute : Attribute
    {
    }

    public class StrategyList<TStageEnum>
    {
        private readonly Dictionary<TStageEnum, List<IBuilderStrategy>> stages = new Dictionary<TStageEnum, List<IBuilderStrategy>>();

        public StrategyList()
        {
            foreach (TStageEnum stage in Enum.GetValues(typeof(TStageEnum)))
                stages.Add(stage, new List<IBuilderStrategy>());
        }

        public void Add(IBuilderStrategy strategy, TStageEnum stage)
        {
            stages[stage].Add(strategy);
        }

        /// <summary>
        /// The strategies of every stage, stage by stage in the enum's order.
        /// </summary>
        public List<IBuilderStrategy> MakeStrategyChain()
        {
            List<IBuilderStrategy> chain = new List<IBuilderStrategy>();
            foreach (TStageEnum stage in Enum.GetValues(typeof(TStageEnum)))
                chain.AddRange(stages[stage]);
            return chain;
        }
    }

    public struct BuilderPolicyKey
    {
        private readonly Type PolicyType;
        private readonly Type BuildType;

        public BuilderPolicyKey(Type policyType, Type buildType)
        {
            PolicyType = policyType;
            BuildType = buildType;
        }
    }

    public class PolicyList
    {
        private readonly Dictionary<BuilderPolicyKey, IBuilderPolicy> policies = new Dictionary<BuilderPolicyKey, IBuilderPolicy>();

        public TPolicy Get<TPolicy>(Type buildType) where TPolicy : class, IBuilderPolicy
        {
            IBuilderPolicy policy;
            policies.TryGetValue(new BuilderPolicyKey(typeof(TPolicy), buildType), out policy);
            return (TPolicy)policy;
        }

        public void Set<TPolicy>(TPolicy policy, Type buildType) where TPolicy : IBuilderPolicy
        {
            policies[new BuilderPolicyKey(typeof(TPolicy), buildType)] = policy;
        }
    }

    public class Builder
    {
        public Builder()
        {
            Strategies = new StrategyList<BuilderStage>();
            Policies = new PolicyList();
            Strategies.Add(new CreationStrategy(), BuilderStage.Creation);
            Strategies.Add(new PropertyStrategy(), BuilderStage.Initialization);
            Strategies.Add(new BindingStrategy(), BuilderStage.PostInitialization);
        }

        public StrategyList<BuilderStage> Strategies { get; private set; }

        public PolicyList Policies { get; private set; }

        /// <summary>
        /// Builds typeToBuild for workItem, one stage after another.
        /// </summary>
        public object BuildUp(WorkItem workItem, Type typeToBuild)
        {
            object built = null;
            foreach (IBuilderStrategy strategy in Strategies.MakeStrategyChain())
                built = strategy.BuildUp(this, workItem, typeToBuild, built);
            return built;
        }

        /// <summary>
        /// A dependency of type: the work item itself when it is of that type, else a service of that
        /// type in the work item or its parents.
        /// </summary>
        internal static object Resolve(WorkItem workItem, Type type)
        {
            return type.IsInstanceOfType(workItem) ? workItem : workItem.Services.Get(type);
        }
    }

    /// <summary>
    /// The constructor that the creation strategy chose for a type.
    /// </summary>
    public class ConstructorPolicy : IBuilderPolicy
    {
        public ConstructorPolicy(ConstructorInfo constructor)
        {
            Constructor = constructor;
        }

        public ConstructorInfo Constructor { get; private set; }
    }
}
