/*
 * Turns the machine's loaded data files, held in madaFiles, into dynamic-model values for the
 * mapper. Most per-axis getters fetch the axis element for the current processor context, return
 * null when there is none, and otherwise convert one nested sub-element (geometry, gear torque
 * line, additional load, passive geometry or counterbalancing spring) into a model object. Two
 * helpers build MappingResult values instead. They mark a field as partly handled, with a fresh
 * properties object, when Eko data exists for the axis, and as completely handled when it does
 * not.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
	using System;
	using System.Collections.Generic;
	using Files;
	using Files.AxisData;
	using Files.CFCore;
	using Files.EkoData;
	using Files.PropertiesXml;
	using Files.Robcor;
	using Io;
	using Logging;
	using Model;
	using ModelProcessing;
	using Tools;
	using BalancingMounting = Model.DynamicDataMountingType;

	public partial class MadaTreeValueMapper : ValueMapperBase
	{
		private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(MadaTreeValueMapper));

		/// <summary>
		/// The &amp;&amp; chain short-circuits, so Data is read only after the file object is known
		/// to be present and to exist on disk.
		/// </summary>
		private bool IsDynamicModelActive()
		{
			return this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists && this.madaFiles.RobcorDat.Data.IsDynamicModelActive();
		}

		/// <summary>
		/// Returns null when the axis data file is missing or has no platform element; otherwise
		/// only Platform is set on the new MachineDynamicData.
		/// </summary>
		private MachineDynamicData GetRobotDynamicData()
		{
			if (!this.madaFiles.AxisData.File.Exists)
			{
				return null;
			}

			PlatformElement platform = this.madaFiles.AxisData.Data.DynDat.Platform;
			if (platform == null)
			{
				return null;
			}

			return new MachineDynamicData { Platform = platform.ToPlatform() };
		}

		/// <summary>
		/// Returns false with NotHandled when the context has no Eko axis element. Otherwise it
		/// returns true: if gear, spring or adaption is absent along the null-conditional chain,
		/// the result is HandledCompletely, else PartiallyHandled with new
		/// EkoSpringAdaptionProperties.
		/// </summary>
		private bool TryCreateAdaptionFromEkoData(IProcessorContext context, out MappingResult mappingResult)
		{
			mappingResult = MappingResult.NotHandled();

			Files.EkoData.AxisElement ekoAxis = this.GetEkoAxisElement(context);
			if (ekoAxis != null)
			{
				SpringAdaptionElement springAdaptionElement = ekoAxis.Drivetrain.Gear?.Spring?.Adaption;

				mappingResult = springAdaptionElement == null
					                ? MappingResult.HandledCompletely()
					                : MappingResult.PartiallyHandled(new EkoSpringAdaptionProperties());

				return true;
			}

			return false;
		}

		/// <summary>
		/// The new() constraint lets it create an empty T for the partial result. A missing Robcor
		/// file and a missing Eko entry for the axis number both give HandledCompletely, not
		/// NotHandled.
		/// </summary>
		private MappingResult WhenEkoDataAvailable<T>(IProcessorContext context) where T : new()
		{
			int axisNumber = context.GetAxisNumber();

			if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists
			                                     && this.madaFiles.RobcorDat.Data.GetEko(axisNumber) != null)
			{
				return MappingResult.PartiallyHandled(new T());
			}

			return MappingResult.HandledCompletely();
		}

		/// <summary>
		/// Like the getters below, this checks only the axis element for null; the nested elements
		/// after it are read directly, so they must exist once an axis element is found.
		/// </summary>
		private Frame GetGeometryCenterOfMass(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.Geometry.CmFrame.ToFrame();
		}

		private Inertia GetGeometryInertia(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.Geometry.Inertia.ToInertia();
		}

		private XTorqueCharLine GetGearTorqueCharLineXAxis(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.Gear.TorqueCharLine.XAxis.ToXTorqueCharLine();
		}

		private YTorqueCharLine GetGearTorqueCharLineYAxis(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.Gear.TorqueCharLine.YAxis.ToYTorqueCharLine();
		}

		private ICollection<SpeedTorque> GetGearSpeedTorques(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.Gear.TorqueCharLine.SpeedTorques.ToSpeed();
		}

		private Frame GetAdditionalLoadCenterOfMass(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.AdditionalLoad.CmFrame.ToFrame();
		}

		private Inertia GetAdditionalLoadInertia(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.AdditionalLoad.Inertia.ToInertia();
		}

		private Frame GetPassiveGeometryCenterOfMass(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.PassiveGeometry.CmFrame.ToFrame();
		}

		private Inertia GetPassiveGeometryInertia(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			return axisDataAxis.PassiveGeometry.Inertia.ToInertia();
		}

		/// <summary>
		/// Both a missing axis element and a missing counterbalancing system yield null through the
		/// nullable enum; the spring and its mounting are then read without checks.
		/// </summary>
		private BalancingMounting? GetCounterBalancingMountingType(IProcessorContext context)
		{
			Files.AxisData.AxisElement axisDataAxis = this.GetAxisDataElement(context);
			if (axisDataAxis == null)
			{
				return null;
			}

			CbsTypeElement cbs = axisDataAxis.CounterBalancingSystem;

			if (cbs == null)
			{
				return null;
			}

			return cbs.Spring.Mounting.ToMountingType();
		}

		/// <summary>
		/// The context parameter is unused; the answer depends on the machineNumber field, and a
		/// null from MachineDat passes straight through.
		/// </summary>
		private bool? GetTransformationDisabled(IProcessorContext c)
		{
			return this.MachineDat.GetTransformationDisabled(this.machineNumber);
		}
	}
}
