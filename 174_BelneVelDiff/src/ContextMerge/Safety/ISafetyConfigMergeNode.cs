using System.Collections.Generic;
using BelneVel.Merge;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.Diff.ContextMerge.Safety
{
    /// <summary>
    /// The interface an AtomsMergeContainer must implement if safety configuration is used within the atoms.
    /// </summary>
    public interface ISafetyConfigMergeNode
    {
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        IList<ISafetyConfigMergeNode> Children { get; set; }
        /// <summary>
        /// Gets the safety configuration parameter data of the target.
        /// </summary>
        /// <value>
        /// The target safety configuration parameter data.
        /// </value>
        ISafetyConfigParameterData TargetSafetyConfigParameterData { get; }
        /// <summary>
        /// Gets the safety configuration parameter data of the source.
        /// </summary>
        /// <value>
        /// The source safety configuration parameter data.
        /// </value>
        ISafetyConfigParameterData SourceSafetyConfigParameterData { get; }
        /// <summary>
        /// Gets the merge action.
        /// </summary>
        /// <returns>The merge action.</returns>
        MergeAction GetMergeAction();
    }
}
