/*
 * Completes a KopInformation from the option description in a kop archive's catalog: installation
 * type, dependency rows, creator, contact, and the creation and last-change tool data.
 */
namespace BelneVel.PriviVik.Components.Kop
{
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.FileInfoProvider;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.PriviVik.Contracts;
    using BelneVel.PriviVik.DataContracts;
    using BelneVel.PriviVik.Resources;
    using System.Linq;

    public class KopFileInformationProvider : IKopFileInformationProvider
    {
        public void FillKopInformation(ZipFile zip, KopInformation kopInformation)
        {
            IOptionDescription option = KopFileAccess.GetOptionDescription(zip);

            // Manual remains the type when no catalog option is found; the dependency, creator and
            // contact fields then keep their earlier values.
            kopInformation.Type = OptionType.Manual;

            if (option != null)
            {
                kopInformation.Type = option.GetOptionInstallationType();
                // ToList builds the lazy rows once here, instead of on each later enumeration of
                // the lists.
                kopInformation.Dependencies = KopFileAccess.GetKopFileInfoDependencies(option.AllDependencies).ToList();
                kopInformation.PlatformDependencies = KopFileAccess.GetKopFileInformationPlatformDependencies(option.GetPlatformDependencies()).ToList();
                // Creator is derived from the option together with the Customer already stored, so
                // Customer must be filled before this call.
                kopInformation.Creator = option.GetDisplayedCreator(kopInformation.Customer);
                kopInformation.Contact = option.GetContact();
            }

            var fileInformation = option.GetKopFileInformation();

            if (fileInformation == null)
            {
                kopInformation.Date = Resources.NoToolInformationAvailable;
                kopInformation.CreationTool = Resources.NoToolInformationAvailable;
                kopInformation.LastChangeDate = Resources.NoToolInformationAvailable;
                kopInformation.LastChangeTool = Resources.NoToolInformationAvailable;
                return;
            }

            // Dates use the current culture's short date format, and each tool field reads as the
            // tool name, a space, then the version.
            kopInformation.Date = fileInformation.CreationTool.Date.ToShortDateString();
            kopInformation.CreationTool = string.Format("{0} {1}", fileInformation.CreationTool.Tool, fileInformation.CreationTool.Version);
            kopInformation.LastChangeDate = fileInformation.LastModifiedTool.Date.ToShortDateString();
            kopInformation.LastChangeTool = string.Format("{0} {1}", fileInformation.LastModifiedTool.Tool, fileInformation.LastModifiedTool.Version);
        }
    }
}
