/*
 * Builds the MMAxisAdapter XML file that describes master/slave drive coupling, and registers it
 * with the mada file model. GenerateMadaFile walks the controller's kinematic node sequence. For
 * each master drive that has slaves, it adds one Axis element keyed by that drive's number in
 * driveDict. The two AddSlaves overloads then recurse through nested slave drives, and each one
 * becomes a SlaveElement through CreateSlaveEntry using that drive's KRC parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.CoreUtil.Misc;
using Syritia.ObjectStore;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class MMAxisAdapterFileGenerator : MadaFileGenerator
    {
        public MMAxisAdapterFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        public virtual void GenerateMadaFile(IDictionary<IDrive, int> driveDict)
        {
            // Records ids already written, so a master id met again yields no second Axis element;
            // later occurrences are skipped silently.
            var usedIds = new HashSet<int>();
            var mdrMmAxisAdapterFile = new MMAxisAdapterFile(GetVersion());
            mdrMmAxisAdapterFile.KrcVersion = VersionToGenerateFor;
            // Nodes without a drive produce null here; the loop filters them out, not the query.
            var masterDrives = MadaServices.GetKinematicNodeSequence(DeviceController).Select(n => n.MasterDrive );

            foreach (var masterDrive in masterDrives)
            {
                if (masterDrive != null && masterDrive.SlaveDrives.Count != 0)
                {
                    Logger.Debug("Found slave drive for master {0}", masterDrive.DisplayName);

                    // A master missing from driveDict fails with a MadaConfigException that names
                    // it; a missing slave fails later through the dictionary indexer.
                    if (!driveDict.ContainsKey(masterDrive))
                    {
                        throw new MadaConfigException(string.Format("Could not find the drive {0} in the drive dictionary", masterDrive.DisplayName));
                    }
                    int id = driveDict[masterDrive];
                    if (!usedIds.Contains(id))
                    {
                        var mmAxisAdapterAxis = new MMAxisAdapterAxisElement(new XElement("Axis", new XAttribute("ID", id)));
                        AddSlaves(masterDrive, mmAxisAdapterAxis, driveDict);
                        mdrMmAxisAdapterFile.Axes.AddAxis(mmAxisAdapterAxis);
                        usedIds.Add(id);
                    }
                }
            }
            // The manifest sends the file to a fixed controller location and asks for any existing
            // copy there to be overwritten.
            const string mmAxisDosName = "Config:\\User\\Common\\Mada\\MMAxisAdapter.xml";
            var manifest = new Atoms.Device.ExternalFileManifest
            {
                ElementType = "Config",
                ActionParameter = mmAxisDosName,
                AdditionType = Atoms.Device.ExternalFileAdditionType.CopyAndOverwrite,
            };
            mdrMmAxisAdapterFile.Manifest = manifest;
                    MadaFileModel.AddFile(mdrMmAxisAdapterFile);
        }

        /// <summary>
        /// Adds a master's direct slaves to its Axis element and recurses into their slaves through
        /// the SlaveElement overload, so the XML nesting follows the SlaveDrives tree depth-first.
        /// </summary>
        private void AddSlaves(IDrive master, MMAxisAdapterAxisElement mmAxis, IDictionary<IDrive, int> driveDict)
        {
            foreach (var slaveDrive in master.SlaveDrives)
            {
                var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(slaveDrive, EnvironmentContext);
                SlaveType slaveType = driveParameters.SlaveType.Value;
                var id = driveDict[slaveDrive];
                var ele = CreateSlaveEntry(slaveType, id, driveParameters, slaveDrive);
                mmAxis.AddSlave(ele);
                if (slaveDrive.SlaveDrives.Count > 0)
                    AddSlaves(slaveDrive, ele, driveDict);
            }
        }

        /// <summary>
        /// Reversion is always set; GEARBOX adds speed lag and torque ratio, COUPION and KIN_FOLLOW
        /// add position lag, and any other type carries only reversion. NONE is rejected with an
        /// exception that names the drive.
        /// </summary>
        private SlaveElement CreateSlaveEntry(SlaveType slaveType, int id, IDriveParametersKrc driveParameters, IDrive drive)
        {
            if (slaveType == SlaveType.NONE)
            {
                throw Exceptions.ExceptionHelper.GetMadaConfigException("SlaveType not specified", "SlaveTypeNoneNotAllowed", drive.DefaultName());
            }

            var slave = new SlaveElement(slaveType.ToString(), id);
            slave.Reversion = driveParameters.Reversion.Value;

            if (slaveType == SlaveType.GEARBOX)
            {
                slave.SpeedLag = driveParameters.SpeedLag.Value;
                slave.TorqueRatio = driveParameters.TorqueRatio.Value;
            }
            if (slaveType == SlaveType.COUPION)
            {
                slave.PositionLag = driveParameters.PositionLag.Value;
            }

            if (slaveType == SlaveType.KIN_FOLLOW)
            {
                slave.PositionLag = driveParameters.PositionLag.Value;

                // A tensioning value that is absent, or that DoubleUtil finds close to 0.0, is
                // stored as null; only a clearly nonzero value is written.
                if (!driveParameters.Tensioning.Exists ||
                    DoubleUtil.AreClose(driveParameters.Tensioning.Value, 0.0))
                {
                    slave.Tensioning = null;
                }
                else
                {
                    slave.Tensioning = driveParameters.Tensioning.Value;
                }
            }
            return slave;
        }

        /// <summary>
        /// Mirrors the Axis overload but attaches to a SlaveElement, which lets slave chains nest
        /// to any depth.
        /// </summary>
        private void AddSlaves(IDrive master, SlaveElement slaveElement, IDictionary<IDrive, int> driveDict)
        {
            foreach (var slaveDrive in master.SlaveDrives)
            {
                var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(slaveDrive, EnvironmentContext);
                SlaveType slaveType = driveParameters.SlaveType.Value;
                var id = driveDict[slaveDrive];
                var ele = CreateSlaveEntry(slaveType, id, driveParameters, slaveDrive);
                slaveElement.AddSlave(ele);
                if(slaveDrive.SlaveDrives.Count > 0)
                    AddSlaves(slaveDrive, ele, driveDict);
            }
        }
    }
}
