namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System.Diagnostics;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Represents a base
    /// </summary>
    [DebuggerDisplay("Name={Name}, Offset={Offset}")]
    internal class BaseDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDescription"/> class
        /// </summary>
        /// <param name="baseElement">Element containing the base data</param>
        internal BaseDescription(System.Xml.Linq.XElement baseElement)
        {
            Name = baseElement.GetAttributeValue("Name", "<NoName>");
            ParentAxisIndex = baseElement.GetAttributeValue<int>("ParentAxisIndex", -1);
            Offset = baseElement.GetFrame("Offset");
        }

        /// <summary>
        /// Gets the parent axis index of the base
        /// </summary>
        internal int ParentAxisIndex { get; private set; }

        /// <summary>
        /// Gets the name of the base
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Gets the offset frame of the base
        /// </summary>
        public Frame Offset { get; private set; }
    }
}
