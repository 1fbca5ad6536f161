/*
 * Snapshots a robot's programs, KRL files and selected controller settings into a directory, and
 * later writes them back onto a component. Create writes Krl.xml and Programs.xml and keeps the
 * executor properties and external mode in memory. ClearPrograms empties that same state, and
 * RestorePrograms reads the files back and reapplies the properties, so the instance returned by
 * Create is needed for the restore. Each program is stored as base64 serializer output plus an
 * optional zipped path-data folder. That folder is produced and consumed through a temporary
 * directory published as the PathStatementStorageUri session value. RestoreStatementNodeEntries
 * and RecalcPositions rework tool and base node references and the stored positions of the
 * executor's programs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using TelveVo.Create3D;

using Landalia.Logging;

namespace LanviTix.ProgrammingCore.Exchange.Handlers
{
    using System.IO;
    using System.IO.Compression;

    using LanviTix.ProgrammingCore.Execution;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Programs.Synchronization;
    using LanviTix.ProgrammingCore.Statements;

    using BelneVel.Krl2.Io;

    internal class ProgramsData
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProgramsData>();

        private readonly IApplication application;
        private readonly IProgramSerializer programSerializer;

        /// <summary>
        /// Private so that instances come only from Create, which fills them with the state
        /// captured at save time.
        /// </summary>
        private ProgramsData(
            string programsDirectory,
            IDictionary<string, object> krlExecutorProperties,
            bool? executorExternalMode,
            IApplication application,
            IProgramSerializer programSerializer)
        {
            this.application = application;
            this.programSerializer = programSerializer;
            this.ProgramsDirectory = programsDirectory;
            this.KrlExecutorProperties = krlExecutorProperties;
            this.ExecutorExternalMode = executorExternalMode;
        }

        public string ProgramsDirectory { get; }
        /// <summary>
        /// Holds only properties that pass IsRelevantKrlExecutorProperty, keyed by name. It is
        /// empty rather than null when the component had no KRL executor.
        /// </summary>
        public IDictionary<string, object> KrlExecutorProperties { get; }
        /// <summary>
        /// Null when the robot had no executor at save time; RestorePrograms then leaves external
        /// mode unchanged.
        /// </summary>
        public bool? ExecutorExternalMode { get; }

        public static ProgramsData Create(string directory, ISimComponent component, IKrlFileSystem krlFileSystem, IApplication application, IProgramSerializer programSerializer)
        {
            Logger.Debug("Saving programs and krl for robot {0} to directory \"{1}\".", component.Name, directory);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (krlFileSystem != null)
            {
                // The file system is copied into an XML-backed one with the same Id, so that its
                // root node can be written out as a single XML document.
                var krlFileSystemToSave = new XmlKrlFileSystem(krlFileSystem.Id);
                krlFileSystem.CopyTo(krlFileSystemToSave);
                var krlFileSystemPath = Path.Combine(directory, "Krl.xml");
                krlFileSystemToSave.RootNode.Save(krlFileSystemPath, SaveOptions.DisableFormatting);
                Logger.Debug(" - Saved krl files to \"{0}\".", krlFileSystemPath);
            }

            // Programs.xml is written only when the robot has an executor. Otherwise
            // RestoreExecutorPrograms later finds no file and restores nothing.
            var executor = component.GetRobot().Executor;
            if (executor != null)
            {
                SavePrograms(directory, application, programSerializer, executor);
            }

            var executorExternalMode = executor?.ExternalMode;

            // A component without a controller executor yields an empty set of controller
            // properties.
            return new ProgramsData(directory, GetKrlProperties(component.GetKrlExecutor()), executorExternalMode, application, programSerializer);
        }

        public static void ClearPrograms(ISimComponent component, IKrlFileSystem krlFileSystem)
        {
            Logger.Debug("Clear programs and krl for robot {0}.", component.Name);

            if (krlFileSystem != null)
            {
                Logger.Debug(" - Delete all krl files.", component.Name);
                krlFileSystem.Root.Delete();
            }

            krlFileSystem?.Root.Delete();

            var executor = component.GetRobot().Executor;
            if (executor == null)
            {
                return;
            }

            executor.ResetAllPrograms();

            var krlRobotExecutor = component.GetKrlExecutor();
            if (krlRobotExecutor != null)
            {
                // ToList copies the matching names first, so removing properties does not alter
                // the sequence being enumerated.
                foreach (var propertyName in krlRobotExecutor.PropertyNames.Where(IsRelevantKrlExecutorProperty).ToList())
                {
                    krlRobotExecutor.RemoveProperty(propertyName);
                }
            }
        }

        public static void RestoreStatementNodeEntries(ISimComponent component, NodeContext contextFrom, NodeContext contextTo)
        {
            // Visits the main routine and every other routine of each program. A robot without an
            // executor is left as is.
            var executor = component.GetRobot().Executor;
            if (executor == null)
            {
                return;
            }

            foreach (var program in executor.Programs)
            {
                RestoreStatementNodeEntries(program.MainRoutine, contextFrom, contextTo);

                foreach (var routine in program.Routines)
                {
                    RestoreStatementNodeEntries(routine, contextFrom, contextTo);
                }
            }
        }

        public static void RecalcPositions(ISimComponent component)
        {
            var executor = component.GetRobot().Executor;
            if (executor == null)
            {
                return;
            }

            var robotController = component.GetRobot().RobotController;

            foreach (var program in executor.Programs)
            {
                foreach (var statement in program.GetAllStatements())
                {
                    // Path statements are tested first because IPathStatement converts to
                    // IPositionStatement, as the path overload passes it on as one. Testing in the
                    // other order would send path statements to the plain position handling.
                    if (statement is IPathStatement pathStatement)
                    {
                        RecalcPositions(pathStatement, robotController);
                    }
                    else if (statement is IPositionStatement positionStatement)
                    {
                        RecalcPositions(positionStatement, robotController);
                    }
                }
            }
        }

        public void RestorePrograms(ISimComponent component, IKrlFileSystem krlFileSystem)
        {
            Logger.Debug("Restore programs and krl for robot {0} from directory \"{1}\".", component.Name, this.ProgramsDirectory);

            var krlFileSystemPath = Path.Combine(this.ProgramsDirectory, "Krl.xml");
            // Krl.xml is loaded only when both a target file system and the file exist; a missing
            // file leaves the target untouched.
            if (krlFileSystem != null && File.Exists(krlFileSystemPath))
            {
                new XmlKrlFileSystem(XElement.Load(krlFileSystemPath)).CopyTo(krlFileSystem);
                Logger.Debug(" - Loaded krl files from \"{0}\".", krlFileSystemPath);
            }

            var executor = component.GetRobot().Executor;
            if (executor != null)
            {
                this.RestoreExecutorPrograms(executor);
                // External mode is written back only when a value was captured by Create.
                if (this.ExecutorExternalMode.HasValue)
                {
                    executor.ExternalMode = this.ExecutorExternalMode.Value;
                }
            }

            var krlRobotExecutor = component.GetKrlExecutor();
            if (krlRobotExecutor != null)
            {
                foreach (var keyValuePair in this.KrlExecutorProperties)
                {
                    // Only bool and string values are reapplied; values of any other type are
                    // skipped.
                    if (keyValuePair.Value is bool boolValue)
                    {
                        krlRobotExecutor.SetPropertyValue(keyValuePair.Key, boolValue);
                    }
                    else if (keyValuePair.Value is string stringValue)
                    {
                        krlRobotExecutor.SetPropertyValue(keyValuePair.Key, stringValue);
                    }
                }
            }
        }

        private static void SavePrograms(string directory, IApplication application, IProgramSerializer programSerializer, IRobotExecutor executor)
        {
            var count = 0;

            var xml = new XElement("Programs");
            // Programs are written in dependency order, and RestoreExecutorPrograms recreates them
            // in the order they appear in the file.
            foreach (var program in executor.Programs.OrderProgramsByDependencies())
            {
                var isActiveProgram = program == executor.ActiveProgram;

                // Each program gets its own directory, named after the current tick count and
                // published as the PathStatementStorageUri session value before serializing.
                // Whatever lands in it during serialization is then packed with that program.
                var pathDataDirectory = Directory.CreateDirectory(Path.Combine(directory, DateTime.Now.Ticks.ToString()));
                application.SetSessionValue("PathStatementStorageUri", pathDataDirectory.FullName);

                Logger.Debug(
                    () =>
                        {
                            return
                            $" - Serialize program {program.Name} with {program.GetAllStatements().Count()} statements.";
                        });

                var serializedProgram = programSerializer.Serialize(program, false);

                var programElement = new XElement("Program", new XAttribute("Name", program.Name), new XAttribute("IsActive", isActiveProgram));
                // The serializer output is UTF-8 encoded and then base64 encoded so it sits in the
                // XML as plain text; RestoreProgram reverses both steps.
                programElement.Add(new XElement("Data", Convert.ToBase64String(Encoding.UTF8.GetBytes(serializedProgram))));
                // PathData is added only when the directory gained files or subdirectories; an
                // empty directory adds nothing to the element.
                if (pathDataDirectory.GetFiles().Length > 0 || pathDataDirectory.GetDirectories().Length > 0)
                {
                    programElement.Add(new XElement("PathData", GetDirectoryContentAsString(pathDataDirectory.FullName)));
                }

                xml.Add(programElement);

                // The temporary directory is deleted recursively once its content has been
                // embedded.
                pathDataDirectory.Delete(true);

                ++count;
            }

            var xmlPath = Path.Combine(directory, "Programs.xml");
            Logger.Debug(" - Saved {0} programs to \"{1}\".", count, xmlPath);
            xml.Save(xmlPath);
        }

        private static string GetDirectoryContentAsString(string dir)
        {
            // The archive is written beside the directory rather than inside it, so a folder
            // ending in \123 yields \123.zip. Passing false for the base directory stores entries
            // relative to the folder itself.
            var dirAsZip = dir + ".zip";

            ZipFile.CreateFromDirectory(dir, dirAsZip, CompressionLevel.Fastest, false);
            var archive = File.ReadAllBytes(dirAsZip);
            File.Delete(dirAsZip);

            return Convert.ToBase64String(archive);
        }

        private static IDictionary<string, object> GetKrlProperties(IKrlRobotExecutor krlRobotExecutor)
        {
            // A null executor yields an empty dictionary through the null-conditional chain and
            // ??. Otherwise each tuple becomes a name-to-value entry, and ToDictionary throws if a
            // name repeats.
            return krlRobotExecutor?
                    .PropertyNamesAndValues
                    .Where(pair => IsRelevantKrlExecutorProperty(pair.Item1))
                    .ToDictionary(pair => pair.Item1, pair => pair.Item2) ?? new Dictionary<string, object>();
        }

        private static bool IsRelevantKrlExecutorProperty(string propertyName)
        {
            // A name counts if it is in the shared KrlExecutorProperties list or starts with
            // "Submit" ignoring case, so "submitX" qualifies too.
            return ProgramExtensions.KrlExecutorProperties.Contains(propertyName) || propertyName.StartsWith("Submit", StringComparison.InvariantCultureIgnoreCase);
        }

        private static void RestoreStatementNodeEntries(IStatementScope scope, NodeContext contextFrom, NodeContext contextTo)
        {
            foreach (var statement in scope.Statements)
            {
                switch (statement)
                {
                    case ISetToolStatement setToolStatement:
                        // Tool statements are remapped only when their node belongs to contextTo's
                        // component; tools on other components keep their node.
                        if (setToolStatement.Node == null || setToolStatement.Node.Component != contextTo.Component)
                        {
                            continue;
                        }

                        // The node is described as an entry in contextTo and looked up in
                        // contextFrom. When no match is found, the tool falls back to the flange
                        // node of contextFrom's controller.
                        var toolNodeEntry = contextTo.CreateNodeEntry(setToolStatement.Node);
                        var toolNode = contextFrom.FindNode(toolNodeEntry, out _) ?? contextFrom.Controller.FlangeNode;
                        setToolStatement.Node = toolNode;
                        break;

                    case ISetBaseStatement setBaseStatement:
                        if (setBaseStatement.Node == null)
                        {
                            continue;
                        }

                        // Base nodes are remapped regardless of which component owns them, falling
                        // back to the controller's root node when the entry cannot be found.
                        var baseNodeEntry = contextTo.CreateNodeEntry(setBaseStatement.Node);
                        var baseNode = contextFrom.FindNode(baseNodeEntry, out _) ?? contextFrom.Controller.RootNode;
                        setBaseStatement.Node = baseNode;
                        break;

                    // Nested scopes recurse. Because switch cases match in order, an if statement
                    // that is also a scope is handled here rather than by the branch case below.
                    case IStatementScope statementScope:
                        RestoreStatementNodeEntries(statementScope, contextFrom, contextTo);
                        break;

                    case IIfStatement ifStatement:
                        // Both branches are visited, the else scope before the then scope.
                        RestoreStatementNodeEntries(ifStatement.ElseScope, contextFrom, contextTo);
                        RestoreStatementNodeEntries(ifStatement.ThenScope, contextFrom, contextTo);
                        break;
                }
            }
        }

        private static void RecalcPositions(IPositionStatement positionStatement, IRobotController robotController)
        {
            // let's change the positions to the current tool,
            // that would be needed if the tool doesn't match the position
            try
            {
                // One motion target serves all frames of a statement and is disposed afterwards.
                // An exception on any frame is logged and skips that statement's remaining frames
                // without stopping the other statements.
                using (var motionTarget = robotController.CreateTarget())
                {
                    foreach (var positionFrame in positionStatement.Positions)
                    {
                        RecalcPosition(positionStatement, motionTarget, positionFrame);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to retouch position: " + positionStatement.Name + ", " + ex.Message, ex);
            }
        }

        private static void RecalcPositions(IPathStatement pathStatement, IRobotController robotController)
        {
            try
            {
                using (var motionTarget = robotController.CreateTarget())
                {
                    // Cast throws on a frame that is not an ISchemaPositionFrame, and that failure
                    // is logged like any other.
                    foreach (var schemaPositionFrame in pathStatement.SchemaPositions.Cast<ISchemaPositionFrame>())
                    {
                        // skip schema path touch-up positions -> scheme path will be generated again at execution
                        if (schemaPositionFrame.InternalJointValues.Count == 0)
                        {
                            return;
                        }
                        RecalcPosition(pathStatement, motionTarget, schemaPositionFrame);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to retouch position: " + pathStatement.Name + ", " + ex.Message, ex);
            }
        }

        private static void RecalcPosition(IPositionStatement statement, IMotionTarget motionTarget, IPositionFrame positionFrame)
        {
            // Joint positions drive the target by joint values with empty tool and base names, and
            // the position is then filled back from that target.
            if (positionFrame.IsJointsPosition())
            {
                motionTarget.TargetMode = TargetMode.ABC;
                motionTarget.UseJointValues = true;
                motionTarget.ToolName = string.Empty;
                motionTarget.BaseName = string.Empty;
                motionTarget.SetAllJointValues(positionFrame.JointValues);
                PositionFrameHelper.FillPositionFromTarget(motionTarget, statement, positionFrame, true, false);
            }
            else
            {
                // Cartesian positions take a round trip: the target is set from the frame, then
                // the frame is rewritten from the target.
                PositionFrameHelper.FillTargetFromPosition(
                    motionTarget,
                    statement,
                    positionFrame,
                    null,
                    true,
                    false);

                PositionFrameHelper.FillPositionFromTarget(motionTarget, statement, positionFrame, false, false);
            }
        }

        private static string GetAttributeValue(XElement element, string name)
        {
            // A missing attribute is treated as a malformed file and throws
            // InvalidOperationException, which aborts the restore.
            var value = element.Attribute(name)?.Value;
            if (value == null)
            {
                throw new InvalidOperationException("Invalid programs file.");
            }

            return value;
        }

        private void RestoreExecutorPrograms(IRobotExecutor executor)
        {
            var xmlFilePath = Path.Combine(this.ProgramsDirectory, "Programs.xml");
            // When Programs.xml is absent, for example because Create found no executor, nothing
            // is restored.
            if (!File.Exists(xmlFilePath))
            {
                return;
            }

            var count = 0;

            var xml = XElement.Load(xmlFilePath);
            var programElements = xml.Elements("Program");
            foreach (var programElement in programElements)
            {
                this.RestoreProgram(programElement, executor);
                ++count;
            }

            Logger.Debug(" - Restored {0} programs from \"{1}\".", count, xmlFilePath);
        }

        private void RestoreProgram(XElement programElement, IRobotExecutor executor)
        {
            var name = GetAttributeValue(programElement, "Name");
            // XmlConvert accepts "true", "false", "1" and "0"; the file holds the XAttribute form
            // of a bool, which is "true" or "false".
            var isActiveProgram = XmlConvert.ToBoolean(GetAttributeValue(programElement, "IsActive"));

            var encoding = Encoding.UTF8;
            var dataElement = programElement.Element("Data")?.Value;
            if (dataElement == null)
            {
                throw new InvalidOperationException("Invalid programs file.");
            }

            var xmlText = encoding.GetString(Convert.FromBase64String(dataElement));

            // The zipped path data is unpacked into a fresh tick-named directory. That directory
            // is published as the session value before deserializing, mirroring SavePrograms.
            var pathDataDirectory = Directory.CreateDirectory(Path.Combine(this.ProgramsDirectory, DateTime.Now.Ticks.ToString()));
            var pathDataElement = programElement.Element("PathData");
            if (pathDataElement != null)
            {
                ExtractPathData(pathDataDirectory.FullName, Convert.FromBase64String(pathDataElement.Value));
            }

            this.application.SetSessionValue("PathStatementStorageUri", pathDataDirectory.FullName);

            // No new program is created for the active one. Its saved content is deserialized into
            // the executor's existing active program, and the saved name is not applied to it.
            var program = isActiveProgram ? executor.ActiveProgram : executor.CreateProgram(name);
            this.programSerializer.Deserialize(program, xmlText, false);

            if (isActiveProgram)
            {
                Logger.Debug(
                () =>
                    {
                        return
                            $" - Deserialized active program {program.Name} with {program.GetAllStatements().Count()} statements.";
                    });
            }
            else
            {
                Logger.Debug(
              () =>
                  {
                      return
                          $" - Deserialized program {program.Name} with {program.GetAllStatements().Count()} statements.";
                  });
            }

            // The extracted path data is removed once the program has been deserialized.
            pathDataDirectory.Delete(true);
        }

        private static void ExtractPathData(string dir, byte[] archive)
        {
            var dirAsZip = dir + ".zip";

            // The bytes are written to a sibling .zip file, extracted into the target directory,
            // and the archive is deleted. ExtractToDirectory throws if a file for an entry already
            // exists.
            File.WriteAllBytes(dirAsZip, archive);
            ZipFile.ExtractToDirectory(dirAsZip, dir);
            File.Delete(dirAsZip);
        }
    }
}
