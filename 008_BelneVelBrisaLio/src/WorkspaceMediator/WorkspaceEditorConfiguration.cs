namespace BelneVel.BrisaLio.WorkspaceMediator
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using CoreUtil;

    using Syritia.UIFramework;

    using JetBrains.Annotations;

    /// <summary>
    ///     Class, containing configuration information, for specific editors.
    /// </summary>
    [Serializable]
    public class WorkspaceEditorConfiguration
    {
        private bool autoOpen;
        /// <summary>
        /// Starts empty, but the setter accepts null.
        /// </summary>
        [NotNull]
        private string documentType = string.Empty;
        /// <summary>
        /// Multi-instance is the default, so the command's tracked frame is updated only when the
        /// configuration explicitly sets this to false.
        /// </summary>
        private bool multiInstance = true;
        private string name;
        private CommandInfo openEditorCommand;
        private string openEditorCommandName;
        private bool supportHide = true;

        /// <summary>
        ///     Gets or sets a value indicating whether the editor should be opened automatically.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool AutoOpen
        {
            get
            {
                return this.autoOpen;
            }

            set
            {
                this.autoOpen = value;
            }
        }

        /// <summary>
        ///     Gets or sets the document type.
        /// </summary>
        [XmlAttribute]
        public string DocumentType
        {
            get
            {
                return this.documentType;
            }

            set
            {
                this.documentType = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is a multiinstance editor.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool MultiInstance
        {
            get
            {
                return this.multiInstance;
            }

            set
            {
                this.multiInstance = value;
            }
        }

        /// <summary>
        ///     Gets or sets the name of the editor.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            // Matched against editor document types, ignoring case, when editors are shown, hidden
            // and activated; the DocumentType property is not used for that.
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        ///     Gets or sets the open command name.
        /// </summary>
        /// <value>The open command name.</value>
        [XmlAttribute]
        public string OpenCommandName
        {
            get
            {
                return this.openEditorCommandName;
            }

            set
            {
                this.openEditorCommandName = value;
            }
        }

        /// <summary>
        ///     Gets or sets the open editor command.
        /// </summary>
        public CommandInfo OpenEditorCommand
        {
            get
            {
                return this.openEditorCommand;
            }

            set
            {
                this.openEditorCommand = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the editor should support the hide function.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool SupportHide
        {
            // Not read by the mediator itself.
            get
            {
                return this.supportHide;
            }

            set
            {
                this.supportHide = value;
            }
        }
    }
}
