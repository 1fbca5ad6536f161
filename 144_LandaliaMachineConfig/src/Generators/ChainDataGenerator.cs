/*
 * Builds the kinematic chain document for CONFIG:/Mada/ChainData.xml from the robot's
 * transformation frames and, when there is one, from the machine it is mounted on. Generate sends
 * firmware with major version 9 or higher to a multi-chain format with one chain per dynamic-data
 * machine. Older firmware gets a single chain numbered 1. In the older format a rob root's axes
 * are prepended to the robot's links and its flange is merged into the robot's first link frame.
 * In the newer format the rob root gets its own chain, and the robot chain refers to it by name.
 * The CreateLinks overloads build the links for all paths; they pair axes with frames by index and
 * reject mismatched counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.ChainData;
using Landalia.MachineConfig.Files.ChainData.GeneratedClasses;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Generators
{
    public class ChainDataGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Sunrise controllers always need the file. Otherwise it is needed only when the robot's
        /// UseDynamicModel is explicitly true; null properties or an unset value mean no. External
        /// kinematics are not checked.
        /// </summary>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            if (generationContext.Controller.IsSunrise())
                return true;

            var robotProperties = generationContext.Robot.CommonProperties;
            return robotProperties != null && robotProperties.UseDynamicModel.GetValueOrDefault(false);
        }

        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/Mada/ChainData.xml");
        }

        public IMachineConfigFile Generate(IControllerGenerationContext generationContext)
        {
            // The root machine is looked up before the version check, although only the pre-9
            // paths use it. A null result selects the robot-only chain.
            var robRoot = generationContext.GetRootMachine(generationContext.Robot);
            var axisNumberResolver = generationContext.GetKrcAxisNumber;

            // Example: firmware 8.6 with a rob root uses GenerateForRobotWithRobRoot; any 9.x or
            // 10.x uses GenerateV9, whether or not there is a rob root.
            if (generationContext.FirmwareVersion.Major >= 9)
            {
                return GenerateV9(generationContext);
            }
            if (robRoot == null)
            {
                return GenerateForRobotOnly(generationContext.Robot, axisNumberResolver);
            }
            return GenerateForRobotWithRobRoot(generationContext.Robot, robRoot, axisNumberResolver);
        }

        private static IMachineConfigFile GenerateV9(IControllerGenerationContext generationContext)
        {
            var dynamicDataMachines = DynamicDataMachine.GetDynamicDataMachines(generationContext);

            ChainDataFileV9 result = ChainDataFileV9.CreateNew();
            // First throws InvalidOperationException if the list holds no robot. The robot chain
            // starts with ChainReference "Static" and may be redirected in the loop below.
            var robotChain =
                GetRobotChain(dynamicDataMachines.First(m => m.IsRobot).Machine, generationContext.GetKrcAxisNumber);

            result.Chain.Add(robotChain);

            var externalKinematics = dynamicDataMachines.Where(m => !m.IsRobot);
            foreach (var externalKinematic in externalKinematics)
            {
                var externalRootChain = CreateChain(externalKinematic, generationContext);

                result.Chain.Add(externalRootChain);

                // Example: a rob root with ChainNumber 2 sets the robot's reference to "Chain2".
                // With several rob roots, the last one in the list wins.
                if (externalKinematic.IsRobRoot)
                {
                    robotChain.ChainReference = $"Chain{externalRootChain.Number}";
                }
            }

            return result;
        }

        /// <summary>
        /// Axis i is paired with transformation frame i, so both lists must be in the same order. A
        /// count mismatch throws before any link is built. Frames with DeltaData carry it into the
        /// link; the others leave it null.
        /// </summary>
        private static ICollection<Link> CreateLinks(MachineVariant robot, Func<Axis, int> axisNumberResolver)
        {
            var result = new List<Link>();

            if (robot.Axes.Count != robot.Transformation.Axes.Count)
                throw new InvalidOperationException(
                    "Robot axis count differs from the specified transformation frames.");

            if (robot.Transformation.Axes.Any())
            {
                for (var i = 0; i < robot.Transformation.Axes.Count; ++i)
                {
                    var axisId = axisNumberResolver(robot.Axes[i]);
                    var frame = robot.Transformation.Axes[i];
                    var link = new Link()
                    {
                        AxisId = axisId,
                        Frame = frame.ToXFrame(),
                        DeltaData = frame.DeltaData?.ToDeltaData()
                    };

                    result.Add(link);
                }
            }
            else
            {
                for (var i = 0; i < robot.Transformation.Axes.Count; ++i)
                {
                    var axisId = axisNumberResolver(robot.Axes[i]);
                    var frame = robot.Transformation.Axes[i].ToFrame();
                    var link = new Link()
                    {
                        AxisId = axisId,
                        Frame = frame.ToXFrame(),
                    };

                    result.Add(link);
                }
            }

            return result;
        }

        private static ICollection<Link> CreateLinks(MachineVariant robot, MachineVariant robRoot,
            Func<Axis, int> axisNumberResolver)
        {
            var result = new List<Link>();
            // Both frame lists are converted with ToFrame up front so their counts can be checked
            // against the axes before any link is added.
            var robRootFrames = robRoot.Transformation.Axes.Select(t => t.ToFrame()).ToList();
            if (robRoot.Axes.Count != robRootFrames.Count)
                throw new InvalidOperationException(
                    "Robroot axis count differs from the specified transformation frames.");

            var robotFrames = robot.Transformation.Axes.Select(t => t.ToFrame()).ToList();
            if (robot.Axes.Count != robotFrames.Count)
                throw new InvalidOperationException(
                    "Robot axis count differs from the specified transformation frames.");
            // Rob root links come first, in axis order, followed by the robot's links.
            int i = 0;
            foreach (var robRootFrame in robRootFrames)
            {
                result.Add(new Link()
                {
                    Frame = robRootFrame.ToXFrame(),
                    AxisId = axisNumberResolver(robRoot.Axes[i])
                });
                ++i;
            }

            // A missing rob root flange or robot ChainToInternal is replaced by a
            // default-constructed Frame before multiplying. The robot's first link combines the
            // flange, then ChainToInternal, then its own first frame, in that order, and passes
            // through Round(10). Example: a 2-axis rob root and a 6-axis robot give 8 links: 2 rob
            // root links, 1 merged link and 5 more robot links. A robot with no frames fails at
            // robotFrames[0].
            var robRootFlange = robRoot.Transformation.Flange ?? new Frame();
            var chainToInternal = robot.Transformation.ChainToInternal ?? new Frame();
            var firstRobotFrame = robotFrames[0];
            var aggregatedFrame = robRootFlange * chainToInternal * firstRobotFrame;
            result.Add(new Link
                { Frame = aggregatedFrame.Round(10).ToXFrame(), AxisId = axisNumberResolver(robot.Axes[0]) });

            i = 1;
            foreach (var robotFrame in robotFrames.Skip(1))
            {
                result.Add(new Link
                    { Frame = robotFrame.ToXFrame(), AxisId = axisNumberResolver(robot.Axes[i]) });
                ++i;
            }

            return result;
        }

        /// <summary>
        /// Root falls back to a default-constructed Frame. ChainToInternal and InternalToChain are
        /// written only when set. Flange is used with no fallback.
        /// </summary>
        static ChainDataFile GenerateForRobotOnly(MachineVariant robot, Func<Axis, int> axisNumberResolver)
        {
            var xml = ChainDataFile.CreateNew();

            var chain = new Chain
            {
                Number = 1,
            };
            xml.Chain.Add(chain);

            var transformation = robot.Transformation;

            chain.ChainInWorld = new ChainInWorld { Frame = (transformation.Root ?? new Frame()).ToXFrame() };
            if (transformation.ChainToInternal != null)
            {
                chain.ChainToInternal = new ChainToInternal { Frame = transformation.ChainToInternal.ToXFrame() };
            }

            chain.Link = CreateLinks(robot, axisNumberResolver);

            if (transformation.InternalToChain != null)
            {
                chain.InternalToChain = new InternalToChain { Frame = transformation.InternalToChain.ToXFrame() };
            }

            chain.ChainToFlange = new ChainToFlange { Frame = transformation.Flange.ToXFrame() };

            return xml;
        }

        static ChainDataFile GenerateForRobotWithRobRoot(MachineVariant robot, MachineVariant robRoot,
            Func<Axis, int> axisNumberResolver)
        {
            var xml = ChainDataFile.CreateNew();

            var chain = new Chain
            {
                Number = 1
            };
            xml.Chain.Add(chain);

            var robRootTransformation = robRoot.Transformation;
            var robotTransformation = robot.Transformation;

            // World placement comes from the rob root's Root; the robot's own Root is not read.
            // The robot's ChainToInternal is not written as its own element because CreateLinks
            // has merged it into the first robot link.
            chain.ChainInWorld = new ChainInWorld { Frame = (robRootTransformation.Root ?? new Frame()).ToXFrame() };
            chain.Link = CreateLinks(robot, robRoot, axisNumberResolver);
            if (robotTransformation.InternalToChain != null)
            {
                chain.InternalToChain = new InternalToChain { Frame = robotTransformation.InternalToChain.ToXFrame() };
            }

            chain.ChainToFlange = new ChainToFlange { Frame = robotTransformation.Flange.ToXFrame() };

            return xml;
        }

        /// <summary>
        /// TrimStart removes every leading '#' before one is added back, so "#R1", "##R1" and "R1"
        /// all become "#R1". ReferenceToChain takes Root, or a default-constructed Frame when Root
        /// is null.
        /// </summary>
        private static ChainV9 GetRobotChain(MachineVariant robot, Func<Axis, int> axisNumberResolver)
        {
            ChainV9 chain = new ChainV9()
            {
                Number = 1,
                MachineName = "#" + robot.RobotProperties.TrafoName.TrimStart('#'),
                ChainReference = "Static",
                ChainToFlange = new ChainToFlange { Frame = robot.Transformation.Flange.ToXFrame() }
            };

            if (robot.Transformation.InternalToChain != null)
            {
                chain.InternalToChain = new InternalToChain { Frame = robot.Transformation.InternalToChain.ToXFrame() };
            }

            chain.Link = CreateLinks(robot, axisNumberResolver);

            if (robot.Transformation.ChainToInternal != null)
            {
                chain.ChainToInternal = new ChainToInternal { Frame = robot.Transformation.ChainToInternal.ToXFrame() };
            }

            chain.ReferenceToChain = new ReferenceToChain()
                { Frame = (robot.Transformation.Root ?? new Frame()).ToXFrame() };
            return chain;
        }

        /// <summary>
        /// External chains take their number from ChainNumber. Their name is VariantDisplayName
        /// with every leading '#' removed and none added back, unlike the robot chain; a null name
        /// becomes empty. ChainToInternal and InternalToChain are not written for these chains.
        /// </summary>
        private static ChainV9 CreateChain(DynamicDataMachine dynamicDataMachine, IControllerGenerationContext generationContext)
        {
            var machineVariant = dynamicDataMachine.Machine;
            ChainV9 chain = new ChainV9()
            {
                Number = dynamicDataMachine.ChainNumber,
                ChainReference = "Static",
                MachineName = machineVariant.VariantDisplayName?.TrimStart('#') ?? "",
                ReferenceToChain = new ReferenceToChain()
                    { Frame = (machineVariant.Transformation.Root ?? new Frame()).ToXFrame() },
                Link = CreateLinks(machineVariant, generationContext.GetKrcAxisNumber),
                ChainToFlange = new ChainToFlange { Frame = machineVariant.Transformation.Flange.ToXFrame() },
            };

            return chain;
        }
    }
}
