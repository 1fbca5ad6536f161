namespace BelneVel.Contracts.RuntimeManager
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents various position information.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class PositionInformation
    {
        /// <summary>
        /// Gets or sets the index of the active base.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ActiveBaseIndex { get; set; }

        /// <summary>
        /// Gets or sets the name of the active base.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ActiveBaseName { get; set; }

        /// <summary>
        /// Gets or sets the index of the active tool.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ActiveToolIndex { get; set; }

        /// <summary>
        /// Gets or sets the name of the active tool.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ActiveToolName { get; set; }

        /// <summary>
        /// Gets or sets the axes count.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int AxesCount { get; set; }

        /// <summary>
        /// Gets or sets the axes positions.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AxesValues AxesPositions { get; set; }

        /// <summary>
        /// Gets or sets the cartesian position.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CartesianPosition CartesianPosition { get; set; }

        /// <summary>
        /// Gets or sets the external axes count.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ExternalAxesCount { get; set; }

        /// <summary>
        /// Gets or sets the motor positions.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AxesValues MotorsPositions { get; set; }

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            // Index 9 is Environment.NewLine, so each field gets its own line. Indices 0–8 must
            // stay aligned with the arguments, with the newline kept last. Nested positions print
            // through their own ToString, and a null one prints as empty after its label. Members
            // have no Order, so the wire order is alphabetical, starting with ActiveBaseIndex and
            // ActiveBaseName. Every member is optional and takes its default when absent.
            return string.Format(@"AxesCount: {0}{9}ExternalAxesCount: {1}{9}ActiveBaseIndex: {2}{9}ActiveBaseName: {3}{9}ActiveToolIndex: {4}{9}ActiveToolName: {5}{9}CartesianPosition: {6}{9}AxesPositions: {7}{9}MotorsPositions: {8}", this.AxesCount, this.ExternalAxesCount, this.ActiveBaseIndex, this.ActiveBaseName, this.ActiveToolIndex, this.ActiveToolName, this.CartesianPosition, this.AxesPositions, this.MotorsPositions, Environment.NewLine);
        }
    }
}
