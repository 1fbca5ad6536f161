using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement
{
    /// <summary>
    /// Event data for a batch of frame changes, so that one event can carry changed frames from
    /// several position statements.
    /// </summary>
    public class MultiTransformationChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     Gets the <see cref="IPositionStatement">objects</see> containing the frames that changed.
        /// </summary>
        public ReadOnlyCollection<IPositionStatement> Statements
        {
            get
            {
                // A statement with several changed frames appears only once. The result is rebuilt
                // on each get, so callers should keep it rather than read it in a loop.
                var changedStatements = new HashSet<IPositionStatement>();
                foreach (var tuple in PositionStatementsAndFrames)
                    changedStatements.Add(tuple.Item1);
                return new ReadOnlyCollection<IPositionStatement>(changedStatements.ToList());
            }
        }

        /// <summary>
        ///     Gets the <see cref="IPositionFrame">objects</see> that were changed,
        ///     from the <see cref="IPositionStatement">object</see> containing them.
        /// </summary>
        public ReadOnlyCollection<Tuple<IPositionStatement, IPositionFrame>> PositionStatementsAndFrames { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiTransformationChangedEventArgs" /> class.
        /// </summary>
        /// <param name="positionStatementsAndFrames">The position statements and their changed frames.</param>
        public MultiTransformationChangedEventArgs(
            IEnumerable<Tuple<IPositionStatement, IPositionFrame>> positionStatementsAndFrames)
        {
            // The input is copied into a list here, so a lazy sequence is read only once and the
            // event keeps its own fixed set of pairs.
            PositionStatementsAndFrames =
                new ReadOnlyCollection<Tuple<IPositionStatement, IPositionFrame>>(positionStatementsAndFrames.ToList());
        }

        #endregion
    }
}
