/*
 * A selection control filled either from value-to-text pairs or from plain values.
 * ValidationCallback receives the combo box itself and returns a bool verdict.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmComboBox : IDtmControl
    {
        void SetValues(IDictionary<object, string> values);
        void SetValues(IEnumerable<object> values);

        bool Enabled { get; set; }
        object SelectedItem { get; set; }
        Func<IDtmComboBox, bool> ValidationCallback { get; set; }
    }
}
