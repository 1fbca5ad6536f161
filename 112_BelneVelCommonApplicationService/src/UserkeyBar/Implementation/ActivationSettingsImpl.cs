/*
 * Holds the activation settings of a userkey: a required right string, a list of state conditions
 * and a nullable forced-activation flag. It raises property change notifications when either
 * scalar setting actually changes.
 */
using System.Collections.Generic;
using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    public class ActivationSettingsImpl : PropertyChangedNotifier, IActivationSettings
    {


        /// <summary>
        /// Starts as an empty string, so the getter does not return null unless null is assigned.
        /// </summary>
        string requiredRight = string.Empty;
        List<StateCondition> stateConditions;
        bool? forcedBeEnabled = null;

        public ActivationSettingsImpl()
        {
            this.stateConditions = new List<StateCondition>();
        }

        #region IActivationSettings Members

        public string RequiredRight
        {
            get { return requiredRight; }
            set
            {
                if (requiredRight != value)
                {
                    requiredRight = value;
                    FirePropertyChanged("RequiredRight");
                }
            }
        }

        /// <summary>
        /// The list is returned directly, so adding or removing conditions raises no property
        /// change.
        /// </summary>
        public IList<StateCondition> StateConditions
        {
            get { return this.stateConditions; }
        }

        public bool? ActivationForced
        {
            get { return this.forcedBeEnabled; }
            set
            {
                // Uses lifted nullable comparison, so moves between null, true and false each
                // count as a change and notify.
                if (forcedBeEnabled != value)
                {
                    this.forcedBeEnabled = value;
                    FirePropertyChanged("ActivationForced");
                }
            }
        }
        #endregion
    }
}
