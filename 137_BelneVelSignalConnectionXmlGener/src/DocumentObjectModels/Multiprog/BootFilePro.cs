namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Multiprog
{
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Holds the boot file content provided by the mediator.
    /// </summary>
    internal sealed class BootFilePro : IBinConfigurationDom
    {
        #region Public Properties

        /// <summary>
        /// Gets the file content.
        /// </summary>
        public byte[] FileContent { get; private set; }

        #endregion

        #region Public Methods and Operators

        public void Initialize(IXmlGenerationContext context, object target)
        {
            // The boot file bytes are taken unchanged from the mediator. The context must supply a
            // mediator, since no null check is made here.
            IMpMediator mediator = context.MpMediator;
            this.FileContent = mediator.GetBootFile();
        }

        #endregion
    }
}
