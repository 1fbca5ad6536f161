/*
 * Immutable event data pairing a parameter list handle with one string for the changed parameters;
 * the constructor sets both once and checks neither.
 */
using System;

namespace BelneVel.Common.KfdXml.ParameterLists
{
    public class ParametersChangingEventArgs : EventArgs
    {
        public ParametersChangingEventArgs(string handle, string changedParameterString)
        {
            this.Handle = handle;
            this.ChangedParameterString = changedParameterString;
        }

        public string Handle { get; }

        /// <summary>Format "&lt;N&gt;groupId:fieldKey:value".</summary>
        public string ChangedParameterString { get; }
    }
}
