/*
 * Exposes a catalog generation profile stored as XML as typed read-write settings. Load parses a
 * file, checks that the root is named Profile and wraps that root. Each property then reads or
 * writes a child element named after it and keeps the setting in that child's Value attribute;
 * ProfileName is the exception and uses the root's Name attribute. When the child is missing,
 * string getters give an empty string and struct getters their default, and enum getters parse the
 * stored name. Writes change only the in-memory tree.
 */
using System;
using System.IO;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.CatalogGeneration
{
    public class Profile
    {
        /// <summary>
        /// The root element of the loaded document; the properties read and write its children in
        /// place.
        /// </summary>
        private readonly XElement profileElement;

        /// <summary>
        /// Internal, so outside code obtains instances through Load.
        /// </summary>
        internal Profile(XElement profileElement)
        {
            this.profileElement = profileElement;
        }

        /// <summary>
        /// A missing element gives an empty string, which Enum.Parse rejects with an
        /// ArgumentException; the setter stores the enum name, which the getter parses back.
        /// </summary>
        public ActionType ActionType { get { return (ActionType)Enum.Parse(typeof(ActionType), GetValue("ActionType")); } set { this.SetValue("ActionType", value); } }
        /// <summary>
        /// A missing element reads as false through the struct GetValue.
        /// </summary>
        public bool AllowUnknownKinematics { get { return GetValue<bool>("AllowUnknownKinematics"); } set { this.SetValue("AllowUnknownKinematics", value); } }
        public string CatalogPath { get { return GetValue("CatalogPath"); } set { this.SetValue("CatalogPath", value); } }
        public CatalogType CatalogType { get { return (CatalogType)Enum.Parse(typeof(CatalogType), GetValue("CatalogType")); } set { this.SetValue("CatalogType", value); } }
        public string CatalogVersion { get { return GetValue("CatalogVersion"); } set { this.SetValue("CatalogVersion", value); } }
        public bool Convert2Zip { get { return GetValue<bool>("Convert2Zip"); } set { this.SetValue("Convert2Zip", value); } }
        public string DriveCatalogPath { get { return GetValue("DriveCatalogPath"); } set { this.SetValue("DriveCatalogPath", value); } }
        public string ExistingCatalogPath { get { return GetValue("ExistingCatalogPath"); } set { this.SetValue("ExistingCatalogPath", value); } }
        public string Krc4Directory { get { return GetValue("Krc4Directory"); } set { this.SetValue("Krc4Directory", value); } }
        public string KrcType { get { return GetValue("KrcType"); } set { this.SetValue("KrcType", value); } }
        public string KrcVersion { get { return GetValue("KrcVersion"); } set { this.SetValue("KrcVersion", value); } }
        public string MadaRootPath { get { return GetValue("MadaRootPath"); } set { this.SetValue("MadaRootPath", value); } }
        public string MotorFilesPath { get { return GetValue("MotorFilesPath"); } set { this.SetValue("MotorFilesPath", value); } }
        public bool OverrideExisting { get { return GetValue<bool>("OverrideExisting"); } set { this.SetValue("OverrideExisting", value); } }
        public bool Pinned { get { return GetValue<bool>("Pinned"); } set { this.SetValue("Pinned", value); } }
        public string ProductInformationDirectory { get { return GetValue("ProductInformationDirectory"); } set { this.SetValue("ProductInformationDirectory", value); } }
        /// <summary>
        /// Unlike the other settings, the name is an attribute on the root element itself, not a
        /// child element.
        /// </summary>
        public string ProfileName { get { return profileElement.GetAttributeValue("Name"); } set { profileElement.SetAttributeValue("Name", value); } }
        public string ServoFilesPath { get { return GetValue("ServoFilesPath"); } set { this.SetValue("ServoFilesPath", value); } }
        public string SupplyFilesPath { get { return GetValue("SupplyFilesPath"); } set { this.SetValue("SupplyFilesPath", value); } }
        public bool SuppressBackupOfExistingCatalog { get { return GetValue<bool>("SuppressBackupOfExistingCatalog"); } set { this.SetValue("SuppressBackupOfExistingCatalog", value); } }
        public string Vendor { get { return GetValue("Vendor"); } set { this.SetValue("Vendor", value); } }
        public bool WaitForKeyAfterRun { get { return GetValue<bool>("WaitForKeyAfterRun"); } set { this.SetValue("WaitForKeyAfterRun", value); } }
        public bool WaitForKeyAtTheBeginning { get { return GetValue<bool>("WaitForKeyAtTheBeginning"); } set { this.SetValue("WaitForKeyAtTheBeginning", value); } }
        public bool WaitForKeyOnEachError { get { return GetValue<bool>("WaitForKeyOnEachError"); } set { this.SetValue("WaitForKeyOnEachError", value); } }
        public bool WaitForKeyOnErrorsAfterRun { get { return GetValue<bool>("WaitForKeyOnErrorsAfterRun"); } set { this.SetValue("WaitForKeyOnErrorsAfterRun", value); } }
        public string FirmwareVersion { get { return GetValue("FirmwareVersion"); } set { this.SetValue("FirmwareVersion", value); } }
        public ControllerFirmwareType FirmwareType { get { return (ControllerFirmwareType)Enum.Parse(typeof(ControllerFirmwareType), GetValue("FirmwareType")); } set { this.SetValue("FirmwareType", value); } }
		public ControllerGenerationType ControllerGeneration { get { return (ControllerGenerationType)Enum.Parse(typeof(ControllerGenerationType), GetValue("ControllerGeneration")); } set { this.SetValue("ControllerGeneration", value); } }
		
		/// <summary>
		/// XDocument.Load throws for a missing file or malformed XML.
		/// </summary>
		public static Profile Load(string profilePath)
        {
            var profileDocument = XDocument.Load(profilePath);
            // Only the local name is compared, so a Profile root in any namespace is accepted; the
            // comparison is case-sensitive.
            if (profileDocument.Root != null && profileDocument.Root.Name.LocalName != "Profile")
                throw new InvalidDataException("Rootelement must be profile");

            return new Profile(profileDocument.Root);
        }

        public static void Save(Profile profile)
        {
        }

        /// <summary>
        /// String settings live in the child's Value attribute; a missing child gives an empty
        /// string.
        /// </summary>
        private string GetValue(string elementName)
        {
            var element = profileElement.Element(elementName);
            if (element != null)
                return element.GetAttributeValue("Value");

            return string.Empty;
        }

        /// <summary>
        /// The constraint limits this to value types such as bool; a missing child gives
        /// default(T), e.g. false.
        /// </summary>
        private T GetValue<T>(string elementName) where T : struct, IConvertible
        {
            var element = profileElement.Element(elementName);
            if (element != null)
                return element.GetAttributeValue<T>("Value");

            return default(T);
        }

        /// <summary>
        /// Creates the child on first write, appended after the existing children, and afterwards
        /// only updates its Value attribute, so each setting keeps a single element.
        /// </summary>
        private void SetValue<T>(string elementName, T value)
        {
            var element = profileElement.Element(elementName);
            if (element == null)
            {
                // XAttribute turns the value into text; bools become true or false, and enums
                // become their names.
                element = new XElement(elementName, new XAttribute("Value", value));
                profileElement.Add(element);
            }
            else
            {
                element.SetAttributeValue("Value", value);
            }
        }
    }

}
