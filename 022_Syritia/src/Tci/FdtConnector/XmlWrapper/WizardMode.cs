namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// How the TCI project creation assistant runs.
    /// </summary>
    public enum WizardMode
    {
        /// <summary>
        /// The assistant runs on its own in the frame application.
        /// </summary>
        OperateStandAlone,

        /// <summary>
        /// The assistant is run by the calling engineering system.
        /// </summary>
        OperateEmbedded
    }
}
