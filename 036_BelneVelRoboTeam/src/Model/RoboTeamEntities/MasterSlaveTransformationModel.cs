/*
 * Editable position of a slave kinematic machine relative to its master, built from a joint whose
 * start is the slave and whose end is the master. The constructor reads a base frame for each side
 * and stores their difference rounded to two decimals. The X, Y and Z properties, or the
 * ActualCoord/ActualCoordValue pair that exposes one axis at a time, let a view edit those offsets
 * with change notification. GetResultingSlaveTrafo then adds the edited offsets back onto the
 * master frame to give the slave's resulting position.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.RoboTeam.Model.RoboTeamEntities
{
    public class MasterSlaveTransformationModel : EntityModel
    {
        private CoordsEnum actualCoord;
        private Frame masterFrame;
        private double relativeX;
        private double relativeY;
        private double relativeZ;

        public MasterSlaveTransformationModel(IViewModel parent, JointModel joint)
            : base(parent)
        {
            Slave = joint.StartEntity.Data as IKinematicMachine;
            Master = joint.EndEntity.Data as IKinematicMachine;

            if (Master != null && Slave != null)
            {
                // Each side's frame is the first geometric state offset of the last entry that
                // GetHoldingMachinesTillWorld returns. When that list is empty, the machine's own
                // first geometric state offset is used.
                var holdingMachinesTillWorldMaster = Master.GetHoldingMachinesTillWorld();
                var holdingMachinesTillWorldSlave = Slave.GetHoldingMachinesTillWorld();
                if (holdingMachinesTillWorldMaster.Count > 0)
                    MasterFrame =
                        holdingMachinesTillWorldMaster[holdingMachinesTillWorldMaster.Count - 1].GeometricStates[0]
                            .Offset;
                else
                    MasterFrame = Master.GeometricStates[0].Offset;

                if (holdingMachinesTillWorldSlave.Count > 0)
                    SlaveFrame = holdingMachinesTillWorldSlave[holdingMachinesTillWorldSlave.Count - 1].GeometricStates[0]
                        .Offset;
                else
                    SlaveFrame = Slave.GeometricStates[0].Offset;

                // Differences are rounded to two decimals: slave X 1200.456 and master X 300.1
                // give relativeX 900.36. These fields are assigned directly, so no change
                // notification is raised during construction.
                relativeX = Math.Round((SlaveFrame.X - MasterFrame.X), 2);
                relativeY = Math.Round((SlaveFrame.Y - MasterFrame.Y), 2);
                relativeZ = Math.Round((SlaveFrame.Z - MasterFrame.Z), 2);
            }
        }

        public CoordsEnum ActualCoord
        {
            get { return actualCoord; }
            // This raises only ActualCoord, so a view bound to ActualCoordValue is not refreshed
            // here. SetActualCoord raises ActualCoordValue instead.
            set
            {
                actualCoord = value;
                FirePropertyChanged("ActualCoord");
            }
        }

        /// <summary>
        /// Reads or writes whichever relative axis ActualCoord selects. Writes go through the
        /// RelativeX, RelativeY and RelativeZ setters, so their own notifications fire as well. Any
        /// value outside X, Y and Z throws ArgumentOutOfRangeException in both directions.
        /// </summary>
        public double ActualCoordValue
        {
            get
            {
                switch (actualCoord)
                {
                    case CoordsEnum.X:
                        return RelativeX;
                    case CoordsEnum.Y:
                        return RelativeY;
                    case CoordsEnum.Z:
                        return RelativeZ;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                switch (actualCoord)
                {
                    case CoordsEnum.X:
                        RelativeX = value;
                        break;
                    case CoordsEnum.Y:
                        RelativeY = value;
                        break;
                    case CoordsEnum.Z:
                        RelativeZ = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                FirePropertyChanged("ActualCoordValue");
            }
        }

        public IKinematicMachine Master { get; set; }

        public Frame MasterFrame
        {
            get { return masterFrame; }
            set { masterFrame = value; }
        }

        public double RelativeX
        {
            get { return relativeX; }
            set
            {
                relativeX = value;
                FirePropertyChanged("RelativeX");
            }
        }

        public double RelativeY
        {
            get { return relativeY; }
            set
            {
                relativeY = value;
                FirePropertyChanged("RelativeY");
            }
        }

        public double RelativeZ
        {
            get { return relativeZ; }
            set
            {
                relativeZ = value;
                FirePropertyChanged("RelativeZ");
            }
        }

        public IKinematicMachine Slave { get; set; }

        public Frame SlaveFrame { get; set; }

        /// <summary>
        /// Gets the resulting X,Y,Z-PositionCoords of the Slave Machine
        /// </summary>
        /// <returns></returns>
        public Frame GetResultingSlaveTrafo()
        {
            return new Frame
            {
                X = masterFrame.X + relativeX,
                Y = masterFrame.Y + relativeY,
                Z = masterFrame.Z + relativeZ,
            };
        }

        /// <summary>
        /// Switches the edited axis without raising ActualCoord, but raises ActualCoordValue so a
        /// bound editor reloads the value for the newly chosen axis.
        /// </summary>
        public void SetActualCoord(CoordsEnum coordsEnum)
        {
            actualCoord = coordsEnum;
            FirePropertyChanged("ActualCoordValue");
        }
    }
}
