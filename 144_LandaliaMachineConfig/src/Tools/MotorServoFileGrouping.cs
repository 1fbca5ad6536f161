/*
 * Sorts motor and servo files into groups by id, then pairs each motor with the servo whose type,
 * current, voltage, special variant and version all match. Each file first passes a validity
 * check, and files that fail are collected as invalid. Valid files are bucketed by id, ignoring
 * case. An id found on only one side sends all its files to the invalid lists. Ids found on both
 * sides form a group through CreateGroup, where files without an exact match stay unpaired inside
 * that group.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Files;
    using IO = System.IO;
    using StringComparer = System.StringComparer;

    public static class MotorServoFileGrouping
    {
        /// <summary>
        /// Takes every file in the top level of each directory, with no recursion and no filtering
        /// by extension.
        /// </summary>
        public static MotorServoFileGroups Group(string motorFileDirectory, string servoFileDirectory)
            => Group(GetMotorFiles(motorFileDirectory), GetServoFiles(servoFileDirectory));

        public static MotorServoFileGroups Group(IEnumerable<MotorFile> motorFiles, IEnumerable<ServoFile> servoFiles)
        {
            if (motorFiles == null) throw new ArgumentNullException(nameof(motorFiles));
            if (servoFiles == null) throw new ArgumentNullException(nameof(servoFiles));

            var groups = new List<MotorServoFileGroup>();
            var invalidMotorFiles = new List<MotorFile>();
            var invalidServoFiles = new List<ServoFile>();

            var validMotors = new Dictionary<string, List<MotorFile>>(StringComparer.InvariantCultureIgnoreCase);
            FillMotorDictionary(motorFiles, invalidMotorFiles, validMotors);

            var validServos = new Dictionary<string, List<ServoFile>>(StringComparer.InvariantCultureIgnoreCase);
            FillServoDictionary(servoFiles, invalidServoFiles, validServos);

            // Union uses the same case-insensitive comparer, so each id is visited once even if
            // motor and servo files spell it with different casing.
            foreach (var id in validMotors.Keys.Union(validServos.Keys, StringComparer.InvariantCultureIgnoreCase))
            {
                validMotors.TryGetValue(id, out var motors);
                validServos.TryGetValue(id, out var servos);

                // An id with servos but no motors sends those servo files to the invalid list
                // rather than into a group.
                if (motors == null)
                {
                    if (servos != null)
                    {
                        foreach (var servo in servos)
                        {
                            invalidServoFiles.Add(servo);
                        }
                    }
                    continue;
                }

                // The mirror case: motors without any servo of the same id become invalid motor
                // files.
                if (servos == null)
                {
                    foreach (var motor in motors)
                    {
                        invalidMotorFiles.Add(motor);
                    }
                    continue;
                }

                groups.Add(CreateGroup(motors, servos));
            }

            return new MotorServoFileGroups(groups, invalidMotorFiles, invalidServoFiles);
        }

        private static IEnumerable<ServoFile> GetServoFiles(string servoFileDirectory)
            => IO.Directory.GetFiles(servoFileDirectory).Select(file => new ServoFile(file));

        private static IEnumerable<MotorFile> GetMotorFiles(string motorFileDirectory)
            => IO.Directory.GetFiles(motorFileDirectory).Select(file => new MotorFile(file));

        private static void FillServoDictionary(IEnumerable<ServoFile> servoFiles, List<ServoFile> invalidServoFiles, Dictionary<string, List<ServoFile>> validServos)
        {
            foreach (var servoFile in servoFiles)
            {
                // A file is invalid if its version is negative, its id is null or empty, or its
                // servo type is Undefined. Example: version -1 is rejected even with a good id.
                if ((servoFile.Version < 0) || string.IsNullOrEmpty(servoFile.Id) || (servoFile.ServoType == Model.ServoType.Undefined))
                {
                    invalidServoFiles.Add(servoFile);
                    continue;
                }

                // Files whose ids match, ignoring case, accumulate in one list in input order.
                if (validServos.TryGetValue(servoFile.Id, out var list))
                {
                    list.Add(servoFile);
                }
                else
                {
                    validServos.Add(servoFile.Id, new List<ServoFile>(5) { servoFile });
                }
            }
        }

        private static void FillMotorDictionary(IEnumerable<MotorFile> motorFiles, List<MotorFile> invalidMotorFiles, Dictionary<string, List<MotorFile>> validMotors)
        {
            foreach (var motorFile in motorFiles)
            {
                // Same three validity rules as for servo files.
                if ((motorFile.Version < 0) || string.IsNullOrEmpty(motorFile.Id) || (motorFile.ServoType == Model.ServoType.Undefined))
                {
                    invalidMotorFiles.Add(motorFile);
                    continue;
                }

                if (validMotors.TryGetValue(motorFile.Id, out var list))
                {
                    list.Add(motorFile);
                }
                else
                {
                    validMotors.Add(motorFile.Id, new List<MotorFile>(5) { motorFile });
                }
            }
        }

        private static MotorServoFileGroup CreateGroup(ICollection<MotorFile> motorFiles, ICollection<ServoFile> servoFiles)
        {
            // The group id takes the casing of the first motor file in the bucket.
            var id = motorFiles.First().Id;
            var files = new List<MotorServoFilePair>(motorFiles.Count);
            var unpairedMotorFiles = new List<MotorFile>();
            var unpairedServoFiles = new List<ServoFile>();

            var motorsByLookupKey = new Dictionary<string, MotorFile>(motorFiles.Count);
            var servosByLookupKey = new Dictionary<string, ServoFile>(servoFiles.Count);

            foreach (var file in motorFiles)
            {
                // Two files pair only when all five fields render to the same text. Keys are
                // compared with the default, case-sensitive string comparison.
                var lookupKey = $"{file.ServoType};{file.Current};{file.Voltage};{file.SpecialVariant};{file.Version}";
                // Dictionary.Add throws ArgumentException if two motor files under one id produce
                // the same key, which aborts the whole grouping. The servo loop below behaves the
                // same way.
                motorsByLookupKey.Add(lookupKey, file);
            }

            foreach (var file in servoFiles)
            {
                var lookupKey = $"{file.ServoType};{file.Current};{file.Voltage};{file.SpecialVariant};{file.Version}";
                servosByLookupKey.Add(lookupKey, file);
            }

            // Example: motor keys {k1, k2} and servo keys {k2, k3} give one pair for k2, k1 as an
            // unpaired motor and k3 as an unpaired servo.
            foreach (var lookupKey in motorsByLookupKey.Keys.Union(servosByLookupKey.Keys))
            {
                motorsByLookupKey.TryGetValue(lookupKey, out var motorFile);
                servosByLookupKey.TryGetValue(lookupKey, out var servoFile);

                if (motorFile == null)
                {
                    unpairedServoFiles.Add(servoFile);
                }
                else if (servoFile == null)
                {
                    unpairedMotorFiles.Add(motorFile);
                }
                else
                {
                    files.Add(new MotorServoFilePair(motorFile, servoFile));
                }
            }

            return new MotorServoFileGroup(id, files, unpairedMotorFiles, unpairedServoFiles);
        }
    }
}
