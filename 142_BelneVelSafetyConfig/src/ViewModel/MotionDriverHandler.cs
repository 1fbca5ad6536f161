/*
 * Reads and edits the BRAKE_TEST entry of a motiondrv.ini driver file and mirrors it into a
 * controller property. An instance built from a file path works on that file on disk:
 * EnableBrakeTests and DisableBrakeTests rewrite the entry in the [OTHER_DRIVER] section through
 * Modify. An instance built from an object store works on the controller: BackToModel reads the
 * ini from the controller's archive and sets BrakeTestSettings/BrakeTestEnabled, and
 * IsBrakeTestForced reads it back. Each constructor sets only the fields its own methods use, so
 * the other group's methods find their path or store null.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;

namespace BelneVel.SafetyConfig.ViewModel
{
    using BelneVel.SafetyConfig.Common;

    [ExcludeFromAutomaticTest]
    public class MotionDriverHandler : IMotionDriverHandler
    {
        #region Fields

        /// <summary>
        /// Matches a commented-out entry anywhere in the line, in any letter case: optional
        /// whitespace, a semicolon, then BRAKE_TEST.
        /// </summary>
        private static readonly Regex CommentedBrakeTestRegex = new Regex(
            @"\s*;\s*BRAKE_TEST",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Because it is not anchored, this also matches commented lines, so IsBrakeTestConfigured
        /// must test CommentedBrakeTestRegex first.
        /// </summary>
        private static readonly Regex NotCommentedBrakeTestRegex = new Regex(
            @"\s*BRAKE_TEST",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        private const string notCommentedBrakeTestRegExString = @"\s*BRAKE_TEST";
        /// <summary>
        /// Matches both the enabled and the commented form of the entry, with the optional
        /// semicolon captured in the Comment group. Unlike the static patterns, it is
        /// case-sensitive.
        /// </summary>
        private const string brakeTest = @"\s*(?<Comment>;)?\s*(?<key>BRAKE_TEST)\s*,\s*(?<DriveName>mdrBrakeTest.o)";
        private const string brakeTestEnabled = "BRAKE_TEST,mdrBrakeTest.o";
        private const string brakeTestDisabled = ";BRAKE_TEST,mdrBrakeTest.o";
        private const string section = @"\s*\[OTHER_DRIVER\]\s*";
        private readonly INamedDomainModule controller;
        private readonly IObjectStore objectStore;
        private readonly string targetPathToFile;
        private readonly Regex brakeTestPattern = new Regex(brakeTest);
        private readonly Regex sectionPattern = new Regex(section);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Throws when the path has no extension, or when the file is missing and fileMustExist is
        /// true. Otherwise a missing file is created from the embedded default motiondrv.ini, so
        /// Modify has a file to read.
        /// </summary>
        public MotionDriverHandler(INamedDomainModule controller, string targetPathToFile, bool fileMustExist = false)
        {
            this.controller = controller;
            this.targetPathToFile = targetPathToFile;

            var fileInfo = new FileInfo(targetPathToFile);
            if (string.IsNullOrEmpty(fileInfo.Extension))
            {
                throw new ArgumentException("Filename has to have an extension");
            }

            if (File.Exists(targetPathToFile) == false)
            {
                if (fileMustExist)
                {
                    throw new ArgumentException("File must exist");
                }

                ManifestResources.ExtractEmbeddedFile(GetType().Assembly, "motiondrv.ini", targetPathToFile);
            }
        }

        public MotionDriverHandler(IObjectStore objectStore, INamedDomainModule controller)
        {
            this.objectStore = objectStore;
            this.controller = controller;
        }

        #endregion Constructors

        #region Fields

        private const string BrakeTestEntryName = "BRAKE_TEST";
        private const string MotionDrvIniFilePath = @"Config\User\Common\MotionDrivers\motiondrv.ini";

        private const string BrakeTestEnabledControllerPath = "BrakeTestSettings/BrakeTestEnabled";

        #endregion Fields

        #region Methods

        /// <summary>
        /// Only ever sets the property to true. Does nothing when the property already exists or
        /// safe operation is enabled, so an existing setting is not overwritten here. If the
        /// archive file is missing, it logs and returns.
        /// </summary>
        public void BackToModel(bool safeOperationEnabled)
        {
            if (HaveBrakeTestProperty() || safeOperationEnabled)
            {
                return;
            }

            var motionDrvIni = ExternalFilesUtilities.GetArchiveFile(
                objectStore as IArchiveFolder,
                MotionDrvIniFilePath,
                controller);
            if (!motionDrvIni.Exists)
            {
                Log($"motiondrv.ini file not found at {motionDrvIni.FullName}");
                return;
            }

            if (ShouldExecuteBrakeTest(motionDrvIni))
            {
                SetBrakeTestProperty(controller, true);
            }
        }

        public void DisableBrakeTests()
        {
            Modify(false);
        }

        public void EnableBrakeTests()
        {
            Modify(true);
        }

        public bool IsBrakeTestForced()
        {
            if (!HaveBrakeTestProperty())
            {
                return false;
            }

            return controller.PropertiesRoot.GetValue<bool>(BrakeTestEnabledControllerPath);
        }

        /// <summary>
        /// Once a line containing OTHER_DRIVER is seen, the flag stays set, so every later line is
        /// checked, including the header itself. The first BRAKE_TEST line decides the result:
        /// '[OTHER_DRIVER]' followed by ';BRAKE_TEST,mdrBrakeTest.o' gives false, and the same line
        /// without the semicolon gives true. If there is no such line, the result is false.
        /// Disposing the reader closes the passed stream.
        /// </summary>
        private static bool IsBrakeTestConfigured(Stream iniStream)
        {
            using (var reader = new StreamReader(iniStream))
            {
                string currentLine;
                var currentSectionIsBrakeTest = false;

                while ((currentLine = reader.ReadLine()) != null)
                {
                    currentSectionIsBrakeTest |= currentLine.Contains("OTHER_DRIVER");

                    if (currentSectionIsBrakeTest == false)
                    {
                        continue;
                    }

                    if (CommentedBrakeTestRegex.IsMatch(currentLine))
                    {
                        return false;
                    }

                    if (NotCommentedBrakeTestRegex.IsMatch(currentLine))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static void Log(string message)
        {
            DebugLogger.WriteInfo("General", message);
        }

        private static bool ShouldExecuteBrakeTest(IArchiveFile motionDrvIni)
        {
            using (var iniStream = motionDrvIni.OpenRead())
            {
                if (IsBrakeTestConfigured(iniStream) == false)
                {
                    return false;
                }
            }

            return true;
        }

        private bool HaveBrakeTestProperty()
        {
            if ((controller == null) || (controller.PropertiesRoot == null))
            {
                return false;
            }

            return controller.PropertiesRoot.ContainsProperty(BrakeTestEnabledControllerPath);
        }

        /// <summary>
        /// Rewrites the whole file so that one BRAKE_TEST entry remains, in the requested state.
        /// Entries before the section header are blanked, the first entry after it is replaced with
        /// the enabled or commented line, and later ones are blanked; blanked lines stay in the
        /// file as empty lines. Example: '[OTHER_DRIVER]' then 'FOO,x.o' with no entry gets
        /// 'BRAKE_TEST,mdrBrakeTest.o' inserted at index 1 when enabling.
        /// </summary>
        private void Modify(bool enableBrakeTest)
        {
            var lines = File.ReadAllLines(targetPathToFile).ToList();
            var sectionLine = -1;
            var currentSectionIsBrakeTest = false;
            var brakeTestConfigured = false;

            for (var i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                if (line == null)
                {
                    break;
                }

                // This check runs before the section check, so once an entry has been rewritten,
                // every further match is blanked.
                if (brakeTestConfigured && brakeTestPattern.IsMatch(line))
                {
                    lines[i] = string.Empty;
                    continue;
                }

                if (currentSectionIsBrakeTest == false)
                {
                    if (brakeTestPattern.Match(line).Success)
                    {
                        lines[i] = string.Empty;
                        continue;
                    }

                    // The flag is never reset, so lines in any later section also count as inside
                    // [OTHER_DRIVER].
                    currentSectionIsBrakeTest = sectionPattern.IsMatch(line);

                    if (currentSectionIsBrakeTest)
                    {
                        sectionLine = i;
                    }

                    continue;
                }

                // section is found already
                // brake test entry intended to modify
                if (brakeTestPattern.Match(line).Success)
                {
                    lines[i] = enableBrakeTest ? brakeTestEnabled : brakeTestDisabled;
                    brakeTestConfigured = true;
                }
            }

            if (brakeTestConfigured == false)
            {
                // No header was found, so the section and the entry are appended at the end of the
                // file.
                if (sectionLine < 0)
                {
                    lines.Add("[OTHER_DRIVER]");
                    lines.Add(enableBrakeTest ? brakeTestEnabled : brakeTestDisabled);
                }
                else
                {
                    lines.Insert(sectionLine + 1, enableBrakeTest ? brakeTestEnabled : brakeTestDisabled);
                }
            }

            File.WriteAllLines(targetPathToFile, lines.ToArray());
        }

        /// <summary>
        /// The value is set inside an OsTrans scope on the object store, and EndUpdate is called
        /// before the transaction is disposed. This needs the object-store constructor, because
        /// objectStore is null otherwise.
        /// </summary>
        private void SetBrakeTestProperty(INamedDomainModule deviceController, bool targetValue)
        {
            using (var transaction = new OsTrans(objectStore, "ActivateBrakeTest"))
            {
                deviceController.PropertiesRoot.SetValue(BrakeTestEnabledControllerPath, targetValue);
                transaction.EndUpdate();
            }
        }

        #endregion Methods
    }
}
