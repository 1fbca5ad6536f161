/*
 * Exposes the AdditionalCtrlFile children of an XML element as wrapper objects. The parameterless
 * constructor starts from an empty AdditionalCtrlFiles element, so the list is then empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files {
    internal class AdditionalCtrlFiles {
        private readonly XElement element;
        private IList<AdditionalCtrlFile> additionalCtrlFiles;

        public AdditionalCtrlFiles(XElement element) {
            this.element = element;
        }

        public AdditionalCtrlFiles() {
            element = new XElement("AdditionalCtrlFiles");
        }

        public IList<AdditionalCtrlFile> AdditionalCtrlFile {
            get {
                // The list is built on first access and then cached. Later changes to the XML are
                // not reflected, and entries added to the list are not written back.
                if (additionalCtrlFiles == null) {
                    additionalCtrlFiles = element.Elements("AdditionalCtrlFile").Select(x => new AdditionalCtrlFile(x)).ToList();
                }
                return additionalCtrlFiles;
            }
        }
    }
}
