/*
 * Holds at most one pending value per property name for a single owner object and writes it back
 * on request. RecordState overwrites any earlier value. RestoreState sets the value on the owner
 * through ReflectionHelper and then forgets it. RemoveState forgets it without writing.
 */
using System.Collections.Generic;

using TelveVo.UX.Shared.Reflection;

namespace LanviTix.SafetyConfiguration.UI
{
    public class PropertyStateRecorder
    {
        private readonly object propertyOwner;

        private readonly Dictionary<string, object> propertyStates = new Dictionary<string, object>();

        public PropertyStateRecorder(object propertyOwner)
        {
            this.propertyOwner = propertyOwner;
        }

        public void RecordState(string propertyName, object propertyValue)
        {
            this.propertyStates[propertyName] = propertyValue;
        }

        public void RestoreState(string propertyName)
        {
            object stateValue;
            // An unknown name is a no-op, not an error.
            if (!this.propertyStates.TryGetValue(propertyName, out stateValue))
            {
                return;
            }
            ReflectionHelper.SetValue(this.propertyOwner, propertyName, stateValue);
            // Forgetting the value after the write means each recorded value is applied at most
            // once.
            this.RemoveState(propertyName);
        }

        internal void RemoveState(string propertyName)
        {
            this.propertyStates.Remove(propertyName);
        }
    }
}
