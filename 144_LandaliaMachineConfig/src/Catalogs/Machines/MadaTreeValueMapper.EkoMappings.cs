/*
 * Builds the mapping table for the Eko branch of the machine model, as part of the partial
 * MadaTreeValueMapper. RegisterEkoData is the entry point: it registers the top-level Eko entries,
 * then calls three helpers for motor, spring and slave-tension values. Each registration pairs a
 * target model type and an integer key with a function of IProcessorContext. Most values come from
 * GetResultFrom or FromEkoGlobal. Each of these takes one selector over an AxisElement or
 * DeviceElement and one over EkoAxis or IRobcorDat. Nested nodes are reached through
 * WhenEkoDataAvailable or named methods passed as method groups.
 */
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.EkoData;
using Landalia.MachineConfig.Files.Robcor;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
	public partial class MadaTreeValueMapper : ValueMapperBase
	{
		/// <summary>
		/// The registrations link node types into a chain. DriveProperties key 22 leads to the Eko
		/// properties, and EkoDriveProperties keys 2 and 3 lead to motor and gear.
		/// EkoGearProperties keys 4 and 5 lead to damper and spring. Within each target type, every
		/// key appears only once in this file.
		/// </summary>
		private void RegisterEkoData()
		{
			// For fade time and static correction, the IRobcorDat selector ignores its argument
			// and returns a constant: 24.0 here and false two lines down. Only the filter reads
			// the Robcor data, through GetEkoFilter. Because the DeviceElement selectors use
			// Global?., a device without a Global section gives null instead of throwing.
			Mappings.RegisterComplete<EkoProperties, double?>(3, (IProcessorContext context) => FromEkoGlobal((DeviceElement a) => a.Global?.FadeTime, (IRobcorDat r) => 24.0));
			Mappings.RegisterComplete<EkoProperties, double?>(1, (IProcessorContext context) => FromEkoGlobal((DeviceElement a) => a.Global?.Filter, (IRobcorDat r) => r.GetEkoFilter()));
			Mappings.RegisterComplete<EkoProperties, bool?>(2, (IProcessorContext context) => FromEkoGlobal((DeviceElement a) => a.Global?.UseStaticCorrection, (IRobcorDat r) => false));
			Mappings.Register<Model.DriveProperties>(22, CreateEkoPropertiesWhenAvailable);
			Mappings.Register<EkoDriveProperties>(2, WhenEkoDataAvailable<EkoMotorProperties>);
			Mappings.Register<EkoDriveProperties>(3, CreateEkoGearPropertiesWhenAvailable);
			Mappings.Register<EkoDriveProperties>(1, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Active, (EkoAxis r) => r.IsActive));
			RegisterEkoMotorProperties();
			Mappings.Register<EkoGearDamperProperties>(2, GetDamperAdaptionType);
			Mappings.Register<EkoGearDamperProperties>(1, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Damper.Damping, (EkoAxis r) => r.Gear.Damper.Damping));
			Mappings.Register<EkoGearDamperProperties>(3, GetDamperAdaptionTablePath);
			Mappings.Register<EkoGearProperties>(1, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Friction.Static, (EkoAxis r) => r.Gear.StaticFriction));
			Mappings.Register<EkoGearProperties>(2, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Friction.Steepness, (EkoAxis r) => r.Gear.SteepnessFriction));
			Mappings.Register<EkoGearProperties>(3, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Friction.Viscous, (EkoAxis r) => r.Gear.ViscousFriction));
			Mappings.Register<EkoGearProperties>(4, WhenEkoDataAvailable<EkoGearDamperProperties>);
			Mappings.Register<EkoGearProperties>(5, WhenEkoDataAvailable<EkoSpringProperties>);
			RegisterEkoSpringProperties();
			RegisterEkoSlaveProperties();
		}

		/// <summary>
		/// Each of the six motor values is chosen anew on every evaluation. When
		/// context.IsSlaveDrive() is true, it is read from Drivetrain.Slave.Motor and
		/// r.Slave.Motor. Otherwise it comes from the axis's own motor. So one registration serves
		/// both kinds of drive.
		/// </summary>
		private void RegisterEkoMotorProperties()
		{
			Mappings.Register<EkoMotorProperties>(4, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.Friction.Static, (EkoAxis r) => r.Motor.FrictionStatic) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.Friction.Static, (EkoAxis r) => r.Slave.Motor.FrictionStatic));
			Mappings.Register<EkoMotorProperties>(5, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.Friction.Steepness, (EkoAxis r) => r.Motor.FrictionSteepness) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.Friction.Steepness, (EkoAxis r) => r.Slave.Motor.FrictionSteepness));
			Mappings.Register<EkoMotorProperties>(6, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.Friction.Viscous, (EkoAxis r) => r.Motor.FrictionViscous) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.Friction.Viscous, (EkoAxis r) => r.Slave.Motor.FrictionViscous));
			Mappings.Register<EkoMotorProperties>(1, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.Inertia, (EkoAxis r) => r.Motor.Inertia) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.Inertia, (EkoAxis r) => r.Slave.Motor.Inertia));
			Mappings.Register<EkoMotorProperties>(2, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.KtCorrectionFactor, (EkoAxis r) => r.Motor.CorrectionFactor) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.KtCorrectionFactor, (EkoAxis r) => r.Slave.Motor.CorrectionFactor));
			Mappings.Register<EkoMotorProperties>(3, (IProcessorContext context) => (!context.IsSlaveDrive()) ? GetResultFrom(context, (AxisElement a) => a.Drivetrain.Motor.MaximumTorque, (EkoAxis r) => r.Motor.MaximumTorque) : GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave.Motor.MaximumTorque, (EkoAxis r) => r.Slave.Motor.MaximumTorque));
		}

		/// <summary>
		/// Keys 1 and 2 read the torque limits, and keys 3 and 4 read the filter settings. The
		/// AxisElement selectors chain ?. from Slave onward. A drivetrain with no slave, tension,
		/// filter or torque section therefore yields null rather than an exception.
		/// </summary>
		private void RegisterEkoSlaveProperties()
		{
			Mappings.Register<EkoSlaveTension>(3, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave?.Tension?.Filter?.CutoffFrequency, (EkoAxis r) => r.Slave.Tension.Filter.CutoffFrequencey));
			Mappings.Register<EkoSlaveTension>(4, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave?.Tension?.Filter?.Damping, (EkoAxis r) => r.Slave.Tension.Filter.Damping));
			Mappings.Register<EkoSlaveTension>(1, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave?.Tension?.Torque?.TensionMaximum, (EkoAxis r) => r.Slave.Tension.Torque.TensionMaximum));
			Mappings.Register<EkoSlaveTension>(2, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Slave?.Tension?.Torque?.Threshold, (EkoAxis r) => r.Slave.Tension.Torque.Threshold));
		}

		/// <summary>
		/// The spring, low-load stiffness and spring adaption entries nest. EkoSpringProperties key
		/// 5 builds the adaption through CreateAdaption, and EkoSpringAdaptionProperties key 4
		/// builds the low-load stiffness node through CreateStiffnessLowLoad.
		/// </summary>
		private void RegisterEkoSpringProperties()
		{
			Mappings.Register<EkoSpringProperties>(5, CreateAdaption);
			// Spring?. on the AxisElement side makes each of these spring values null when the
			// gear has no spring.
			Mappings.Register<EkoSpringProperties>(3, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.OffsetHighLoad, (EkoAxis r) => r.Gear.Spring.OffsetHighLoad));
			Mappings.Register<EkoSpringProperties>(2, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.StiffnessHighLoad, (EkoAxis r) => r.Gear.Spring.StiffnessHighLoad));
			Mappings.Register<EkoSpringProperties>(1, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.StiffnessLowLoad, (EkoAxis r) => r.Gear.Spring.StiffnessLowLoad));
			Mappings.Register<EkoSpringProperties>(4, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.WidthSpline, (EkoAxis r) => r.Gear.Spring.WidthSpline));
			// Range, polynomial coefficients and table path come from method groups, so they
			// receive the same IProcessorContext as the lambdas.
			Mappings.Register<EkoStiffnessLowLoadProperties>(1, GetLowLoadRange);
			Mappings.Register<EkoStiffnessLowLoadProperties>(3, GetPolynomialCoefficients);
			Mappings.Register<EkoStiffnessLowLoadProperties>(4, GetSpringTablePath);
			// Here the EkoAxis selectors also use Spring?.Adaption?., so both sides give null when
			// no spring or adaption is present.
			Mappings.Register<EkoSpringAdaptionProperties>(2, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.Adaption?.FactorHighLoad, (EkoAxis r) => r.Gear.Spring?.Adaption?.FactorHighLoad));
			Mappings.Register<EkoSpringAdaptionProperties>(3, (IProcessorContext context) => GetResultFrom(context, (AxisElement a) => a.Drivetrain.Gear.Spring?.Adaption?.InertiaCalculation, (EkoAxis r) => r.Gear.Spring?.Adaption?.InertiaCalculation));
			Mappings.Register<EkoSpringAdaptionProperties>(1, CreateAdaptionType);
			Mappings.Register<EkoSpringAdaptionProperties>(4, CreateStiffnessLowLoad);
		}
	}
}
