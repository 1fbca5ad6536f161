using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Interfaces.EthernetIP;

namespace BelneVel.SignalConnection.Common.Synchronization
{
	/// <summary>
	///     Represents a set of helper methods for accessing DTM properties.
	/// </summary>
	public static class DtmHelper
	{
		/// <summary>
		///     Finds the EtherCAT schema namespace.
		/// </summary>
		public static readonly XNamespace EcatNameSpace = "x-schema:FDTEtherCATParameterSchema.xml";

		/// <summary>
		///     Finds the FDT schema namespace.
		/// </summary>
		public static readonly XNamespace FdtNameSpace = "x-schema:FDTDataTypesSchema.xml";

		/// <summary>
		///     Guid of the bus technology EtherCAT.
		/// </summary>
		public static readonly Guid EtherCATGuid = new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");

		/// <summary>
		///     Guid of the bus technology EtherNet/IP.
		/// </summary>
		public static readonly Guid EtherNetIpGuid = new Guid("7A4CAFF3-B89F-4E34-8832-04354DE4B77E");

		/// <summary>
		///     Guid of the bus technology Profinet.
		/// </summary>
		public static readonly Guid ProfinetGuid = new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD");

		/// <summary>
		///     Get the communication DTM from the DTM catalog.
		/// </summary>
		/// <param name="fdtContainer">The <see cref="ISyritiaFdtContainer" /> of the current FDT-Project.</param>
		/// <param name="communicationDtmName">The name of the communication DTM.</param>
		/// <param name="busGuid">The bus technology to check for.</param>
		/// <returns>The communication DTM if found, otherwise null.</returns>
		[CanBeNull]
		public static IDtmProxy GetCommunicationDtmFromCatalog([NotNull] ISyritiaFdtContainer fdtContainer, [NotNull] string communicationDtmName, Guid busGuid)
		{
			// Only a catalog entry that is a communication DTM with exactly one bus category
			// matching busGuid is accepted; an entry serving several buses is skipped even if one
			// of them matches. The first match by name wins.
			return fdtContainer.DtmCatalog.DtmTypes
				.FirstOrDefault(dtm => dtm.Name == communicationDtmName &&
					dtm.DtmType == DtmType.Communication &&
					dtm.BusCategories.Count == 1 && dtm.BusCategories[0].BusCategoryValue == busGuid);
		}

		/// <summary>
		///     Get the communication DTM from the FDT project.
		/// </summary>
		/// <param name="fdtContainer">The <see cref="ISyritiaFdtContainer" /> of the current FDT-Project.</param>
		/// <param name="communicationDtmName">The name of the communication DTM.</param>
		/// <param name="busGuid">The bus technology to check for.</param>
		/// <returns>The communication DTM if found, otherwise null.</returns>
		[CanBeNull]
		public static IDtmProxy GetCommunicationDtmFromProject([NotNull] ISyritiaFdtContainer fdtContainer, [NotNull] string communicationDtmName, Guid busGuid)
		{
			// Same rule as the catalog lookup, but searches only the direct children of the
			// project; OfType drops children that are not DTM proxies.
			return fdtContainer.Project.Children.OfType<IDtmProxy>()
				.FirstOrDefault(dtm => dtm.Name == communicationDtmName &&
					dtm.DtmType == DtmType.Communication &&
					dtm.BusCategories.Count == 1 && dtm.BusCategories[0].BusCategoryValue == busGuid);
		}

		/// <summary>
		///     Gets the device dtm from catalog.
		/// </summary>
		/// <param name="fdtContainer">The <see cref="ISyritiaFdtContainer" /> of the current FDT-Project.</param>
		/// <param name="busGuid">The bus technology to check for.</param>
		/// <param name="productCode">The productcode of the DTM.</param>
		/// <param name="vendorId">The vendorId of the DTM.</param>
		/// <returns>The device DTM if found, otherwise null.</returns>
		[CanBeNull]
		public static IDtmProxy GetDeviceDtmFromCatalog([NotNull] ISyritiaFdtContainer fdtContainer, Guid busGuid, uint productCode, uint vendorId)
		{
			return fdtContainer.DtmCatalog.DtmTypes.FirstOrDefault(dtm => IsExpectedDevice(dtm, busGuid, productCode, vendorId));
		}

		/// <summary>
		/// Matches vendor, product code, bus and, when the description carries one, the revision
		/// against the sub device type.
		/// </summary>
		[CanBeNull]
		public static IDtmProxy GetDeviceDtmFromCatalog(ISyritiaFdtContainer fdtContainer, IFieldBusDescription busDescription)
		{
			return fdtContainer.DtmCatalog.DtmTypes.FirstOrDefault(dtm => IsExpectedDevice(dtm, busDescription));
		}

		/// <summary>
		/// Throws on a null busDescription, because its members are read without a check.
		/// </summary>
		public static bool IsExpectedDevice(IProjectNode dtm, IFieldBusDescription busDescription)
		{
			return IsExpectedDevice(dtm, busDescription.BusCategoryValue, busDescription.ProductCode, busDescription.VendorId, busDescription.Revision);
		}

		/// <summary>
		/// A node that is not a DTM proxy is never a match; no revision check is made here.
		/// </summary>
		public static bool IsExpectedDevice(IProjectNode dtm, Guid busGuid, uint productCode, uint vendorId)
		{
			var proxy = dtm as IDtmProxy;
			return proxy != null && IsExpectedDevice(proxy, busGuid, productCode, vendorId);
		}

		public static bool IsExpectedDevice(IProjectNode dtm, Guid busGuid, uint productCode, uint vendorId, string revision)
		{
			var proxy = dtm as IDtmProxy;
			if (proxy == null)
			{
				return false;
			}
			// An empty or null revision means "any revision"; otherwise the proxy's SubDeviceType
			// must equal it exactly, case-sensitively.
			if (!String.IsNullOrEmpty(revision) && !proxy.SubDeviceType.Equals(revision))
			{
				return false;
			}
			return IsExpectedDevice(proxy, busGuid, productCode, vendorId);
		}

		/// <summary>
		/// Checks run cheapest first: bus category, DTM type, product code, and only then the XML
		/// parse for the vendor id.
		/// </summary>
		private static bool IsExpectedDevice(IDtmProxy dtmProxy, Guid busGuid, uint productCode, uint vendorId)
		{
			// The proxy may list several bus categories; one equal to busGuid is enough.
			if (dtmProxy.BusCategories.All(busCategory => busCategory.BusCategoryValue != busGuid))
			{
				return false;
			}
			if (dtmProxy.DtmType != DtmType.Generic && dtmProxy.DtmType != DtmType.Device)
			{
				return false;
			}
			// Compares ids numerically, so "0x1A", "#x1a" and "26" are equal to a product code of
			// 26. Throws if DeviceTypeId is not a parsable number.
			if (!DtmHelper.IsDtmIdEqual(dtmProxy.DeviceTypeId, productCode.ToString(CultureInfo.InvariantCulture)))
			{
				return false;
			}
			if (String.IsNullOrEmpty(dtmProxy.XmlDtmInfo))
			{
				return false;
			}
			// XmlDtmInfo must be well-formed XML, otherwise XDocument.Parse throws instead of
			// returning false.
			var xmlDDd = XDocument.Parse(dtmProxy.XmlDtmInfo);
			if (xmlDDd.Root == null)
			{
				return false;
			}
			// The vendor id is read from the root's manufacturerId attribute, which may be hex or
			// decimal.
			var vendorIdStr = xmlDDd.Root.Attribute("manufacturerId");
			if (vendorIdStr == null)
			{
				return false;
			}
			return DtmHelper.IsDtmIdEqual(vendorIdStr.Value, vendorId.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		///     Gets the EtherCAT device identity element.
		/// </summary>
		/// <param name="dtmProxy">The DTM proxy.</param>
		/// <returns>The identity element.</returns>
		public static XElement GetEtherCATDeviceIdentityElement([NotNull] IDtmProxy dtmProxy)
		{
			// The DTM must be initialized before its parameters can be read, so this call has to
			// come first.
			dtmProxy.ProjectNode.SyritiaFdtContainer.EnsureIsInitialized(dtmProxy);
			return GetEtherCATDeviceIdentityElement(dtmProxy.GetParametersAsString());
		}

		/// <summary>
		/// Returns null for null or empty input; non-empty input must hold exactly one identity
		/// element or an exception is thrown.
		/// </summary>
		public static XElement GetEtherCATDeviceIdentityElement(string parametersAsString)
		{
			if (String.IsNullOrEmpty(parametersAsString))
			{
				return null;
			}
			return GetEtherCATDeviceIdentityElement(XDocument.Parse(parametersAsString));
		}

		/// <summary>
		/// Accepts "0x" or "#x" prefixed hex (any case, surrounding whitespace allowed) or plain
		/// decimal. Example: " 0X1F " gives 31, "31" gives 31. Throws on null, on non-numeric text
		/// or on values above UInt32.MaxValue.
		/// </summary>
		public static uint NormalizeDtmId(string id)
		{
			id = id.ToLowerInvariant().Trim();
			// Plain decimal is parsed with the current culture.
			return id.StartsWith("0x") || id.StartsWith("#x")
				? UInt32.Parse(id.Substring(2), NumberStyles.AllowHexSpecifier)
				: UInt32.Parse(id);
		}

		/// <summary>
		/// Both ids must be parsable; a bad id throws instead of comparing unequal.
		/// </summary>
		public static bool IsDtmIdEqual(string id1, string id2)
		{
			return DtmHelper.NormalizeDtmId(id1) == DtmHelper.NormalizeDtmId(id2);
		}

		/// <summary>
		///     Gets all devices of an EtherNetIP DTM instance.
		/// </summary>
		/// <param name="dtm">The EtherNetIP DTM instance.</param>
		/// <returns>All child devices of the DTM as a list of properties.</returns>
		public static IList<IDictionary<string, object>> GetEtherNetIpDeviceInfos(IProjectNode dtm)
		{
			// The IDeviceInfo3 interface is tried first because it supplies the extra assembly and
			// safety fields; otherwise the plain IDeviceInfo path is used.
			var etherNetIpDeviceInfo = dtm.EncapsulatedObject as IDeviceInfo3;
			if (etherNetIpDeviceInfo != null)
			{
				var numberOfDevices = etherNetIpDeviceInfo.GetNumberOfDevices();

				var dict = new List<IDictionary<string, object>>((int)numberOfDevices);

				// Device indexes are 1-based and run up to and including numberOfDevices.
				for (uint i = 1; i <= numberOfDevices; i++)
				{
					string nodeName;
					uint deviceNumber;
					bool isActive;
					bool busErrorStatus;
					uint busErrorBitOffset;
					bool enableSafeIO;
					uint outputAssemblyNumber;
					uint outputByteSize;
					uint inputAssemblyNumber;
					uint inputByteSize;
					uint configurationAssemblyNumber;
					uint configurationByteSize;

					// Devices whose info cannot be read are skipped, so the list can be shorter
					// than numberOfDevices and the stored Index values can have gaps.
					if (etherNetIpDeviceInfo.GetDeviceInfo(i, out nodeName, out deviceNumber, out isActive, out busErrorStatus, out busErrorBitOffset, out enableSafeIO, out outputAssemblyNumber, out outputByteSize, out inputAssemblyNumber, out inputByteSize, out configurationAssemblyNumber, out configurationByteSize))
					{
						if (String.IsNullOrEmpty(nodeName))
						{
							// In this path a missing name is filled from the device number, while
							// the IDeviceInfo path below uses the loop index.
							nodeName = String.Format("Local Slave {0}", deviceNumber);
						}
						// The capacity of 6 is only an initial size; the dictionary grows to hold
						// all entries added.
						var dtmInfo = new Dictionary<string, object>(6);
						dtmInfo.Add("Index", i);
						dtmInfo.Add("DeviceName", nodeName);
						dtmInfo.Add("DeviceNumber", deviceNumber);
						dtmInfo.Add("IsActive", isActive);
						dtmInfo.Add("EnableBusErrorBit", busErrorStatus);
						dtmInfo.Add("BusErrorBitOffset", busErrorBitOffset);
						dtmInfo.Add("IsSafeDevice", enableSafeIO);
						dtmInfo.Add("OutputAssemblyNumber", outputAssemblyNumber);
						dtmInfo.Add("OutputByteSize", outputByteSize);
						dtmInfo.Add("InputAssemblyNumber", inputAssemblyNumber);
						dtmInfo.Add("InputByteSize", inputByteSize);
						dtmInfo.Add("ConfigurationAssemblyNumber", configurationAssemblyNumber);
						dtmInfo.Add("ConfigurationByteSize", configurationByteSize);
						dict.Add(dtmInfo);
					}
				}

				return dict;
			}

			var deviceInfo = dtm.EncapsulatedObject as IDeviceInfo;
			if (deviceInfo == null)
			{
				// An object with neither interface yields an empty list, never null.
				return new List<IDictionary<string, object>>(0);
			}

			var deviceCount = deviceInfo.GetNumberOfDevices();

			var deviceInfos = new List<IDictionary<string, object>>((int)deviceCount);

			for (uint i = 1; i <= deviceCount; i++)
			{
				string nodeName;
				uint deviceNumber;
				bool isActive;
				bool busErrorStatus;
				uint busErrorBitOffset;

				if (deviceInfo.GetDeviceInfo(i, out nodeName, out deviceNumber, out isActive, out busErrorStatus, out busErrorBitOffset))
				{
					if (String.IsNullOrEmpty(nodeName))
					{
						// The fallback name uses the 1-based index here, not deviceNumber.
						nodeName = String.Format("Local Slave {0}", i);
					}
					var dtmInfo = new Dictionary<string, object>(6);
					dtmInfo.Add("Index", i);
					dtmInfo.Add("DeviceName", nodeName);
					dtmInfo.Add("DeviceNumber", deviceNumber);
					dtmInfo.Add("IsActive", isActive);
					dtmInfo.Add("EnableBusErrorBit", busErrorStatus);
					dtmInfo.Add("BusErrorBitOffset", busErrorBitOffset);
					deviceInfos.Add(dtmInfo);
				}
			}

			return deviceInfos;
		}

		/// <summary>
		///     Gets the exported variables of a DTM instance.
		/// </summary>
		/// <param name="parametersAsString">The parameters as string.</param>
		/// <returns>The exported variables as a list of key value pairs.</returns>
		[CanBeNull]
		public static IDictionary<string, string> GetExportedVariables(string parametersAsString)
		{
			// Returns null both for empty input and when there is no ExportedVariables element; an
			// empty dictionary means the element exists but yields no usable entries.
			if (String.IsNullOrEmpty(parametersAsString))
			{
				return null;
			}
			var xmlDoc = XDocument.Parse(parametersAsString);

			var exportedVariablesElement = xmlDoc.Descendants("{x-schema:DTMParameterSchema.xml}ExportedVariables").FirstOrDefault();
			if (exportedVariablesElement == null)
			{
				return null;
			}

			// Abkürzung  FDT_1.2 StringData
			var exportedVariables = new Dictionary<string, string>(20);

			// Variables with an empty name are skipped, and on duplicate names the first one wins.
			foreach (var dtmVariableNode in exportedVariablesElement.Descendants(FdtNameSpace + "DtmVariable"))
			{
				var nameAttribute = dtmVariableNode.Attribute("name");
				if (nameAttribute != null && !String.IsNullOrEmpty(nameAttribute.Value) && !exportedVariables.ContainsKey(nameAttribute.Value))
				{
					// GAs (ENUMs) haben das StringData Element nicht und haben daher ein EnumeratorEntry
					var stringData = dtmVariableNode.Descendants(FdtNameSpace + "StringData").FirstOrDefault();
					if (stringData == null)
					{
						// Falls back to EnumeratorEntry when there is no StringData; a variable
						// with neither is skipped.
						stringData = dtmVariableNode.Descendants(FdtNameSpace + "EnumeratorEntry").FirstOrDefault();
						if (stringData == null)
						{
							continue;
						}
					}
					var stringAttribute = stringData.Attribute("string");
					if (stringAttribute == null)
					{
						// Mittlerweile kommen auch GV_ ENUM Elemente mit enumeratorEntry als Typ Knoten vor
						stringAttribute = stringData.Attribute("name");
						if (stringAttribute == null)
						{
							continue;
						}
					}
					exportedVariables.Add(nameAttribute.Value, stringAttribute.Value);
				}
			}
			return exportedVariables;
		}

		/// <summary>
		///     Gets the EtherCAT device identity element.
		/// </summary>
		/// <param name="xmlDoc">The XML document.</param>
		/// <returns>The identity element.</returns>
		/// <exception cref="InvalidOperationException">If there is more than one EtherCAT device identity element.</exception>
		/// <exception cref="ArgumentException">If there is no identity element.</exception>
		public static XElement GetEtherCATDeviceIdentityElement(XContainer xmlDoc)
		{
			// Exactly one identity element is required: none throws ArgumentException, more than
			// one throws InvalidOperationException.
			var identityElements = new List<XElement>(xmlDoc.Descendants(DtmHelper.EcatNameSpace + "EtherCATDeviceIdentity"));
			if (identityElements.Count < 1)
			{
				throw new ArgumentException();
			}
			if (identityElements.Count > 1)
			{
				throw new InvalidOperationException("DTM contains more than one Previous-Port on ECAT");
			}
			return identityElements[0];
		}
	}
}
