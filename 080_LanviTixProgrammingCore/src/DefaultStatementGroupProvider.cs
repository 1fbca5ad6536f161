/*
 * MEF-exported provider that takes every IStatementGroup export through its importing constructor
 * and yields them lazily from GetGroups.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace LanviTix.ProgrammingCore
{
    [Export(typeof(IStatementGroupProvider))]
    public class DefaultStatementGroupProvider : IStatementGroupProvider
    {
        #region Fields
        private readonly IEnumerable<IStatementGroup> exportedGroups;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public DefaultStatementGroupProvider([ImportMany] IEnumerable<IStatementGroup> exportedGroups)
        {
            // A null import is replaced by an empty array, so GetGroups yields nothing instead of
            // throwing.
            this.exportedGroups = exportedGroups ?? new IStatementGroup[0];
        }

        #endregion

        #region Implementation of IStatementGroupProvider

        /// <summary>
        /// The iterator hands out the items one by one, so callers never get the stored sequence
        /// object itself.
        /// </summary>
        public IEnumerable<IStatementGroup> GetGroups()
        {
            foreach (var group in this.exportedGroups)
            {
                yield return group;
            }
        }

        #endregion
    }
}
