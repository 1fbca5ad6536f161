/*
 * Event data carrying the IPropertyItemObject that became selected, set once in the constructor
 * and read-only afterwards.
 */
using System;

namespace LanviTix.Properties
{
    public class PropertyItemObjectValueChangedEventArgs : EventArgs
    {
        public PropertyItemObjectValueChangedEventArgs(IPropertyItemObject selectedObject)
        {
            SelectedObject = selectedObject;
        }

        public IPropertyItemObject SelectedObject { get; }
    }
}
