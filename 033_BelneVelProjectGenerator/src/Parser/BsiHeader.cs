using System.Diagnostics;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// Header values which are read out of an assembly inspector (BSI) file.
    /// </summary>
    [DebuggerDisplay("Product = {Product}, CabinetType = {CabinetType}")]
    public class BsiHeader
    {
        /// <summary>
        /// Attachment is true unless the header value was "nein".
        /// </summary>
        public bool Attachment { get; set; }

        public string CabinetType { get; set; }

        public string ConnectionScheme { get; set; }

        public string Licence { get; set; }

        public string MaterialNumberOfPC { get; set; }

        public string Product { get; set; }

        public string RobotMechanicalVariantName { get; set; }

        public string RobotMechanicalVariantNumber { get; set; }
    }
}
