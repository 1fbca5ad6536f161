using Caliburn.Micro;

using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    /// <summary>
    /// Mirrors pattern, axis, lengths and velocities between the approach and depart steps of one
    /// process scope while the sync property is on.
    /// </summary>
    public class Synchronizer
    {
        /// <summary>
        /// Indicates if Approach and Depart are synchronized.
        /// </summary>
        public static readonly string SYNCAPPROACHANDDEPARTNAME = "Sync approach and depart";

        /// <summary>
        /// Get corresponding ProcessScopeStatement
        /// </summary>
        public IProcessScopeStatement ProcessScopeStatement { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processScopeStatement"></param>
        public Synchronizer(IProcessScopeStatement processScopeStatement)
        {
            ProcessScopeStatement = processScopeStatement;
            // Runs before the validity check so the sync property exists even when the scope is
            // not yet valid.
            AddEventhandlerToProperty();
            if (!processScopeStatement.IsNotNullAndIsValid()) return;
            ApproachStatement approachStatement = processScopeStatement.ApproachStatement;
            if (approachStatement.IsNotNullAndIsValid())
            {
                // Eventhandler for sender at stage when all statements are loaded
                approachStatement.SynchronisationEvent += SynchronizationEventHandler;
            }
            DepartStatement departStatement = processScopeStatement.DepartStatement;
            if (departStatement.IsNotNullAndIsValid())
            {
                // Eventhandler for sender at stage when all statements are loaded
                departStatement.SynchronisationEvent += SynchronizationEventHandler;
            }
            // Event handler to add new eventhandler for new instance of ApproachDepartStatementBase
            processScopeStatement.StatementAdded += StatementAdded;
        }

        /// <summary>
        ///     New instance of ApproachDepartStatementBase then remove obsolete event handler and add new eventhandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatementAdded(object sender, StatementAddedEventArgs e)
        {
            if (e.Statement is ApproachDepartStatementBase approachDepartStatement && approachDepartStatement.IsNotNullAndIsValid())
            {
                // Removing first keeps a statement from getting the handler twice when it is added
                // again.
                approachDepartStatement.SynchronisationEvent -= SynchronizationEventHandler;
                approachDepartStatement.SynchronisationEvent += SynchronizationEventHandler;
            }
        }

        /// <summary>
        ///     Inacrivate synchroization and show message
        /// </summary>
        public void DeactivateSynchronisation()
        {
            var propSync = ProcessScopeStatement.GetProperty(SYNCAPPROACHANDDEPARTNAME);
            // Does nothing when sync is already off, so the notice appears only once per
            // switch-off.
            if (propSync == null || (bool)propSync.Value == false) return;
            propSync.Value = false;
            IoC.Get<IMessageService>().AppendMessage( "Approach/Depart Synchronisation deactivated", MessageLevel.Info);
        }

        /// <summary>
        ///     Necessary to update synchronisation when checkbox is activated
        /// </summary>
        private void AddEventhandlerToProperty()
        {
            var propSync = ProcessScopeStatement.GetProperty(SYNCAPPROACHANDDEPARTNAME);
            if (propSync == null)
            {
                // Created persistent and off by default, so the user's choice is saved with the
                // program.
                propSync = ProcessScopeStatement.AddProp(typeof(bool), SYNCAPPROACHANDDEPARTNAME, null, false);
                propSync.IsPersistent = true;
            }

            propSync.PropertyChanged += (sender, args) =>
            {
                // Switching sync on copies from the currently selected approach or depart step;
                // with no such step selected nothing is copied until the next synchronisation
                // event.
                if (IoC.Get<ISelectionManager>().GetSelected<IStatement>() is ApproachDepartStatementBase approachDepartStatement) Synchronize(approachDepartStatement);
            };
        }

        /// <summary>
        ///     Helper to copy values to other ApproachDepartStatementBase
        /// </summary>
        /// <param name="copyTo"></param>
        /// <param name="copyFrom"></param>
        private void CopyValuesFromOneStatementToOther(ApproachDepartStatementBase copyTo, ApproachDepartStatementBase copyFrom)
        {
            if (!copyFrom.IsNotNullAndIsValid(copyTo)) return;
            var propCopyTo = copyTo.ParentScope.ParentStatement.GetProperty(copyTo.PatternPropertyName);
            var propCopyFrom = copyFrom.ParentScope.ParentStatement.GetProperty(copyFrom.PatternPropertyName);
            if (propCopyTo == null || propCopyFrom == null) return;
            // Patterns are compared as strings; PatternChanged runs only when the text differs,
            // rebuilding copyTo's segments before their values are copied.
            if (propCopyTo.Value.ToString() != propCopyFrom.Value.ToString())
            {
                propCopyTo.Value = propCopyFrom.Value.ToString();
                copyTo.PatternChanged();
            }

            // Fill handlers are detached so each length or velocity assignment below does not
            // trigger a fill of its own; one fill runs after all values are set.
            foreach (var patternSegment in copyTo.Pattern)
            {
                patternSegment.LengthOrVelocityValuesChanged -= copyTo.FillOnEvent;
            }

            copyTo.ApproachAxis = copyFrom.ApproachAxis;
            // Relies on copyTo having at least as many segments as copyFrom, which the pattern
            // copy above provides.
            for (var i = 0; i < copyFrom.Pattern.Count; i++)
            {
                copyTo.Pattern[i].Length = copyFrom.Pattern[i].Length;
                copyTo.Pattern[i].Velocity = copyFrom.Pattern[i].Velocity;
            }

            copyTo.FillOnEvent(null, null);

            foreach (var patternSegment in copyTo.Pattern)
            {
                patternSegment.LengthOrVelocityValuesChanged += copyTo.FillOnEvent;
            }
        }

        /// <summary>
        ///     Eventhandler to check if synchronisation activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SynchronizationEventHandler(object sender, System.EventArgs e)
        {
            Synchronize(sender);
        }

        /// <summary>
        ///     Check if approach and depart might be synchronized
        /// </summary>
        /// <param name="approachStatement"></param>
        /// <param name="departStatement"></param>
        /// <returns></returns>
        private bool CheckBases(ApproachStatement approachStatement, DepartStatement departStatement)
        {
            // Steps on different bases are not mirrored; the caller turns sync off instead.
            if (approachStatement?.Base != departStatement?.Base) return false;
            return true;
        }

        /// <summary>
        ///     Synchronisation main part
        ///     Assumption approach and depart are at same hierarchy
        ///     Remove obsolet eventhandlers to avlod infinite update loop
        ///     Copy values
        ///     Add all event handlers again
        /// </summary>
        /// <param name="o"></param>
        private void Synchronize(object o)
        {
            var propSync = ProcessScopeStatement.GetProperty(SYNCAPPROACHANDDEPARTNAME);
            if (propSync == null || (bool) propSync.Value == false) return;
            var approachStatement = ProcessScopeStatement?.ApproachStatement;
            var departStatement = ProcessScopeStatement?.DepartStatement;
            // Sync is switched off when either step is missing or invalid, since there is nothing
            // to mirror to.
            if (!approachStatement.IsNotNullAndIsValid(departStatement.MarkAsNullChecked()))
            {
                DeactivateSynchronisation();
                return;
            }

            if (!CheckBases(approachStatement, departStatement))
            {
                DeactivateSynchronisation();
                return;
            }

            // Handlers are removed during the copy so the receiving step's change does not fire a
            // sync back to the sender, then restored.
            approachStatement.SynchronisationEvent -= SynchronizationEventHandler;
            departStatement.SynchronisationEvent -= SynchronizationEventHandler;
            // The sender decides the direction: the step that changed is the source.
            if (o.Equals(approachStatement))
            {
                CopyValuesFromOneStatementToOther(departStatement, approachStatement);
            }
            else if (o.Equals(departStatement))
            {
                CopyValuesFromOneStatementToOther(approachStatement, departStatement);
            }

            approachStatement.SynchronisationEvent += SynchronizationEventHandler;
            departStatement.SynchronisationEvent += SynchronizationEventHandler;
        }
    }
}
