using System;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Replace information regarding to match keys in contained lists.
    /// </summary>
    public interface IInformationReplacer<T>
    {
        /// <summary>
        /// Determines whether has key.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>true if has key, otherwise false</returns>
        bool HasKey(T key);

        /// <summary>
        /// Initialials replace information which is based on the input lists.
        /// </summary>
        /// <param name="targetList">list of target element of type T</param>
        /// <param name="sourceList">list of source element of type T</param>
        void Init(IEnumerable<T> targetList, IEnumerable<T> sourceList);

        /// <summary>
        /// Do replacment function for matched items.
        /// </summary>
        /// <typeparam name="TC">Object type to replace</typeparam>
        /// <param name="items">target list</param>
        /// <param name="doReplace">do replacement function</param>
        void Replace<TC>(IList<TC> items, Action<TC, T, T> doReplace);
    }
}
