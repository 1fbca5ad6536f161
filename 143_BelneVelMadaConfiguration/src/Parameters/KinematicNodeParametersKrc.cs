/*
 * Exposes the configuration values of one kinematic node as typed IProperty objects, each bound to
 * a name under the "Mada/Krc" root. Most getters create their property description on first read,
 * store it in a backing field and hand back that same object on every later read. Five values
 * (AxisDirection, EncoderData, MasteringDirection, MotorAxisGearRatio, SpinParameters) go through
 * GetStrucPropertyDescription, the rest through GetPropertyDescription. AxisCouplings is rebuilt
 * on every read from the node's connections, and DecouplingPossible is built over a
 * CouplingGroupId path with CouplingGroupPropertyDescription.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.Parameters
{
	using System;


	/// <summary>
	/// Adds the KRC section on top of KinematicNodeParameters; the node handed to the base
	/// constructor is the one AxisCouplings filters connections against.
	/// </summary>
	public class KinematicNodeParametersKrc : KinematicNodeParameters, IKinematicNodeParametersKrc
	{
		/// <summary>
		/// Root passed with every property name except DecouplingPossible, which builds its path
		/// from RootPath instead.
		/// </summary>
		private const string rootPath = "Mada/Krc";

		/// <summary>
		/// Each field caches one property description and stays null until its getter runs for the
		/// first time; the backing field is not always named after its property, as dynamicData
		/// shows.
		/// </summary>
		private IProperty<bool> modelControlled;
		private IProperty<double> adjustmentVelocity;
		private IProperty<double> apoDistancePtp;
		private IProperty<bool> asyncT1Fast;
		private IProperty<bool> decouplingPossible;
		private IProperty<string> dynamicData;
		private IProperty<Direction> axisDirection;
		private IProperty<double> axisJerk;
		private IProperty<bool> brakeTestActivated;
		private IProperty<double> brakeTestAxisVel;
		private IProperty<double> brakeTestTravAngle;
		private IProperty<double> emergencyStopGearTorque;
		private IProperty<EncoderData> encoderData;
		private IProperty<double> jerkMa;
		private IProperty<bool> joggingPossible;
		private IProperty<double> mames;
		private IProperty<Direction> masteringDirection;
		private IProperty<int> masteringSequence;
		private IProperty<double> maximumAdjustmentDistance;
		private IProperty<double> maximumSpeedFactor;
		private IProperty<Fra> motorAxisGearRatio;
		private IProperty<bool> moveAsynchronously;
		private IProperty<double> rotationSpeedLimit;
		private IProperty<double> standstillVelocityTolerance;
		private IProperty<bool> sensorSimulation;
		private IProperty<Spin> spinParameters;
		private IProperty<double> stepDistance;
		private IProperty<double> nominalVelocity;
		private IProperty<int> positioningTime;
		private IProperty<double> positioningWindow;
		private IProperty<int> rampStopGroup;
		private IProperty<int> redAccAxc;
		private IProperty<int> redAccEmx;
		private IProperty<int> reducedAccelerationOverride;
		private IProperty<int> redVelAxc;
		private IProperty<int> velMotMon;
		private IProperty<int> velocityCpInT1;
		private IProperty<int> velocityEcoReduction;
		private IProperty<int> accelerationEcoReduction;

		/// <summary>
		/// Only forwards its arguments to the base; no property description is created here, so a
		/// property that is never read never builds one.
		/// </summary>
		public KinematicNodeParametersKrc(
			IKinematicNode kinematicNode,
			IPropertiesAccessor propertiesAccessor,
			IAccessRightsManager accessRightsManager, 
			IEnvironmentContext context) : base(kinematicNode, propertiesAccessor, accessRightsManager, context)
		{
		}

		#region KRC Configuration
		public IProperty<bool> ModelControlled
		{
			get
			{
				// Lazy cache pattern shared by the getters below: on the first read
				// modelControlled is null, so GetPropertyDescription<bool>("Mada/Krc",
				// "ModelControlled") runs and its result is stored; the second read finds the
				// field set and returns that instance without calling the base again.
				return this.modelControlled ?? (this.modelControlled = this.GetPropertyDescription<bool>(rootPath, "ModelControlled"));
			}
		}

		public IProperty<double> AdjustmentVelocity
		{
			get
			{
				return this.adjustmentVelocity ?? (this.adjustmentVelocity = this.GetPropertyDescription<double>(rootPath, "AdjustmentVelocity"));
			}
		}

		public IProperty<double> ApoDistancePtp
		{
			get
			{
				return this.apoDistancePtp ?? (this.apoDistancePtp = this.GetPropertyDescription<double>(rootPath, "ApoDistancePtp"));
			}
		}

		public IProperty<bool> AsyncT1Fast
		{
			get
			{
				return this.asyncT1Fast ?? (this.asyncT1Fast = this.GetPropertyDescription<bool>(rootPath, "AsyncT1Fast"));
			}
		}

		/// <summary>
		/// Unlike the other properties this one is not cached: each read returns a new
		/// GenericPropertyDescription.
		/// </summary>
		public IProperty<IEnumerable<IAxisCouplingConnection>> AxisCouplings
		{
			get
			{
				// The lambda captures this and is not run here; when it runs it keeps only the
				// IAxisCouplingConnection objects whose Source is this node, and object.Equals
				// gives false for a connection with a null Source.
				return new GenericPropertyDescription<IEnumerable<IAxisCouplingConnection>>(
					() => this.KinematicNode.GetConnections<IAxisCouplingConnection>().Where(acc => object.Equals(acc.Source, this.KinematicNode)), null);
			}
		}

		public IProperty<Direction> AxisDirection
		{
			get
			{
				// Direction is read with GetStrucPropertyDescription rather than
				// GetPropertyDescription, the same way EncoderData, MasteringDirection,
				// MotorAxisGearRatio and SpinParameters are.
				return this.axisDirection ?? (this.axisDirection = this.GetStrucPropertyDescription<Direction>(rootPath, "AxisDirection"));
			}
		}

		public IProperty<double> AxisJerk
		{
			get
			{
				return this.axisJerk ?? (this.axisJerk = this.GetPropertyDescription<double>(rootPath, "AxisJerk"));
			}
		}

		public IProperty<bool> BrakeTestActivated
		{
			get
			{
				return this.brakeTestActivated ?? (this.brakeTestActivated = this.GetPropertyDescription<bool>(rootPath, "BrakeTestActivated"));
			}
		}

		public IProperty<double> BrakeTestAxisVel
		{
			get
			{
				return this.brakeTestAxisVel ?? (this.brakeTestAxisVel = this.GetPropertyDescription<double>(rootPath, "BrakeTestAxisVel"));
			}
		}

		public IProperty<double> BrakeTestTravAngle
		{
			get
			{
				return this.brakeTestTravAngle ?? (this.brakeTestTravAngle = this.GetPropertyDescription<double>(rootPath, "BrakeTestTravAngle"));
			}
		}

		/// <summary>
		/// The bool is not read from an entry named DecouplingPossible; it comes from a
		/// CouplingGroupPropertyDescription over the coupling group id.
		/// </summary>
		public IProperty<bool> DecouplingPossible
		{
			get
			{
				// The path is formatted here rather than by the base, as RootPath followed by
				// "/CouplingGroupId", so for a RootPath of "A/B" it becomes "A/B/CouplingGroupId";
				// the instance is cached in decouplingPossible like the other properties.
				return this.decouplingPossible ?? (this.decouplingPossible =
					new CouplingGroupPropertyDescription(this.PropertiesAccessor, this.accessRightsManager, string.Format("{0}/{1}", RootPath, "CouplingGroupId")));
			}
		}

		/// <summary>
		/// Cached in the field dynamicData, while the name passed to the base is
		/// "DynamicModelData"; a rename must keep the string, not the field name, in line with the
		/// stored data.
		/// </summary>
		public IProperty<string> DynamicModelData
		{
			get
			{
				return this.dynamicData ?? (this.dynamicData = this.GetPropertyDescription<string>(rootPath, "DynamicModelData"));
			}
		}
		
		public IProperty<double> EmergencyStopGearTorque
		{
			get
			{
				return this.emergencyStopGearTorque ?? (this.emergencyStopGearTorque = this.GetPropertyDescription<double>(rootPath, "EmergencyStopGearTorque"));
			}
		}

		public IProperty<EncoderData> EncoderData
		{
			get
			{
				// EncoderData is both the property name and its value type, so the generic
				// argument here refers to the type.
				return this.encoderData ?? (this.encoderData = this.GetStrucPropertyDescription<EncoderData>(rootPath, "EncoderData"));
			}
		}

		public IProperty<double> JerkMa
		{
			get
			{
				return this.jerkMa ?? (this.jerkMa = this.GetPropertyDescription<double>(rootPath, "JerkMa"));
			}
		}

		public IProperty<bool> JoggingPossible
		{
			get
			{
				return this.joggingPossible ?? (this.joggingPossible = this.GetPropertyDescription<bool>(rootPath, "JoggingPossible"));
			}
		}

		public IProperty<double> Mames
		{
			get
			{
				return this.mames ?? (this.mames = this.GetPropertyDescription<double>(rootPath, "Mames"));
			}
		}

		public IProperty<Direction> MasteringDirection
		{
			get
			{
				return this.masteringDirection ?? (this.masteringDirection = this.GetStrucPropertyDescription<Direction>(rootPath, "MasteringDirection"));
			}
		}

		public IProperty<int> MasteringSequence
		{
			get
			{
				return this.masteringSequence ?? (this.masteringSequence = this.GetPropertyDescription<int>(rootPath, "MasteringSequence"));
			}
		}

		public IProperty<double> MaximumAdjustmentDistance
		{
			get
			{
				return this.maximumAdjustmentDistance ?? (this.maximumAdjustmentDistance = this.GetPropertyDescription<double>(rootPath, "MaximumAdjustmentDistance"));
			}
		}

		/// <summary>
		/// The property exposes a Fra value, read through the same struct accessor as Direction.
		/// </summary>
		public IProperty<Fra> MotorAxisGearRatio
		{
			get
			{
				return this.motorAxisGearRatio ?? (this.motorAxisGearRatio = this.GetStrucPropertyDescription<Fra>(rootPath, "MotorAxisGearRatio"));
			}
		}
		
		public IProperty<bool> MoveAsynchronously
		{
			get
			{
				return this.moveAsynchronously ?? (this.moveAsynchronously = this.GetPropertyDescription<bool>(rootPath, "MoveAsynchronously"));
			}
		}

		public IProperty<double> NominalVelocity
		{
			get
			{
				return this.nominalVelocity ?? (this.nominalVelocity = this.GetPropertyDescription<double>(rootPath, "NominalVelocity"));
			}
		}

		public IProperty<int> PositioningTime
		{
			get
			{
				return this.positioningTime ?? (this.positioningTime = this.GetPropertyDescription<int>(rootPath, "PositioningTime"));
			}
		}

		public IProperty<double> PositioningWindow
		{
			get
			{
				return this.positioningWindow ?? (this.positioningWindow = this.GetPropertyDescription<double>(rootPath, "PositioningWindow"));
			}
		}

		public IProperty<int> RedAccAxc
		{
			get
			{
				return this.redAccAxc ?? (this.redAccAxc = this.GetPropertyDescription<int>(rootPath, "RedAccAxc"));
			}
		}
		
		public IProperty<int> RedAccEmx
		{
			get
			{
				return this.redAccEmx ?? (this.redAccEmx = this.GetPropertyDescription<int>(rootPath, "RedAccEmx"));
			}
		}

		public IProperty<int> RedVelAxc
		{
			get
			{
				return this.redVelAxc ?? (this.redVelAxc = this.GetPropertyDescription<int>(rootPath, "RedVelAxc"));
			}
		}

		public IProperty<int> ReducedAccelerationOverride
		{
			get
			{
				return this.reducedAccelerationOverride ?? (this.reducedAccelerationOverride = this.GetPropertyDescription<int>(rootPath, "ReducedAccelerationOverride"));
			}
		}

		public IProperty<double> RotationSpeedLimit
		{
			get
			{
				return this.rotationSpeedLimit ?? (this.rotationSpeedLimit = this.GetPropertyDescription<double>(rootPath, "RotationSpeedLimit"));
			}
		}

		public IProperty<bool> SensorSimulation
		{
			get
			{
				return this.sensorSimulation ?? (this.sensorSimulation = this.GetPropertyDescription<bool>(rootPath, "SensorSimulation"));
			}
		}
		
		/// <summary>
		/// The Spin value is read under the name "SpinParameters", which differs from its type
		/// name.
		/// </summary>
		public IProperty<Spin> SpinParameters
		{
			get
			{
				return this.spinParameters ?? (this.spinParameters = this.GetStrucPropertyDescription<Spin>(rootPath, "SpinParameters"));
			}
		}

		public IProperty<double> StandstillVelocityTolerance
		{
			get
			{
				return this.standstillVelocityTolerance ?? (this.standstillVelocityTolerance = this.GetPropertyDescription<double>(rootPath, "StandstillVelocityTolerance"));
			}
		}

		public IProperty<double> StepDistance
		{
			get
			{
				return this.stepDistance ?? (this.stepDistance = this.GetPropertyDescription<double>(rootPath, "StepDistance"));
			}
		}

		/// <summary>
		/// The int values from here down use GetPropertyDescription&lt;int&gt; with the root path,
		/// and each one is cached in its own field.
		/// </summary>
		public IProperty<int> VelMotMon
		{
			get
			{
				return this.velMotMon ?? (this.velMotMon = this.GetPropertyDescription<int>(rootPath, "VelMotMon"));
			}
		}

		public IProperty<int> VelocityCpInT1
		{
			get
			{
				return this.velocityCpInT1 ?? (this.velocityCpInT1 = this.GetPropertyDescription<int>(rootPath, "VelocityCpInT1"));
			}
		}

		/// <summary>
		/// RampStopGroup sits after the velocity properties instead of in name order; its lookup
		/// and caching still follow the same pattern as the rest.
		/// </summary>
		public IProperty<int> RampStopGroup
		{
			get
			{
				return this.rampStopGroup ?? (this.rampStopGroup = this.GetPropertyDescription<int>(rootPath, "RampStopGroup"));
			}
		}

		/// <summary>
		/// The only double property in this last group; its value is read through
		/// GetPropertyDescription&lt;double&gt;.
		/// </summary>
		public IProperty<double> MaximumSpeedFactor
		{
			get
			{
				return this.maximumSpeedFactor ?? (this.maximumSpeedFactor = this.GetPropertyDescription<double>(rootPath, "MaximumSpeedFactor"));
			}
		}

		public IProperty<int> VelocityEcoReduction
		{
			get
			{
				return this.velocityEcoReduction ?? (this.velocityEcoReduction = this.GetPropertyDescription<int>(rootPath, "VelocityEcoReduction"));
			}
		}

		/// <summary>
		/// The last cached property; a new property here needs its own field, a getter that checks
		/// and fills that field, and a name string passed with rootPath.
		/// </summary>
		public IProperty<int> AccelerationEcoReduction
		{
			get
			{
				return this.accelerationEcoReduction ?? (this.accelerationEcoReduction = this.GetPropertyDescription<int>(rootPath, "AccelerationEcoReduction"));
			}
		}

		#endregion KRC Configuration
	}
}
