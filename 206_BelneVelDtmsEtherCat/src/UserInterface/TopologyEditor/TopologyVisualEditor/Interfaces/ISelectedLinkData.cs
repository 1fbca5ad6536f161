namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// The data of a connection selected in the visual topology editor, shown in the property grid.
    /// </summary>
    public interface ISelectedLinkData
    {
        /// <summary>
        /// Gets or sets whether the connection may be disconnected while the bus runs.
        /// </summary>
        bool Disconnectable { get; set; }

        /// <summary>
        /// Gets the port the connection starts at.
        /// </summary>
        string FromPort { get; }

        /// <summary>
        /// Gets the port the connection ends at.
        /// </summary>
        string ToPort { get; }
    }
}
