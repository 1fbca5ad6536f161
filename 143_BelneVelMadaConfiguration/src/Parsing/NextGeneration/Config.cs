// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
    using System;
    using System.Xml.Linq;
    using Landalia.MachineConfig.Tools;

    internal class Config
    {
        /// <summary>
        /// The wrapped XML element; the constructor rejects null.
        /// </summary>
        private readonly XElement element;

        public Config(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Plain auto property, not backed by the XML, so setting it does not change ServoFileName.
        /// </summary>
        public SupplyServoFile ServoFile { get; set; }
        public string ServoFileName
        {
            get => element.GetAttributeValue("ServoFile");
            // Writes straight into the wrapped element; assigning null removes the attribute.
            set => element.SetAttributeValue("ServoFile", value);
        }
    }
}
