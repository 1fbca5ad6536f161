using Caliburn.Micro;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement
{
    /// <summary>
    /// This statement represents a process scope statement that wraps a path statement.
    /// </summary>
    public class PathProcessScopeStatement<T> : ProcessScopeStatement<T>, IPathProcessScopeStatement where T : ILandaliaProcessPathStatement
    {
        #region Properties

        /// <inheritdoc/>
        protected override string StatementNameForDescription => "PathProcessScope";
        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public void SelectAndTeachPathStatement()
        {
            // The inner statement is read as the path-statement interface. If it is missing or of
            // another type, the cast gives null and the branch below creates a new one.
            ILandaliaProcessPathStatement castedProcessAppStatement = ProcessApplicationStatement as ILandaliaProcessPathStatement;

            //If there is no reference to an inner statement we have to create it.
            if (castedProcessAppStatement == null)
            {
                // The new statement must implement ILandaliaProcessPathStatement. Otherwise this
                // cast yields null again, and the TeachPath call below dereferences null.
                castedProcessAppStatement = CreateProcessApplicationStatement() as ILandaliaProcessPathStatement;
            }

            //We select the inner statement in the MCM, so the system knows it, that it should teach it
            IoC.Get<ISelectionManager>().SetSelection(castedProcessAppStatement);

            // This runs only after the selection above is set, which keeps the order that the
            // earlier comment requires.
            castedProcessAppStatement.TeachPath();
        }
        #endregion
    }
}
