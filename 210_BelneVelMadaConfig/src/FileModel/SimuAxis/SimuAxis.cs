using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxis
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class machineType
    {

        private string nameField;
        public machineType()
        {
            this.nameField = "";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class AxisData
    {

        private SpeedTorqueData speedTorqueDataField;

        private ControlData controlDataField;

        private axisTypeType axisTypeField;

        private axisModeType axisModeField;

        private double accelerationTimeField;

        private double accelerationTimeUnderLoadField;

        private double brakeHoldingTorqueField;

        private double brakeOpenTimeField;

        private double emergencyStopTorqueField;

        private bool emergencyStopTorqueFieldSpecified;

        private double inertiaOfPowerTrainField;

        private double maximalCurrentField;

        private decimal maximalPositionLagField;

        private double motorHoldingTorqueField;

        private double nominalSpeedField;

        private double servoOffTimeField;

        private double positionField;

        private bool posLagMonitoringField;
        public AxisData()
        {
            this.axisTypeField = axisTypeType.Rotator;
            this.axisModeField = axisModeType.StandAlone;
            this.positionField = 0D;
            this.posLagMonitoringField = false;
        }


        /// <remarks/>
        public SpeedTorqueData SpeedTorqueData
        {
            get
            {
                return this.speedTorqueDataField;
            }
            set
            {
                this.speedTorqueDataField = value;
            }
        }

        /// <remarks/>
        public ControlData ControlData
        {
            get
            {
                return this.controlDataField;
            }
            set
            {
                this.controlDataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(axisTypeType.Rotator)]
        public axisTypeType AxisType
        {
            get
            {
                return this.axisTypeField;
            }
            set
            {
                this.axisTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(axisModeType.StandAlone)]
        public axisModeType AxisMode
        {
            get
            {
                return this.axisModeField;
            }
            set
            {
                this.axisModeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AccelerationTime
        {
            get
            {
                return this.accelerationTimeField;
            }
            set
            {
                this.accelerationTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double AccelerationTimeUnderLoad
        {
            get
            {
                return this.accelerationTimeUnderLoadField;
            }
            set
            {
                this.accelerationTimeUnderLoadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BrakeHoldingTorque
        {
            get
            {
                return this.brakeHoldingTorqueField;
            }
            set
            {
                this.brakeHoldingTorqueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double BrakeOpenTime
        {
            get
            {
                return this.brakeOpenTimeField;
            }
            set
            {
                this.brakeOpenTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double EmergencyStopTorque
        {
            get
            {
                return this.emergencyStopTorqueField;
            }
            set
            {
                this.emergencyStopTorqueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmergencyStopTorqueSpecified
        {
            get
            {
                return this.emergencyStopTorqueFieldSpecified;
            }
            set
            {
                this.emergencyStopTorqueFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double InertiaOfPowerTrain
        {
            get
            {
                return this.inertiaOfPowerTrainField;
            }
            set
            {
                this.inertiaOfPowerTrainField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaximalCurrent
        {
            get
            {
                return this.maximalCurrentField;
            }
            set
            {
                this.maximalCurrentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MaximalPositionLag
        {
            get
            {
                return this.maximalPositionLagField;
            }
            set
            {
                this.maximalPositionLagField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MotorHoldingTorque
        {
            get
            {
                return this.motorHoldingTorqueField;
            }
            set
            {
                this.motorHoldingTorqueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NominalSpeed
        {
            get
            {
                return this.nominalSpeedField;
            }
            set
            {
                this.nominalSpeedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ServoOffTime
        {
            get
            {
                return this.servoOffTimeField;
            }
            set
            {
                this.servoOffTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool PosLagMonitoring
        {
            get
            {
                return this.posLagMonitoringField;
            }
            set
            {
                this.posLagMonitoringField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class ParameterSet
    {
        private string nameField;

        private double lgField;

        private double gVelField;

        private double iVelField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Lg
        {
            get
            {
                return this.lgField;
            }
            set
            {
                this.lgField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GVel
        {
            get
            {
                return this.gVelField;
            }
            set
            {
                this.gVelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double IVel
        {
            get
            {
                return this.iVelField;
            }
            set
            {
                this.iVelField = value;
            }
        }
    }

    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SimuAxis
    {
        public BelneVel.MadaConfig.FileHelper.Version Version { get; set; }

        public machineType Machine { get; set; }

        public AxisData AxisData { get; set; }
    }
}
