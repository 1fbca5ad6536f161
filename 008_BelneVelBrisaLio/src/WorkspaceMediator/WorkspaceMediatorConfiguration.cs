namespace BelneVel.BrisaLio.WorkspaceMediator
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// The class containing configuration information for the workspace
    /// </summary>
    [XmlRoot("WorkspaceConfiguration")]
    public class WorkspaceMediatorConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Holds the Editor elements in document order; that order decides the button numbers in
        /// the workspace.
        /// </summary>
        private WorkspaceEditorConfiguration[] editors;

        private string workspaceName = string.Empty;
        
        /// <summary>
        ///     Gets or sets the default editor.
        /// </summary>
        [XmlAttribute(AttributeName = "DefaultEditor")]
        [DefaultValue("")]
        [Description("The name of the editor to activate.")]
        [Category("General")]
        public string DefaultEditor { get; set; }
        
        /// <summary>
        ///     Gets or sets the default solution view that will be selected when this workspace is loaded.
        /// </summary>
        [XmlAttribute(AttributeName = "DefaultSolutionView")]
        [DefaultValue("")]
        [Description("The name of the editor to activate.")]
        [Category("General")]
        public string DefaultSolutionView { get; set; }

        /// <summary>
        /// Never returns null: a configuration without Editor elements gives an empty array, so
        /// callers can loop over it without a null check.
        /// </summary>
        [XmlElement("Editor")]
        public WorkspaceEditorConfiguration[] Editors
        {
            get
            {
                if (this.editors == null)
                {
                    // The empty array is kept in the field, so later reads return the same
                    // instance.
                    this.editors = new WorkspaceEditorConfiguration[0];
                }

                return this.editors;
            }
            set
            {
                this.editors = value;
            }
        }

        /// <summary>
        /// The key for the workspace lookup; it is compared exactly against the workspace system
        /// name, with case mattering.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        [DefaultValue("")]
        [Description("The name of the configured workspace.")]
        [Category("General")]
        public string WorkspaceName
        {
            get
            {
                return this.workspaceName;
            }
            set
            {
                this.workspaceName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a virtual workspace.
        /// </summary>
        /// <value>
        /// True if this instance is a virtual workspace; otherwise, false.
        /// </value>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool IsVirtual { get; set; }
    }
}
