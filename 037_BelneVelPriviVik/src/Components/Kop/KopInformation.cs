/*
 * Holds everything the information window shows about one kop file. The constructor sets every
 * text to the Loading resource, the type to Loading, and each dependency list to a single
 * placeholder row. This lets the window bind to the object before the background load fills in
 * real values.
 */
namespace BelneVel.PriviVik.Components.Kop
{
    using BelneVel.AtomsServices.FileInfoProvider;
    using BelneVel.PriviVik.DataContracts;
    using BelneVel.PriviVik.Resources;
    using System.Collections.Generic;
    using System.IO;

    public class KopInformation : IInformation
    {
        public KopInformation()
        {
            Name = Resources.Loading;
            Version = Resources.Loading;
            Type = OptionType.Loading;
            WindowTitle = Resources.Loading;
            Customer = Resources.Loading;
            Creator = Resources.Loading;
            Contact = Resources.Loading;
            SupportedKrcVersions = Resources.Loading;
            Date = Resources.Loading;
            CreationTool = Resources.Loading;
            LastChangeTool = Resources.Loading;
            LastChangeDate = Resources.Loading;
            // Both placeholder rows carry IsInformation, the same flag used for the
            // no-dependencies rows, which marks them as message rows rather than real
            // dependencies.
            Dependencies = new List<KopFileInformationDependency> { new KopFileInformationDependency { Identifier = Resources.Loading, IsInformation = true } };
            PlatformDependencies = new List<KopFileInformationPlatformDependency> { new KopFileInformationPlatformDependency { PlatformVersion = Resources.Loading, IsInformation = true } };
        }

        /// <summary>
        /// Settable only inside this assembly; the constructor leaves it null.
        /// </summary>
        public string ClipboardText { get; internal set; }

        public string CreationTool { get; set; }

        public string Customer { get; set; }

        public string Date { get; set; }

        public FileInfo FileInfo { get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        public bool IsInvalidKopFile { get; set; }

        public string LastChangeDate { get; set; }

        public string LastChangeTool { get; set; }

        public string Name { get; set; }

        public string SupportedKrcVersions { get; set; }

        public string Version { get; set; }

        public OptionType Type { get; set; }

        public string WindowTitle { get; set; }

        public List<KopFileInformationDependency> Dependencies { get; set; }

        public List<KopFileInformationPlatformDependency> PlatformDependencies { get; set; }

        public string Creator { get; set; }

        public string Contact { get; set; }
    }
}
