/*
 * Rewrites the controller's motiondrv.ini text to match the robot's controller type and the
 * conveyors present, then registers it as CopyAndInsertIfNotPresent. GenerateMadaFile takes the
 * text from the existing file on the controller, falls back to the robot's stored
 * MotionDrvContent, and stops if neither exists. Below firmware 9.0, the model-controller line is
 * toggled with a leading semicolon; from 9.0 on, lines are deleted outright.
 * RemoveLinesFromContent is the shared helper that deletes each line holding a search term. All
 * conveyor driver lines are deleted and then re-added under the base driver section.
 */
using System;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class MotiondrvIniFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// These texts are matched as plain substrings anywhere in the INI text, not parsed as INI
        /// sections or keys.
        /// </summary>
        private const string BaseDriver = "[BASE_DRIVER]";
        private const string ModelControllerEntry = "MDL_CTL_DATA,MdlCtlDataDrv.o";
        private const string FeedforwardDriver = "[FEEDFORWARD_DRIVER]";
        private const string ConveyorEntry = "mdrConveyor.o";
        private const string Conveyor6dEntry = "mdrConveyor_6D.o";
        private readonly IExternalFileProvider externalFileProvider;

        public MotiondrvIniFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory,
            IEnvironmentContext environmentContext, IExternalFileProvider externalFileProvider) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
            this.externalFileProvider = externalFileProvider;
        }

        public void GenerateMadaFile()
        {
            var pathProvider = new FilePathProvider();
            var motionDrvLocation = pathProvider.GetPath(ConfigFiles.MotionDrvIni);

            var robot = MadaServices.GetRobotsFromDeviceController(DeviceController).FirstOrDefault();
            var krcRobotParams = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(robot, EnvironmentContext);

            string originalContent;
            // An existing file on the controller takes precedence over the content stored in the
            // robot parameters.
            if (externalFileProvider.FileExists(DeviceController, motionDrvLocation))
            {
                originalContent = externalFileProvider.GetFileContent(DeviceController, motionDrvLocation);
            }
            else if (krcRobotParams.MotionDrvContent.Exists)
            {
                originalContent = krcRobotParams.MotionDrvContent.Value;
            }
            else
            {
                return;
            }

            var controllerType = krcRobotParams.ControlParameter.Value;

            var controllerTypeCorrector = new ControllerTypeCorrector();
            // The value is passed by ref, so the type used below is whatever the corrector leaves
            // in it.
            controllerTypeCorrector.Correct(robot, ref controllerType);

            // The index is taken once on the unmodified text and passed to the helpers; the 9.0
            // model path ignores it and searches again.
            var indexOfCtrlTypeEntry = originalContent.IndexOf(ModelControllerEntry, StringComparison.InvariantCulture);
            var adaptedContent = AdaptContentForControllerType(controllerType, originalContent, indexOfCtrlTypeEntry);

            //Remove any line entry possibly containing Conveyor drivers
            adaptedContent = RemoveLinesFromContent(adaptedContent, ConveyorEntry);
            adaptedContent = RemoveLinesFromContent(adaptedContent, Conveyor6dEntry);

            // A conveyor whose display name already appears anywhere in the text is not added
            // again.
            foreach (var conveyor in MadaServices.GetKinematicMachines(DeviceController))
            {
                if (!MadaServices.IsConveyor(conveyor))
                    continue;

                // The header is searched on every pass because each insertion shifts the text; a
                // missing [BASE_DRIVER] throws only when a conveyor exists.
                var sectionPosition = adaptedContent.IndexOf(BaseDriver, StringComparison.InvariantCulture);
                if (sectionPosition == -1)
                {
                    throw new ArgumentException("Section $0 not found in motiondrv.ini", BaseDriver);
                }

                var indexOfConveyor = adaptedContent.IndexOf(conveyor.DisplayName, StringComparison.InvariantCulture);
                if (indexOfConveyor == -1)
                {
                    // Each line goes right after the header, so later conveyors end up above
                    // earlier ones; for example, a plain conveyor named C1 adds the line
                    // C1,mdrConveyor.o.
                    adaptedContent = adaptedContent.Insert(sectionPosition + BaseDriver.Length, "\r\n" + conveyor.DisplayName + ","
                                                                                                 + (MadaServices.IsConveyor6D(conveyor) ? Conveyor6dEntry : ConveyorEntry));
                }
            }

            if (string.IsNullOrEmpty(adaptedContent))
            {
                return;
            }

            var manifest = new ExternalFileManifest
            {
                ElementType = "Config",
                ActionParameter = motionDrvLocation,
                AdditionType = ExternalFileAdditionType.CopyAndInsertIfNotPresent
            };
            var motiondrvIni = new UntouchedMadaFile(adaptedContent, FileType.Ini) { Manifest = manifest };
            MadaFileModel.AddFile(motiondrvIni);
        }

        
        /// <summary>
        /// Any controller type other than STANDARD or MODEL throws. On firmware before 9.0, MODEL
        /// requires a [FEEDFORWARD_DRIVER] section; from 9.0 on, the index of that section is
        /// passed instead of the model-line index.
        /// </summary>
        private string AdaptContentForControllerType(ControlParameterEnumKrc controllerType, string content, int indexOfCtrlTypeEntry)
        {
            switch (controllerType)
            {
                case ControlParameterEnumKrc.STANDARD:
                {
                    if (DeviceController.GetFirmwareVersion() < new Version(9, 0))
                    {
                        content = CreateStandardContent(indexOfCtrlTypeEntry, content);
                    }
                    else
                    {
                        content = CreateStandardContent90(indexOfCtrlTypeEntry, content);
                    }
                    break;
                }
                case ControlParameterEnumKrc.MODEL:
                {
                    var indexOfStandardEntry = content.IndexOf(FeedforwardDriver, StringComparison.InvariantCulture);

                    if (DeviceController.GetFirmwareVersion() < new Version(9, 0))
                    {
                        if (indexOfStandardEntry == -1)
                        {
                            throw new ArgumentException("Section [FEEDFORWARD_DRIVER] not found in motiondrv.ini");
                        }
                        content = CreateModelContent(indexOfCtrlTypeEntry, content);
                    }
                    else
                    {
                        content = CreateModelContent90(indexOfStandardEntry, content);
                    }
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return content;
        }


        /// <summary>
        /// Comments out the model entry by inserting ';' right before it, so
        /// MDL_CTL_DATA,MdlCtlDataDrv.o becomes ;MDL_CTL_DATA,MdlCtlDataDrv.o. An absent entry, or
        /// one already preceded by ';', is returned unchanged.
        /// </summary>
        private static string CreateStandardContent(int indexOfCtrlTypeEntry, string content)
        {
            if (indexOfCtrlTypeEntry == -1)
            {
                // No changes needed, already standard controller type
                return content;
            }
            if (content.Substring(indexOfCtrlTypeEntry - 1, 1) == ";")
            {
                // No changes needed, already standard controller type
                return content;
            }
            content = content.Insert(indexOfCtrlTypeEntry, ";");
            return content;
        }

        /// <summary>
        /// Undoes CreateStandardContent: a ';' right before the model entry is removed so the entry
        /// becomes active again. If the entry is absent, the lines holding [FEEDFORWARD_DRIVER] are
        /// deleted instead.
        /// </summary>
        private string CreateModelContent(int indexOfCtrlTypeEntry, string content)
        {
            if (indexOfCtrlTypeEntry == -1)
            {
                content = RemoveLinesFromContent(content, FeedforwardDriver);
                return content;
            }
            if (content.Substring(indexOfCtrlTypeEntry - 1, 1) == ";")
            {
                content = content.Remove(indexOfCtrlTypeEntry - 1, 1);
            }
            return content;
        }

        /// <summary>
        /// From 9.0 on, model control deletes the [FEEDFORWARD_DRIVER] line and then the model
        /// controller line, whether it is commented out or not.
        /// </summary>
        private 
            string CreateModelContent90(int indexOfSection, string content)
        {
            if(indexOfSection != -1)
            {
                content = RemoveLinesFromContent(content, FeedforwardDriver);
            }
            var indexOfM = content.IndexOf(ModelControllerEntry, StringComparison.InvariantCulture);
            if(indexOfM != -1)
            {
                // indexOfM is checked before the removal, so it reads the content as it is before
                // the line is gone.
                if(content[indexOfM - 1] == ';')
                {
                    // Dropping the ';' shifts the line by one character, but
                    // RemoveLinesFromContent searches afresh, so the line is still found.
                    content = content.Remove(indexOfM - 1, 1);
                }
                content = RemoveLinesFromContent(content, ModelControllerEntry);
            }
            return content;
        }

        /// <summary>
        /// From 9.0 on, standard control deletes the model lines, but only when the index found
        /// them in the unmodified text, and then the [FEEDFORWARD_DRIVER] line.
        /// </summary>
        private string CreateStandardContent90(int indexOfCtrlTypeEntry, string content)
        {
            if(indexOfCtrlTypeEntry != -1)
            {
                content = RemoveLinesFromContent(content, ModelControllerEntry);
            }
            var indexOfFf = content.IndexOf(FeedforwardDriver, StringComparison.InvariantCulture);
            if(indexOfFf != -1)
            {
                content = RemoveLinesFromContent(content, FeedforwardDriver);
            }
            return content;
        }

        /// <summary>
        /// Repeatedly finds the first match, walks back to the line start, and removes from there
        /// through the term plus two characters, capped at the end of the text; the two extra
        /// characters cover a \r\n right after the term. Example: in "A\r\nC1,mdrConveyor.o\r\nB"
        /// with term mdrConveyor.o, removal starts at 3 and spans 3+13+2 = 18 characters, which
        /// leaves "A\r\nB".
        /// </summary>
        private string RemoveLinesFromContent(string content, string searchTerm)
        {
            var indexOfTerm = content.IndexOf(searchTerm, StringComparison.InvariantCulture);
            while (indexOfTerm != -1)
            {
                var indexOfLf = indexOfTerm;
                var runLoop = true;
                //find record start
                while (runLoop)
                {
                    // Stops at index 0 or just after a '\n', so indexOfLf ends at the start of the
                    // line that holds the term.
                    if (indexOfLf <= 0 || content[indexOfLf - 1] == '\n')
                    {
                        runLoop = false;
                    }
                    else
                    {
                        indexOfLf--;
                    }
                }
                //remove record including whitespace and cr lf
                content = content.Remove(indexOfLf, Math.Min(((indexOfTerm - indexOfLf) + searchTerm.Length) + 2, content.Length - indexOfLf));
                //next record
                indexOfTerm = content.IndexOf(searchTerm, StringComparison.InvariantCulture);
        }
            return content;
        }
    }
}
