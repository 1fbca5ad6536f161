/*
 * Turns a device controller into platform model content by running a builder, but only for
 * controller firmware in the 8.2 line. Before building, it checks that every kinematic machine on
 * the controller has a version below 8.3. If any machine fails that check, it logs an error and
 * cancels by throwing. Builder failures of the configuration exception type are logged and then
 * rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.Common;

namespace BelneVel.MadaConfig.CodeGeneration
{
    public class MadaConfigTransformer : ITransformer<IDeviceController, IPlatformModel>
    {
        private readonly IServiceProvider serviceProvider;

        public MessageLogger MessageLog { get; protected set; }

        /// <summary>
        /// All errors from this transformer go to this logger.
        /// </summary>
        private readonly MessageLogger logger = new MessageLogger("General", "BelneVel.MadaConfig.Resources.CommonResources");

        public MadaConfigTransformer(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        #region Implementation of ITransformer<in IDeviceController,IPlatformModel>

        /// <summary>
        /// If the firmware string is null or empty, nothing happens. A string that System.Version
        /// cannot parse throws from the constructor. For example, "8.2.7" gives Major 8 and Minor
        /// 2, so the code builds; "8.3" or "7.2" are skipped without any message.
        /// </summary>
        public void Process(IDeviceController deviceController, IPlatformModel model)
        {
            if (!string.IsNullOrEmpty(deviceController.FirmwareVersion))
            {
                var version = new System.Version(deviceController.FirmwareVersion);
                if (version.Major == 8 && version.Minor == 2)
                {
                    this.DoMachineVersionCheck(deviceController.ActiveDevices.OfType<IKinematicMachine>());
                    var mBuilder = new Krc4MadaBuilder(deviceController, serviceProvider);
                    try
                    {
                        mBuilder.Build(model);
                    }
                    catch (MadaConfigException ex)
                    {
                        this.logger.AddError(ex.ToString());
                        // A bare throw keeps the original stack trace after the error is logged.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// A machine with no version is skipped. A machine at 8.2.9 passes, while one at 8.3 or
        /// 8.3.0 logs InvalidMachineVersion and cancels the whole run at the first offender.
        /// </summary>
        private void DoMachineVersionCheck(IEnumerable<IKinematicMachine> machines)
        {
            var maxVersion = new System.Version(8, 3);
            foreach (var machine in machines)
            {
                if (machine.Version != null && machine.Version >= maxVersion)
                {
                    this.logger.AddError("InvalidMachineVersion", machine);
                    throw new CancelException();
                }
            }
        }
        #endregion
    }
}
