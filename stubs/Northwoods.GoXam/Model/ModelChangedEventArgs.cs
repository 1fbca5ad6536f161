// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;

namespace Northwoods.GoXam.Model
{
    public enum ModelChange
    {
        Property,
        AddedNode,
        RemovedNode,
        AddedLink,
        RemovedLink,

        ReplaceLinkModel,

        /// <summary>A data object was inserted into the model.</summary>
        ModelInserted,

        /// <summary>The key of a data object was taken from it.</summary>
        KeyFromModelObject
    }

    /// <summary>Describes one change of a model or of one of its data objects.</summary>
    public class ModelChangedEventArgs : EventArgs
    {
        public ModelChange Change { get; set; }

        public object Data { get; set; }

        public string PropertyName { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }
}
