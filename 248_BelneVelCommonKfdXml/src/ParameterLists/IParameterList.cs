using System;
using System.Collections.Generic;

namespace BelneVel.Common.KfdXml.ParameterLists
{
    /// <summary>
    /// The pop-up parameter list service: shows one list (KFD-XML) at a time, identified by its handle.
    /// </summary>
    public interface IParameterList
    {
        event EventHandler<ParametersChangingEventArgs> ParametersChanging;

        event EventHandler<ParameterListClosedEventArgs> ParameterListClosed;

        /// <summary>Handle of the shown list; null or empty when no list is shown.</summary>
        string Handle { get; }

        string SelectedGroupId { get; }

        void Show(string handle, string xml);

        /// <summary>Returns whether the list was closed.</summary>
        bool Hide(bool closeOnlyIfValuesAreValid = false);

        IEnumerable<string> GetErrors();
    }
}
