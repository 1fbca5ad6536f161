using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// A group of motor and servo configuration files.
    /// </summary>
    public class MotorServoFileGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MotorServoFileGroup"/> class.
        /// </summary>
        /// <param name="motorId">The motor id of these files.</param>
        /// <param name="files">List of files grouped by their special case key.</param>
        /// <param name="unpairedMotorFiles">Subset of invalid motor files to specify concrete errors.</param>
        /// <param name="unpairedServoFiles">Subset of invalid servo files to specify concrete errors.</param>
        public MotorServoFileGroup(string motorId,
                                    IList<MotorServoFilePair> files,
                                    IList<MotorFile> unpairedMotorFiles,
                                    IList<ServoFile> unpairedServoFiles)
        {
            this.MotorId = motorId;
            this.Files = files;
            this.UnpairedMotorFiles = unpairedMotorFiles;
            this.UnpairedServoFiles = unpairedServoFiles;
        }

        /// <summary> Gets the special cases of this motor and all axis combinations of which it is a part. </summary>
        public IList<MotorServoFilePair> Files
        {
            get;
            private set;
        }

        /// <summary> Gets the short name of this motor </summary>
        public string MotorId
        {
            get;
            private set;
        }

        /// <summary> Subset of passed invalid motor files of this group. </summary>
        public IList<MotorFile> UnpairedMotorFiles
        {
            get;
            private set;
        }

        /// <summary> Subset of passed invalid servo files of this group. </summary>
        public IList<ServoFile> UnpairedServoFiles
        {
            get;
            private set;
        }

        /// <summary> Returns a <see cref="String"/> that represents this instance. </summary>
        /// <returns>A <see cref="String"/> that represents this instance. </returns>
        public override string ToString()
        {
            return this.MotorId;
        }
    }

    /// <summary>
    /// Special methods for creating tuples of a motor and its respective servo configuration file
    /// </summary>
    public static class MotorServoFileGrouping
    {
        /// <summary>
        /// Groups motor and servo configuration files of the same type (given by the motor names contained in the files)
        /// </summary>
        /// <param name="motorFiles">The motor files to group.</param>
        /// <param name="servoFiles">The servo files to group.</param>
        /// <param name="groups">On return Gets the motor file groups consisting either of a motor only, a servo only, or a motor-servo pair.</param>
        /// <param name="invalidMotorFiles">On return Gets the files where the version and/or motor ID could not be parsed.</param>
        /// <param name="invalidServoFiles">On return Gets the files where the version and/or motor ID could not be parsed.</param>
        public static void GroupFilesByMotor([NotNull] IEnumerable<MotorFile> motorFiles,
                                                [NotNull] IEnumerable<ServoFile> servoFiles,
                                                out IList<MotorServoFileGroup> groups,
                                                out IList<MotorFile> invalidMotorFiles,
                                                out IList<ServoFile> invalidServoFiles)
        {
            if (motorFiles == null)
            {
                throw new ArgumentNullException("motorFiles");
            }

            if (servoFiles == null)
            {
                throw new ArgumentNullException("servoFiles");
            }

            groups = new List<MotorServoFileGroup>();
            invalidMotorFiles = new List<MotorFile>();
            invalidServoFiles = new List<ServoFile>();

            // Motor IDs are grouped ignoring case, so "a01" and "A01" end up in the same group.
            Dictionary<string, List<MotorFile>> grouping = new Dictionary<string, List<MotorFile>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (MotorFile file in motorFiles)
            {
                // A negative version or a missing ID marks a file as unparseable, and it never
                // reaches pairing.
                if (file.MotorVersion < 0 || string.IsNullOrEmpty(file.MotorId))
                {
                    invalidMotorFiles.Add(file);
                    continue;
                }

                List<MotorFile> filesWithSameName;
                if (grouping.TryGetValue(file.MotorId, out filesWithSameName))
                {
                    filesWithSameName.Add(file);
                }
                else
                {
                    grouping.Add(file.MotorId, new List<MotorFile>(5) { file });
                }
            }

            Dictionary<string, List<ServoFile>> servoGrouping = new Dictionary<string, List<ServoFile>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (ServoFile file in servoFiles)
            {
                if (file.ServoVersion < 0 || string.IsNullOrEmpty(file.MotorId))
                {
                    invalidServoFiles.Add(file);
                    continue;
                }

                List<ServoFile> filesWithSameName;
                if (servoGrouping.TryGetValue(file.MotorId, out filesWithSameName))
                {
                    filesWithSameName.Add(file);
                }
                else
                {
                    servoGrouping.Add(file.MotorId, new List<ServoFile>(5) { file });
                }
            }

            // The union covers IDs seen on only one side, which are then reported as invalid
            // rather than grouped.
            var keys = grouping.Keys.Union(servoGrouping.Keys, StringComparer.InvariantCultureIgnoreCase);
            foreach (string key in keys)
            {
                List<MotorFile> motorsWithSameName;
                grouping.TryGetValue(key, out motorsWithSameName);

                List<ServoFile> servosWithSameName;
                servoGrouping.TryGetValue(key, out servosWithSameName);

                if (motorsWithSameName == null)
                {
                    // A servo whose motor ID has no motor file at all goes to the invalid list,
                    // not to a group.
                    foreach (ServoFile file in servosWithSameName)
                    {
                        invalidServoFiles.Add(file);
                    }

                    continue;
                }

                if (servosWithSameName == null)
                {
                    foreach (MotorFile file in motorsWithSameName)
                    {
                        invalidMotorFiles.Add(file);
                    }

                    continue;
                }

                // A group is created only when the ID has at least one motor file and at least one
                // servo file.
                groups.Add(CreateGroup(motorsWithSameName, servosWithSameName));
            }
        }

        /// <summary>
        /// Creates a group of a motor and its respective servo configuration file
        /// grouping the various special cases for the given motor.
        /// </summary>
        /// <param name="motorFiles">A list of motor files to group (all have the same name).</param>
        /// <param name="servoFiles">A list of servo files to group (all have the same name).</param>
        /// <returns>MotorServoFileTupleGroup. </returns>
        private static MotorServoFileGroup CreateGroup(
                                                       [NotNull]
                                                       IList<MotorFile> motorFiles,
                                                       [NotNull]
                                                       IList<ServoFile> servoFiles)
        {
            // The group takes the spelling of its first motor file's ID.
            string motorName = motorFiles.First().MotorId;

            List<MotorServoFilePair> files = new List<MotorServoFilePair>();
            List<MotorFile> unpairedMotorFiles = new List<MotorFile>();
            List<ServoFile> unpairedServoFiles = new List<ServoFile>();

            Dictionary<string, MotorFile> motorSpecialCasesSearchDictionary = new Dictionary<string, MotorFile>(motorFiles.Count);
            Dictionary<string, ServoFile> servoSpecialCasesSearchDictionary = new Dictionary<string, ServoFile>(servoFiles.Count);

            foreach (MotorFile motorFile in motorFiles)
            {
                // Files pair only when current, voltage, special case key and version all match,
                // e.g. "10;400;X;2" on both sides. The keys compare case-sensitively, unlike the
                // motor ID grouping.
                string key = string
                    .Format("{0};{1};{2};{3}", motorFile.Current, motorFile.Voltage, motorFile.SpecialCaseKey, motorFile.MotorVersion);

                // Duplicates of a key that is already taken stay unpaired; the first file seen for
                // that key is the one that can be paired.
                if (motorSpecialCasesSearchDictionary.ContainsKey(key))
                {
                    unpairedMotorFiles.Add(motorFile);
                    continue;
                }

                motorSpecialCasesSearchDictionary.Add(key, motorFile);
            }

            foreach (ServoFile servoFile in servoFiles)
            {
                string key = string
                    .Format("{0};{1};{2};{3}", servoFile.Current, servoFile.Voltage, servoFile.SpecialCaseKey, servoFile.ServoVersion);

                if (servoSpecialCasesSearchDictionary.ContainsKey(key))
                {
                    unpairedServoFiles.Add(servoFile);
                    continue;
                }

                servoSpecialCasesSearchDictionary.Add(key, servoFile);
            }

            var keys = motorSpecialCasesSearchDictionary.Keys.Union(servoSpecialCasesSearchDictionary.Keys);
            foreach (string key in keys)
            {
                MotorFile motorFile;
                motorSpecialCasesSearchDictionary.TryGetValue(key, out motorFile);

                ServoFile servoFile;
                servoSpecialCasesSearchDictionary.TryGetValue(key, out servoFile);

                // An unmatched key on either side is kept in the group's unpaired lists instead of
                // failing the whole group.
                if (motorFile == null)
                {
                    unpairedServoFiles.Add(servoFile);
                    continue;
                }

                if (servoFile == null)
                {
                    unpairedMotorFiles.Add(motorFile);
                    continue;
                }

                // The pair takes its key fields from the motor file; they equal the servo's fields
                // because the keys matched.
                MotorServoFilePair pair = new MotorServoFilePair(motorFile.Current, motorFile.Voltage, motorFile.SpecialCaseKey, motorFile, servoFile, motorFile.MotorVersion);
                files.Add(pair);
            }

            return new MotorServoFileGroup(motorName, files, unpairedMotorFiles, unpairedServoFiles);
        }
    }
}
