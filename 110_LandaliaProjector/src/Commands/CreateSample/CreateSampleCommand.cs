/*
 * Writes built-in example cell models to disk, as protobuf JSON text or as binary protobuf.
 * Execute picks the output folder and takes one sample or all of them from GetCellModel according
 * to SampleIndex. It saves each sample under its default name with the extension for the chosen
 * format. Each sample method builds a new Cell of controllers, machines and motion relations, so
 * no objects are shared between samples. SaveAsJson and SaveAsProto both reject a path that is a
 * folder and create a missing parent folder before writing.
 */
namespace Landalia.Projector.Commands.CreateSample
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    using Landalia.Logging;
    using Landalia.Projector.Model;

    using global::Google.Protobuf;

    using File = System.IO.File;

    public class CreateSampleCommand : ICommand<CreateSampleArguments>
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<CreateSampleCommand>();

        public void Execute()
        {
            // Without an Output argument, files go to [UserData]\Projects under the startup path.
            // For example, the RoboTeam sample in JSON is written as
            // ...\[UserData]\Projects\RoboTeam.json.
            string outputDirectory = this.Arguments.Output ?? System.IO.Path.Combine(Syritia.Components.ApplicationPaths.StartupPath, "[UserData]", "Projects");

            // ToArray runs the lazy GetCellModel here, so an out-of-range SampleIndex throws at
            // this point, before any file is written.
            Sample[] samples = GetCellModel(this.Arguments.SampleIndex).ToArray();

            // An index from 1 to 6 gives one sample, written in this branch. Index 0 gives all
            // six, written by the loop below.
            if (samples.Length == 1)
            {
                string outputPath = System.IO.Path.Combine(outputDirectory, samples[0].DefaultName);

                switch (this.Arguments.OutputType)
                {
                    case OutputType.Json:
                        this.SaveAsJson(samples[0].Cell, outputPath + ".json");
                        break;

                    case OutputType.Proto:
                        this.SaveAsProto(samples[0].Cell, outputPath + ".proto");
                        break;

                    default:
                        // Only Json and Proto are handled. Any other OutputType value throws
                        // before a file is created.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // Samples are written one after another. A failure on one stops the loop, leaving
                // the files already written in place.
                foreach(Sample sample in samples)
                {
                    string outputPath = System.IO.Path.Combine(outputDirectory, sample.DefaultName);
                    switch (this.Arguments.OutputType)
                    {
                        case OutputType.Json:
                            this.SaveAsJson(sample.Cell, outputPath + ".json");
                            break;

                        case OutputType.Proto:
                            this.SaveAsProto(sample.Cell, outputPath + ".proto");
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        public CreateSampleArguments Arguments { get; set; }

        /// <summary>
        /// With index 0, files are written in this order, which matches cases 1 to 6 of
        /// GetCellModel.
        /// </summary>
        private static IEnumerable<Sample> GetAllSamples()
        {
            yield return GetSingleControllerModel();
            yield return GetMultiControllerModel();
            yield return GetCompactControllerModel();
            yield return GetRobotOnLineatUnit();
            yield return GetRobotFollowingDkp();
            yield return GetRobotTeam();
        }

        private static Sample GetRobotTeam()
        {
            Cell cell = new Cell();

            // Each controller's Id equals its Name, and these Ids are what the team lists as
            // members.
            List<Controller> controllers = new List<Controller>
                                               {
                                                   new Controller
                                                       {
                                                           Id = "B.A. Baracus",
                                                           Name = "B.A. Baracus",
                                                           ControllerType = "KR C4 extended",
                                                           SupplyVoltage = SupplyVoltage.Landalia4
                                                       },
                                                   new Controller
                                                       {
                                                           Id = "Murdock",
                                                           Name = "Murdock",
                                                           ControllerType = "KR C4",
                                                           SupplyVoltage = SupplyVoltage.Landalia4
                                                       },
                                                   new Controller
                                                       {
                                                           Id = "Face",
                                                           Name = "Face",
                                                           ControllerType = "KR C4",
                                                           SupplyVoltage = SupplyVoltage.Landalia4
                                                       },
                                                   new Controller
                                                       {
                                                           Id = "Hannibal Smith",
                                                           Name = "Hannibal Smith",
                                                           ControllerType = "KR C4",
                                                           SupplyVoltage = SupplyVoltage.Landalia4
                                                       },
                                               };

            // Paired with the controllers by index, so both lists must have the same length, four
            // here. A shorter list would make the indexer throw inside the loop.
            List<string> kinematicMachines = new List<string> { "KR 1000 titan", "KR 180-2 PA", "KR 16-3", "KR 30-3" };

            for (int index = 0; index < controllers.Count; index++)
            {
                Controller controller = controllers[index];
                // The machine's Id and Name are both its model string, and the motion relations
                // below use it as ChildId.
                controller.Machines.Add(new Machine { Id = kinematicMachines[index], Name = kinematicMachines[index] });
                cell.Controllers.Add(controller);
            }

            // Index 3 is the fourth controller. It now carries two machines: its own robot and the
            // machine with Id DKP that all four robots follow.
            cell.Controllers[3].Machines.Add(new Machine { Id = "DKP", Name = "DKP-400_1_40A" });

            RoboTeam team = new RoboTeam { Name = "A-Team" };
            foreach (Controller controller in controllers)
            {
                // The team lists controller Ids, not machine Ids, so all four controllers are
                // members.
                team.MemberIds.Add(controller.Id);
            }
            cell.RoboTeams.Add(team);

            // Each robot is made a follower of DKP. ParentId and ChildId must match the machine
            // Ids set above for the relations to point at real machines.
            cell.GeometricRelations.Add(new MotionRelation { ParentId = "DKP", Type = MotionRelationType.Follower, ChildId = "KR 1000 titan" });
            cell.GeometricRelations.Add(new MotionRelation { ParentId = "DKP", Type = MotionRelationType.Follower, ChildId = "KR 180-2 PA" });
            cell.GeometricRelations.Add(new MotionRelation { ParentId = "DKP", Type = MotionRelationType.Follower, ChildId = "KR 16-3" });
            cell.GeometricRelations.Add(new MotionRelation { ParentId = "DKP", Type = MotionRelationType.Follower, ChildId = "KR 30-3" });

            return new Sample { Cell = cell, DefaultName = "RoboTeam" };
        }

        /// <summary>
        /// Index 0 streams every sample from GetAllSamples, and 1 to 6 each pick one; any other
        /// value throws IndexOutOfRangeException. As an iterator, none of this runs until the
        /// result is enumerated.
        /// </summary>
        private static IEnumerable<Sample> GetCellModel(int index)
        {
            switch (index)
            {
                case 0:
                    foreach (Sample sample in GetAllSamples())
                    {
                        yield return sample;
                    }

                    break;
                case 1:
                    yield return GetSingleControllerModel();
                    break;
                case 2:
                    yield return GetMultiControllerModel();
                    break;
                case 3:
                    yield return GetCompactControllerModel();
                    break;
                case 4:
                    yield return GetRobotOnLineatUnit();
                    break;
                case 5:
                    yield return GetRobotFollowingDkp();
                    break;
                case 6:
                    yield return GetRobotTeam();
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        private static Sample GetCompactControllerModel()
        {
            Cell cellModel = new Cell();
            // Only controller type, supply voltage and machine name are set. The machine's Id
            // stays at its default, and no relation refers to it.
            Controller controller = new Controller { ControllerType = "KR C4 compact", SupplyVoltage = SupplyVoltage.Landalia2 };
            controller.Machines.Add(new Machine { Name = "KR 6 R900 sixx W" });
            cellModel.Controllers.Add(controller);
            return new Sample { Cell = cellModel, DefaultName = "KRCCompact" };
        }

        private static Sample GetMultiControllerModel()
        {
            Cell cellModel = new Cell();
            Controller controller = new Controller { ControllerType = "KR C4", SupplyVoltage = SupplyVoltage.Landalia4 };
            controller.Machines.Add(new Machine { Name = "KR 30 HA" });
            // The second controller has a different type and supply voltage, giving a cell with
            // two unlike controllers that have one machine each.
            Controller controller2 = new Controller { ControllerType = "VKR C4", SupplyVoltage = SupplyVoltage.Landalia5 };
            controller2.Machines.Add(new Machine { Name = "KR 16-2" });
            cellModel.Controllers.Add(controller);
            cellModel.Controllers.Add(controller2);
            return new Sample { Cell = cellModel, DefaultName = "TwoDifferentControllers" };
        }

        private static Sample GetRobotFollowingDkp()
        {
            Cell cellModel = new Cell();
            Controller controller = new Controller { ControllerType = "KR C4", SupplyVoltage = SupplyVoltage.Landalia4 };
            controller.Machines.Add(new Machine { Name = "KR 150 R3100 prime", Id = "Robot" });
            Machine machine = new Machine { Name = "DKP-400_1_40A", Id = "DKP" };
            // Axis 1 gets software bounds from -123 to 123, a range symmetric around zero.
            machine.Axes.Add(new Axis { AxisNumber = 1, SoftwareBoundLower = -123, SoftwareBoundUpper = 123 });
            controller.Machines.Add(machine);
            // Makes the machine with Id Robot a follower of the one with Id DKP; both sit on the
            // same controller.
            cellModel.GeometricRelations.Add(new MotionRelation { ParentId = "DKP", Type = MotionRelationType.Follower, ChildId = "Robot" });
            cellModel.Controllers.Add(controller);

            return new Sample { Cell = cellModel, DefaultName = "RobotFollowingDkp" };
        }

        private static Sample GetRobotOnLineatUnit()
        {
            Cell cellModel = new Cell();
            Controller controller = new Controller { ControllerType = "KR C4", SupplyVoltage = SupplyVoltage.Landalia4 };
            controller.Machines.Add(
                new Machine
                    {
                        Name = "KR 30 HA",
                        Id = "Robot",
                        ParentOffset = new Frame { X = 0, Y = 0, Z = 50 }
                    });
            controller.Machines.Add(
                new Machine { Name = "KL1000_2_KPP40", Id = "KL", FlangeFrame = new Frame { A = -90, C = -90 }, ParentOffset = new Frame { X = 100, Y = 100, Z = 100 } });
            // Type is left at its default here, unlike the Follower relations in the other
            // samples.
            cellModel.GeometricRelations.Add(new MotionRelation { ParentId = "KL", ChildId = "Robot" });
            cellModel.Controllers.Add(controller);

            return new Sample { Cell = cellModel, DefaultName = "RobotOnLinearUnit" };
        }

        private static Sample GetSingleControllerModel()
        {
            Cell cellModel = new Cell();
            Controller controller = new Controller { ControllerType = "KR C4", SupplyVoltage = SupplyVoltage.Landalia4 };
            controller.Machines.Add(new Machine { Name = "KR 30 HA" });
            cellModel.Controllers.Add(controller);
            return new Sample { Cell = cellModel, DefaultName = "SingeController" };
        }

        private void SaveAsJson(Cell cell, string path)
        {
            // A path naming an existing folder is rejected before any folder is created or any
            // file is written.
            if (System.IO.Directory.Exists(path))
            {
                throw new InvalidOperationException("The output path can not point to a directory.");
            }

            this.EnsureDirectory(path);

            this.logger.Info("Creating sample " + path);
            // FileMode.Create truncates an existing file, so no text from a longer earlier JSON
            // file remains.
            using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
            using (var writer = new System.IO.StreamWriter(stream))
            {
                // JsonFormatter.Default produces the protobuf JSON mapping of the cell as one
                // string, written in a single call.
                var json = JsonFormatter.Default.Format(cell);

                writer.Write(json);
            }
        }

        private void SaveAsProto(Cell cellModel, string path)
        {
            if (System.IO.Directory.Exists(path))
            {
                throw new InvalidOperationException("The output path can not point to a directory.");
            }

            this.EnsureDirectory(path);

            this.logger.Info("Creating sample " + path);
            // File.Create truncates an existing file, so a shorter message leaves no trailing
            // bytes after the new protobuf data.
            using (System.IO.FileStream stream = File.Create(path))
            {
                cellModel.WriteTo(stream);
            }
        }

        private void EnsureDirectory(string path)
        {
            string directoryName = System.IO.Path.GetDirectoryName(path);

            // Creates the parent folder and any missing folders above it. A null folder name, as
            // Path.GetDirectoryName returns for a root path, is skipped.
            if(directoryName != null && !System.IO.Directory.Exists(directoryName))
            {
                System.IO.Directory.CreateDirectory(directoryName);
            }
        }

        /// <summary>
        /// Pairs a cell with the file name, without extension, that Execute saves it under.
        /// </summary>
        private class Sample
        {
            public Cell Cell { get; set; }

            public string DefaultName { get; set; }
        }
    }
}
