// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>A field layout was initialized.</summary>
    public class FieldLayoutInitializedEventArgs : EventArgs
    {
        public FieldLayoutInitializedEventArgs(FieldLayout fieldLayout)
        {
            this.FieldLayout = fieldLayout;
        }

        public FieldLayout FieldLayout { get; }
    }
}
