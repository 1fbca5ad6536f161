/*
 * Adds a PreferredPreviousPort entry to an EtherCAT device's FDT parameter XML, recording the
 * identity of the device it hangs off upstream. CreatePreferredPreviousPort reads the system tag
 * and port from the child's PreviousPort element and searches the project tree below the given
 * node for the DTM with that tag. TryGetDeviceIdentity then supplies that DTM's vendor ID, product
 * code and bus address, and the child's XML is rebuilt and written back through SetParameters. Any
 * missing piece along the way ends the method before anything is written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.Shared;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    internal class EtherCatDeviceDescription : DeviceDescriptionBase
    {
        internal static void CreatePreferredPreviousPort(IDtmProxy fdtChild, IProjectNode fdtNode)
        {
            string parameters = fdtChild.GetParametersAsString();

            // A plain substring test skips XML parsing for devices whose parameters carry no
            // EtherCAT identity data.
            if (!parameters.Contains("EtherCATDeviceIdentity"))
            {
                return;
            }

            var document = XDocument.Parse(parameters, LoadOptions.None);
            var element = document.Root;

            if (element == null)
            {
                return;
            }

            // The removal happens before the checks below, but every early return skips
            // SetParameters, so it only persists when execution reaches the write at the end.
            RemoveElement(element, "PreferredPreviousPort");
            XNamespace fdt = element.GetNamespaceOfPrefix("fdt");
            XElement prevPort = GetElement(element, "PreviousPort");
            string systemTag = GetAttributeValue(prevPort, fdt + "systemTag");
            string port = GetAttributeValue(prevPort, "port");

            // Both the system tag and the port from PreviousPort are required; without either
            // there is no upstream port to point at.
            if (string.IsNullOrEmpty(systemTag) || string.IsNullOrEmpty(port))
            {
                return;
            }

            string vendorId;
            string productCode;
            string busAddress;

            // The upstream device is looked up by system tag anywhere below fdtNode; FindChild
            // returns null if no match exists, and then nothing is written.
            IProjectNode upstreamNode = FindChild(fdtNode.Children, systemTag);
            if (upstreamNode == null)
            {
                return;
            }

            // The found node is cast to IDtmProxy, so a project node that is not a DTM proxy
            // throws InvalidCastException here.
            TryGetDeviceIdentity((IDtmProxy)upstreamNode, out vendorId, out productCode, out busAddress);
            if (string.IsNullOrEmpty(vendorId) || string.IsNullOrEmpty(productCode))
            {
                return;
            }

            CreatePreferredPreviousPortElement(document, systemTag, port, vendorId, productCode, busAddress);
            fdtChild.SetParameters(document.ToString());
        }

        /// <summary>
        /// Appends an ecat:PreferredPreviousPort child under EtherCATDeviceIdentity carrying the
        /// five values as attributes: systemTag and busAddress in the fdt namespace, the others
        /// unqualified. If no EtherCATDeviceIdentity element is found, the document is left
        /// unchanged.
        /// </summary>
        private static void CreatePreferredPreviousPortElement(XDocument document, string systemTag, string port, string vendorId, string productCode, string busAddress)
        {
            if (document == null || document.Root == null)
            {
                throw new System.ArgumentNullException("document");
            }

            XNamespace fdt = document.Root.GetNamespaceOfPrefix("fdt");
            XNamespace ecat = document.Root.GetNamespaceOfPrefix("ecat");
            XElement element = GetElement(document.Root, "EtherCATDeviceIdentity");
            if (element != null)
            {
                //create and add new element
                element.Add(new XElement(ecat + "PreferredPreviousPort"));
                XElement preferedPort = GetElement(element, "PreferredPreviousPort");
                preferedPort.Add(new XAttribute(fdt + "systemTag", systemTag));
                preferedPort.Add(new XAttribute("port", port));
                preferedPort.Add(new XAttribute("vendorId", vendorId));
                preferedPort.Add(new XAttribute("productCode", productCode));
                preferedPort.Add(new XAttribute(fdt + "busAddress", busAddress));
            }
        }

        /// <summary>
        /// Each level's direct children are checked before descending, so a direct child with the
        /// tag wins over any deeper match. For example, with children [A, B], where B is tagged X
        /// and A has a grandchild tagged X, B is returned.
        /// </summary>
        private static IProjectNode FindChild(IEnumerable<IProjectNode> children, string dtmSystemTag)
        {
            // Materialized once because the sequence is enumerated twice below, first by
            // FirstOrDefault and then by Select.
            children = children.ToList();

            return children.FirstOrDefault(child => child.SystemTag == dtmSystemTag)
                ?? children.Select(child => FindChild(child.Children, dtmSystemTag)).FirstOrDefault(subChild => subChild != null);
        }

        /// <summary>
        /// Communication DTMs keep the defaults: vendorId and productCode "0", and busAddress
        /// empty. Otherwise busAddress comes from the DTM's own EtherCATDeviceIdentity XML, and the
        /// two IDs come from its first device identification entry, if there is one.
        /// </summary>
        private static void TryGetDeviceIdentity(IDtmProxy dtm, out string vendorId, out string productCode, out string busAddress)
        {
            vendorId = "0";
            productCode = "0";
            busAddress = string.Empty;

            if (dtm.DtmType == DtmType.Communication)
            {
                return;
            }

            var parameters = dtm.GetParametersAsString();
            var element = XDocument.Parse(parameters, LoadOptions.None).Root;
            if (element == null)
            {
                return;
            }

            var fdt = element.GetNamespaceOfPrefix("fdt");
            var ethercatDeviceIdentity = GetElement(element, "EtherCATDeviceIdentity");
            busAddress = GetAttributeValue(ethercatDeviceIdentity, fdt + "busAddress");

            if ((dtm.DeviceIdentifications.DeviceIdentificationList).Any())
            {
                vendorId = dtm.DeviceIdentifications.DeviceIdentificationList[0].IdManufacturer.Value;
                productCode = dtm.DeviceIdentifications.DeviceIdentificationList[0].IdTypeID.Value;
            }
        }
    }
}
