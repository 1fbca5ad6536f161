/*
 * Lists a controller's drive channels in three steps. It collects the nodes of the controller's
 * active external kinematic machines, orders them through the shared external axis sequence
 * provider, and returns the axis groups that sequence forms. Every lookup repeats the whole build.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// The drive channels of the external kinematics of one controller.
    /// </summary>
    public class DriveChannelProvider : IDriveChannelProvider
    {
        private readonly IMadaParameterProviderFactory madaParameterProviderFactory;

        private readonly IMessageLogger logger;

        public DriveChannelProvider(IDeviceController controller, IMadaParameterProviderFactory madaParameterProviderFactory, IMessageLogger logger)
        {
            this.Controller = controller;
            this.madaParameterProviderFactory = madaParameterProviderFactory;
            this.logger = logger;
        }

        public IDeviceController Controller { get; }

        public IList<IDriveChannel> GetAllDriveChannels()
        {
            // Reset is passed as true so the shared provider starts without a cached sequence from
            // an earlier call.
            var sequenceProvider = ExternalAxisSequenceProvider.GetInstance(true, this.madaParameterProviderFactory, this.logger);
            sequenceProvider.UnsortedSequence = this.GetExternalKinematicNodes().ToList();
            // The cast relies on GetSequence returning its ExternalAxisSequence. Cast throws at
            // ToList if any group is not an IDriveChannel.
            var sequence = (ExternalAxisSequence)sequenceProvider.GetSequence();
            return sequence.GetAxisGroups().Cast<IDriveChannel>().ToList();
        }

        public IDriveChannel GetDriveChannel(int driveChannelId)
        {
            // Rebuilds all channels and returns the first with this id, or null when none matches.
            return this.GetAllDriveChannels().FirstOrDefault(channel => channel.DriveChannelId == driveChannelId);
        }

        private IEnumerable<IKinematicNodeWrapper> GetExternalKinematicNodes()
        {
            foreach (var machine in this.Controller.ActiveDevices.OfType<IKinematicMachine>().Where(m => m.KinematikType == KinematicTypeEnum.External))
            {
                // The index restarts at 1 for each machine. For example, two machines with two
                // nodes each give 1, 2, 1, 2.
                var internalIndex = 1;
                foreach (var node in machine.KinematicNodes)
                {
                    yield return new KinematicNodeWrapper { KinematicNode = node, InternalAxisIndex = internalIndex++ };
                }
            }
        }
    }
}
