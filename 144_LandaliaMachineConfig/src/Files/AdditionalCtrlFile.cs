/*
 * Wraps one XML element that describes an additional controller file. It reads the FileName and
 * isActive attributes on each access and holds an attached NGCtrlUserFile.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files {
    internal class AdditionalCtrlFile {
        private readonly XElement element;

        public AdditionalCtrlFile(XElement element) {
            this.element = element;
        }

        public string FileName {
            get {
                return element.GetAttributeValue<string>("FileName", null);
            }
        }

        public bool IsActive {
            get {
                return element.GetAttributeValue<bool>("isActive");
            }
        }

        /// <summary>
        /// This is not read from the XML. It stays null until internal code assigns it.
        /// </summary>
        public NGCtrlUserFile TheFile { get; internal set; }
    }
}
