using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.FileModel.KRCAxes;
using BelneVel.MadaConfig.FileModel.NGAxis;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel
{
    /// <summary>
    /// Wraps one kinematic node together with its machine-data provider and its position within the
    /// drive channels.
    /// </summary>
    public class KinematicNodeWrapper : IKinematicNodeWrapper
    {
        private IMadaParameter controlType;

        #region private static properties

        private const string ControlType = "ControlType";
        
        #endregion

        public KinematicNodeWrapper()
        {
            this.AttachedMotors = new List<AxisToolMotor>();
        }

        /// <summary>
        /// Numerical identification in the drive channel scope, starting with 1
        /// </summary>
        public int AxisId { get; set; }

        /// <summary>
        /// Axis index in the scope of all drive channels
        /// </summary>
        public int AxisIndex { get; set; }
        
        /// <summary>
        /// Axis index in the global axis sequence (global across all drive channels)
        /// </summary>
        public int InternalAxisIndex { get; set; }

        /// <summary>
        /// Gets or sets the KinematicNode
        /// </summary>
        public IKinematicNode KinematicNode { get; set; }

        /// <summary>
        /// Gets the KinematicMachine
        /// </summary>
        public IKinematicMachine KinematicMachine
        {
            get
            {
                // Throws NullReferenceException if KinematicNode has not been set.
                return this.KinematicNode.KinematicMachine;
            }
        }

        /// <summary>
        /// Gets or sets the MadaParameterProvider
        /// </summary>
        public IMadaParameterProvider MadaParameterProvider { get; set; }

        /// <summary>
        /// Gets or sets the list of linked motors. E.g motor, brake, supplies.
        /// </summary>
        public List<AxisToolMotor> AttachedMotors { get; set; }

        /// <summary>
        /// Gets or sets the parent drive channel.
        /// </summary>
        public DriveChannel ParentDriveChannel { get; set; }

        public AxisModeExecution GetAxisMode()
        {
            return this.KinematicNode.Joint.AxisMode;
        }

        public axisControlTypeType GetControlType()
        {
            // The control-type parameter is looked up once and cached. A later change of the
            // provider or the joint's machine data is not seen by this method.
            if (this.controlType == null)
            {
                this.controlType = this.MadaParameterProvider.GetMadaByName(this.KinematicNode.Joint.MachineData, KinematicNodeWrapper.ControlType);
            }

            // Throws if the parameter value is not an axisControlTypeType member name.
            return (axisControlTypeType)Enum.Parse(typeof(axisControlTypeType), Convert.ToString(this.controlType.ParameterValue, CultureInfo.InvariantCulture));
        }
    }
}
