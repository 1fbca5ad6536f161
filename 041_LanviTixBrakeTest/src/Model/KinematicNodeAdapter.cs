/*
 * Wraps one kinematic node for the brake test page. The constructor seeds the brake test flag from
 * the node's activation property and parses the axis type once. Name and editability are re-read
 * from the node on every access. Changes to the flag are re-raised as a change of
 * IsBrakeTestEnabled, which KinematicMachineAdapter listens to in order to refresh its aggregate
 * state.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows;
using LanviTix.BrakeTest.Enums;
using LanviTix.BrakeTest.Interfaces;
using LanviTix.BrakeTest.Properties;

namespace LanviTix.BrakeTest.Model
{
    public class KinematicNodeAdapter : NotifyPropertyChanged, IKinematicNodeAdapter
    {
        public IKinematicNode KinematicNode { get; }

        public string Name => KinematicNode.GetIdentifier();

        public AxisType AxisType { get; }

        public bool IsEditable => !KinematicNode.DecouplingPossible &&
                                  !GetAxisIsSimulated();

        public IBrakeTestProperty<bool> IsBrakeTestEnabled { get; }

        public KinematicNodeAdapter(IKinematicNode kinematicNode)
        {
            KinematicNode = kinematicNode ?? throw new ArgumentNullException(nameof(kinematicNode));
            IsBrakeTestEnabled = new BrakeTestProperty<bool>(KinematicNode.PropertiesRoot.GetValue<bool>(BrakeTestConstants.AxisBrakeTestActivatedPropertiesRoot));
            AxisType = GetAxisType();

            IsBrakeTestEnabled.PropertyChanged += PropertyChangedEventHandler;
        }

        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(nameof(IsBrakeTestEnabled));
        }

        private AxisType GetAxisType()
        {
            // A missing or unrecognized type string falls back to Unknown; as with any
            // Enum.TryParse, numeric strings also parse.
            if (!Enum.TryParse(KinematicNode.PropertiesRoot.GetValue<string>(BrakeTestConstants.AxisBrakeTestAxisTypePropertiesRoot),
                out AxisType axisType))
            {
                return AxisType.Unknown;
            }

            return axisType;
		}

        private bool GetAxisIsSimulated()
        {
            if (KinematicNode.MasterDrive == null)
            {
                return true;
            }
            
            var interpolator = KinematicNode.PropertiesRoot.GetValue<string>(BrakeTestConstants.AxisInterpolatorPropertiesRoot);
            // An interpolator other than KRC marks the axis as simulated, but a missing
            // interpolator property does not.
            if (interpolator != null && interpolator != BrakeTestConstants.KRC)
            {
                return true;
            }

            var nodeSimulationState = KinematicNode.MasterDrive.PropertiesRoot.GetValue<string>(BrakeTestConstants.MasterDriveMotionDriverSimulationPropertiesRoot);

            // Enum.Parse throws when the simulation property is missing or names no
            // DriveSimulationMode member.
            return (DriveSimulationMode)Enum.Parse(typeof(DriveSimulationMode), nodeSimulationState) ==
                DriveSimulationMode.Simulated;
        }
    }
}
