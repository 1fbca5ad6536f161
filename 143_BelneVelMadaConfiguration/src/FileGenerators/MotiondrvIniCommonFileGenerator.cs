/*
 * Adds the common motion driver INI to the MADA file model. The content comes from an existing
 * file on the controller or, failing that, from the first robot's kinematic parameters. On
 * firmware 9.0 or later the text is first stripped of the feed-forward driver section header line
 * and of the model controller entry line. Removal is line based: RemoveLinesFromContent finds each
 * occurrence, backs up to the start of its line and cuts to two characters past the term,
 * repeating until none is left. Nothing is added when neither source exists or the remaining text
 * is empty.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using System;
    using System.Linq;

    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.Parsing;

    public class MotiondrvIniCommonFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Section header whose line is removed for firmware 9.0 and later.
        /// </summary>
        private const string FeedforwardDriver = "[FEEDFORWARD_DRIVER]";

        /// <summary>
        /// Driver entry whose line, together with a semicolon directly in front of it, is removed
        /// for firmware 9.0 and later.
        /// </summary>
        private const string ModelControllerEntry = "MDL_CTL_DATA,MdlCtlDataDrv.o";

        private readonly IExternalFileProvider externalFileProvider;

        public MotiondrvIniCommonFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IExternalFileProvider externalFileProvider)
        : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
            this.externalFileProvider = externalFileProvider;
        }

        public void GenerateMadaFile()
        {
            var path = new FilePathProvider().GetPath(ConfigFiles.MotionDrvIniCommon);

            // Only the first robot found on the device controller is used; FirstOrDefault yields
            // null when there is none.
            var kinematicMachine = MadaServices.GetRobotsFromDeviceController(this.DeviceController).FirstOrDefault();
            var kinematicMachineParameters = this.ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, this.EnvironmentContext);

            string content;
            // An existing file on the controller takes precedence over the content stored in the
            // parameters.
            if (this.externalFileProvider.FileExists(this.DeviceController, path))
            {
                content = this.externalFileProvider.GetFileContent(this.DeviceController, path);
            }
            else if (kinematicMachineParameters.MotionDrvCommonContent.Exists)
            {
                content = kinematicMachineParameters.MotionDrvCommonContent.Value;
            }
            else
            {
                return; // Nothing to do
            }

            // Example: firmware 8.7 keeps the content unchanged, while 9.0 and above goes through
            // RemoveFeedForwardDriver.
            if (this.DeviceController.GetFirmwareVersion() >= new Version(9, 0))
            {
                content = this.RemoveFeedForwardDriver(content);
            }

            // If removal leaves an empty string, no file is added at all.
            if (!string.IsNullOrEmpty(content))
            {
                // The text is added as an untouched INI with a FromMc manifest at the path looked
                // up above.
                var file = new UntouchedMadaFile(content, FileType.Ini)
                               {
                                   Manifest =
                                       new BelneVel.Atoms.Device.ExternalFileManifest
                                           {
                                               ElementType =
                                                   "Config",
                                               ActionParameter =
                                                   path,
                                               AdditionType =
                                                   BelneVel
                                                       .Atoms
                                                       .Device
                                                       .ExternalFileAdditionType
                                                       .FromMc
                                           }
                               };

                this.MadaFileModel.AddFile(file);
            }
        }

        private string RemoveFeedForwardDriver(string content)
        {
            // Only the header line is removed here, not the lines that follow it.
            if (content.IndexOf(FeedforwardDriver, StringComparison.InvariantCulture) != -1)
            {
                content = this.RemoveLinesFromContent(content, FeedforwardDriver);
            }

            // Position is taken before removal, so the character before it is checked on the
            // original content.
            var position = content.IndexOf(ModelControllerEntry, StringComparison.InvariantCulture);
            if (position != -1)
            {
                // A semicolon before the entry is removed on its own; the rest of the content is kept.
                if (position > 0 && content[position - 1] == ';')
                {
                    // Dropping the semicolon shifts the entry one character left; this is harmless
                    // because RemoveLinesFromContent searches for it again.
                    content = content.Remove(position - 1, 1);
                }

                // Removes every line that contains the entry, not just the first one.
                content = this.RemoveLinesFromContent(content, ModelControllerEntry);
            }

            return content;
        }

        private string RemoveLinesFromContent(string content, string searchTerm)
        {
            // Each pass searches from the start again, and every removal shortens the content by
            // at least the term's length, so the loop ends.
            var position = content.IndexOf(searchTerm, StringComparison.InvariantCulture);
            while (position != -1)
            {
                // Walks left until just after the previous '\n' or reaches index 0, giving the
                // start of the line.
                var countBackUp = position;
                var continueSearch = true;
                while (continueSearch)
                {
                    if (countBackUp > 0 && content[countBackUp - 1] != '\n')
                    {
                        countBackUp--;
                    }
                    else
                    {
                        continueSearch = false;
                    }
                }

                // Example: for content "A\r\nXY\r\nB" and term "XY", position and countBackUp are
                // both 3 and removeLength is min(4, 5) = 4, so "XY\r\n" is cut, leaving "A\r\nB".
                // The Math.Min keeps the cut inside the string when the term is at or near the
                // end.
                var removeLength = Math.Min(position - countBackUp + searchTerm.Length + 2, content.Length - countBackUp);
                content = content.Remove(countBackUp, removeLength); // remove the line including \r\n
                position = content.IndexOf(searchTerm, StringComparison.InvariantCulture);
            }

            return content;
        }
    }
}
