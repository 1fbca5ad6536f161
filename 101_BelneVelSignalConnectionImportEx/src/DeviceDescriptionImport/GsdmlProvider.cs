/*
 * Reads GSDML (PROFINET XML) device descriptions through the ISO15745Profile model. The provider
 * passes its namespaced root element name to XmlDeviceDescriptionProvider. It also overrides the
 * file-path methods to load the profile itself, and the XDocument overloads throw
 * NotSupportedException. GetDevices makes one Device per device access point, with names resolved
 * from the primary language's texts. GetReferencedFiles finds graphic files next to the source
 * file by their base name.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    internal class GsdmlProvider : XmlDeviceDescriptionProvider
    {
        public GsdmlProvider() : base("{http://www.profibus.com/GSDML/2003/11/DeviceProfile}ISO15745Profile")
        {
        }

        /// <summary>
        /// Imported GSDML files go into a "GSDML" subfolder of LandaliaDtmBasePath, whatever the
        /// source path.
        /// </summary>
        public override string BasePath => Path.Combine(LandaliaDtmBasePath, "GSDML");

        /// <summary>
        /// Vendor, device ID and product family are read once and shared by every access point. The
        /// list is empty if there are no access points.
        /// </summary>
        public override IList<Device> GetDevices(string filePath)
        {
            ISO15745Profile profile = ISO15745Profile.LoadFromFile(filePath);

            IProfileBody profileBody = profile.ProfileBody;
            IDeviceIdentity identity = profileBody.DeviceIdentity;

            uint deviceId = identity.DeviceId;
            string vendorName = identity.VendorName.Value;
            string productFamily = profile.ProfileBody.DeviceFunction.Family.ProductFamily;

            List<Device> deviceList = new List<Device>();
            foreach (IDeviceAccessPointItem deviceAccessPointItem in profile.ProfileBody.ApplicationProcess.DeviceAccessPointList)
            {
                // Formatted with the invariant culture so the text does not depend on the
                // machine's locale.
                string ipNumberString = deviceAccessPointItem.ModuleIdentNumber.ToString(CultureInfo.InvariantCulture);
                string localizedModuleName = GetLocalizedModuleName(deviceAccessPointItem.ModuleInfo, profile.ProfileBody.ApplicationProcess.ExternalTexts.PrimaryLanguage.Texts);
                string localizedCategoryName = GetLocalizedCategoryName(deviceAccessPointItem.ModuleInfo, profile.ProfileBody.ApplicationProcess.Categories, profile.ProfileBody.ApplicationProcess.ExternalTexts.PrimaryLanguage.Texts);
                // For example, family "IO", category "Couplers" and module "X" give "IO Couplers
                // X"; with no category the result is "IO X".
                string featureString = localizedCategoryName == null
                    ? $"{productFamily} {localizedModuleName}"
                    : $"{productFamily} {localizedCategoryName} {localizedModuleName}";

                string name = deviceAccessPointItem.ModuleInfo.ToString();
                // Only the file name, not the full path, is stored with each device.
                Device newDevice = new Device(identity.VendorId, deviceId, ipNumberString, vendorName, featureString, name, Path.GetFileName(filePath));
                deviceList.Add(newDevice);
            }

            return deviceList;
        }

        /// <summary>
        /// The profile is loaded so its graphics list can be read.
        /// </summary>
        public override IEnumerable<ReferencedFile> GetReferencedFiles(string filePath)
        {
            ISO15745Profile profile = ISO15745Profile.LoadFromFile(filePath);

            string basePath = null;
            // The source file's folder is used as the folder to search.
            if ((File.GetAttributes(filePath) & FileAttributes.Directory) != FileAttributes.Directory)
            {
                basePath = Path.GetDirectoryName(filePath);
            }

            List<ReferencedFile> referencedFileList = new List<ReferencedFile>();
            foreach (IGraphic profileGraphic in profile.ProfileBody.ApplicationProcess.Graphics)
            {
                // The pattern "{name}.*" matches any extension, so one graphic can add several
                // files, for example both Logo.bmp and Logo.png.
                string[] files = Directory.GetFiles(basePath,
                    string.Format(CultureInfo.InvariantCulture, "{0}.*", profileGraphic.GraphicFile));
                if (files.Any())
                {
                    // Only file names are stored, not full paths.
                    referencedFileList.AddRange(files.Select(x => new ReferencedFile(Path.GetFileName(x), false)));
                }
            }

            return referencedFileList;
        }

        public override string GetTargetPath(string path)
        {
            return BasePath;
        }

        /// <summary>
        /// This provider always works from the file path, so the document-based overloads of the
        /// base class are not supported.
        /// </summary>
        protected override IList<Device> GetDevices(XDocument document)
        {
            throw new NotSupportedException();
        }

        protected override IEnumerable<ReferencedFile> GetReferencedFiles(XDocument document)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null if the module has no category reference or if categories or texts are
        /// missing.
        /// </summary>
        private static string GetLocalizedCategoryName(IModuleInfo moduleInfo, IEnumerable<ICategory> categories, IEnumerable<IText> translatedTexts)
        {
            if (moduleInfo?.CategoryRef == null)
            {
                return null;
            }

            if (categories == null)
            {
                return null;
            }

            if (translatedTexts == null)
            {
                return null;
            }

            string result = null;
            // Matches the category by ID, then its text by text ID. If more than one text matches,
            // the last one wins; with no match the result stays null.
            foreach (IText translatedText in categories
                .Where(category => category.Id == moduleInfo.CategoryRef).
                SelectMany(category => translatedTexts.Where(translatedText => category.TextId == translatedText.TextId)))
            {
                result = translatedText.Value;
            }

            return result;
        }

        /// <summary>
        /// Looks up the module's name text by ID, and the last match wins. Returns null if there is
        /// no match or no texts.
        /// </summary>
        private static string GetLocalizedModuleName(IModuleInfo moduleInfo, IEnumerable<IText> translatedTexts)
        {
            if (moduleInfo == null || translatedTexts == null)
            {
                return null;
            }

            string result = null;
            foreach (IText translatedText in translatedTexts.Where(
                translatedText => translatedText.TextId == moduleInfo.Name.TextId))
            {
                result = translatedText.Value;
            }

            return result;
        }
    }
}
