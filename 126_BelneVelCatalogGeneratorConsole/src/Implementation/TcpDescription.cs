namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System.Diagnostics;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Represents a tcp
    /// </summary>
    [DebuggerDisplay("Name={Name}, Offset={Offset}")]
    internal class TcpDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TcpDescription"/> class
        /// </summary>
        /// <param name="tcpElement">Element containing the tcp data</param>
        internal TcpDescription(System.Xml.Linq.XElement tcpElement)
        {
            // A tcp without a Name attribute gets the placeholder "<NoName>", so Name is never
            // null.
            Name = tcpElement.GetAttributeValue("Name", "<NoName>");
            // Without a ParentAxisIndex attribute the index is -1, which lies outside any valid
            // zero-based axis index.
            ParentAxisIndex = tcpElement.GetAttributeValue<int>("ParentAxisIndex", -1);
            Offset = tcpElement.GetFrame("Offset");
            DefaultLoadData = tcpElement.GetLoadData("LoadData");
        }

        /// <summary>
        /// Gets the parent axis index of the tcp
        /// </summary>
        internal int ParentAxisIndex { get; private set; }

        /// <summary>
        /// Gets the name of the tcp
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Gets the offset frame of the tcp
        /// </summary>
        public Frame Offset { get; private set; }

        /// <summary>
        /// Gets the default load data of the tcp
        /// </summary>
        public LoadData DefaultLoadData { get; private set; }
    }
}
