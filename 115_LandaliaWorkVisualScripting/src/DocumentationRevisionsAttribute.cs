using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Names the releases in which a script API member was added or changed, for the scripting documentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class DocumentationRevisionsAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the release names (e.g. WorkVisual versions).
        /// </summary>
        public string[] Names { get; set; }

        /// <summary>
        /// Gets or sets the controller software version each release needs, one per name.
        /// </summary>
        public string[] RequiredControllerSoftwareVersions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the member stays compatible with scripts of earlier releases.
        /// </summary>
        public bool BackwardsCompatible { get; set; }
    }
}
