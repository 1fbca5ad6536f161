/*
 * Models one row of a safety-configuration merge tree by pairing a target parameter with a source
 * parameter and classifying how they differ. A node built without a parent becomes a group root.
 * The root at once creates a single child that has the root as its parent and the same two
 * parameters. The root reports no action of its own, so the child carries the comparison.
 */
using System.Collections.Generic;
using BelneVel.Merge;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.Diff.ContextMerge.Safety
{
    public class SafetyConfigMergeNode : ISafetyConfigMergeNode
    {
        private readonly bool isParent;

        public SafetyConfigMergeNode(ISafetyConfigMergeNode parent,
                                     ISafetyConfigParameterData targetParameter,
                                     ISafetyConfigParameterData sourceParameter)
        {
            // Both parameters are stored before the root check because the child created there
            // reads them; if this order were reversed, the child would receive null parameters.
            TargetSafetyConfigParameterData = targetParameter;
            SourceSafetyConfigParameterData = sourceParameter;

            if (parent == null)
            {
                ParentNodeParametersInitialization();
            }

            isParent = parent == null;
        }

        public IList<ISafetyConfigMergeNode> Children { get; set; }

        public ISafetyConfigParameterData TargetSafetyConfigParameterData { get; }

        public ISafetyConfigParameterData SourceSafetyConfigParameterData { get; }

        /// <summary>
        /// Null values decide first: a value only on the target side is Delete, a value only on the
        /// source side is Add, and both null is None. Otherwise the two values are compared by
        /// their ToString text, so values whose text matches count as unchanged.
        /// </summary>
        public MergeAction GetMergeAction()
        {
            if (isParent)
            {
                return MergeAction.None;
            }

            if (TargetSafetyConfigParameterData.ParameterValue != null && SourceSafetyConfigParameterData.ParameterValue == null)
            {
                return MergeAction.Delete;
            }

            if (TargetSafetyConfigParameterData.ParameterValue == null && SourceSafetyConfigParameterData.ParameterValue != null)
            {
                return MergeAction.Add;
            }

            if (TargetSafetyConfigParameterData.ParameterValue == null)
            {
                return MergeAction.None;
            }

            if (TargetSafetyConfigParameterData.ParameterValue.Value.ToString() != SourceSafetyConfigParameterData.ParameterValue.Value.ToString())
            {
                return MergeAction.Change;
            }

            return MergeAction.None;
        }

        /// <summary>
        /// Passing this as the parent makes the child a non-root, so no further child is created
        /// and construction stops after one level.
        /// </summary>
        private void ParentNodeParametersInitialization()
        {
            Children = new List<ISafetyConfigMergeNode>
            {
                new SafetyConfigMergeNode(this, TargetSafetyConfigParameterData, SourceSafetyConfigParameterData)
            };
        }
    }
}
