using System;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Abstract sync item or group.
    /// </summary>
    public abstract class SyncElementBase
    {
        /// <summary>
        /// Gets the type of the element.
        /// </summary>
        public abstract ElementType Type { get; }

        /// <summary>
        /// Gets or sets if for this element something was created or removed (e.g. directories but not for files).
        /// </summary>
        public bool ExistsOnDestination { get; set; }

        /// <summary>
        /// Gets or sets if this element exists on source.
        /// </summary>
        public bool ExistsOnSource { get; set; }

        /// <summary>
        /// Gets or sets the path of the element.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether synchronization was skipped for this element.
        /// </summary>
        public bool WasSkipped { get; set; }

        /// <summary>
        /// Gets or sets description of an error that occurred at synchronization.
        /// </summary>
        public string Error { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Error may be null here; string.Format then writes an empty value for it.
            return string.Format("Type: {0}, Path: {1}, ExistsOnSource: {2}, ExistsOnDestination: {3}, Error: {4}, WasSkipped: {5}", 
                                 this.Type, 
                                 this.Path, 
                                 this.ExistsOnSource, 
                                 this.ExistsOnDestination, 
                                 this.Error, 
                                 this.WasSkipped);
        }
    }
}
