/*
 * Registers how a DynamicData model and its child objects are built and filled from MADA axis
 * data. Each Register call on DynamicData attaches one child type under an integer key through
 * CreateWhenAvailable. The RegisterComplete calls that follow fill that child's members, most by
 * reading one nullable value from the element GetAxisDataElement returns for the current context.
 * The last three registrations attach robot-wide data to RobotProperties, taken from helper
 * methods and the madaFiles set. RegisterDynamicData itself invokes none of the lambdas it passes;
 * it only hands them to Mappings.
 */
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Model;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        /// <summary>
        /// Called to add the dynamic-data entries to Mappings. Member keys repeat across different
        /// target types, such as 1 for geometry mass, gear Mg and spring K0, so a key only has
        /// meaning together with its target type.
        /// </summary>
        private void RegisterDynamicData()
        {
            // Whether a geometry child is actually created is decided by CreateWhenAvailable, not
            // here. Each child type gets its own key under DynamicData, 1 to 7, with 8 used for
            // the load reference string.
            Mappings.Register<DynamicData>(1, CreateWhenAvailable<DynamicDataGeometry>);
            Mappings.RegisterComplete<DynamicDataGeometry, Frame>(2, GetGeometryCenterOfMass); 
            Mappings.RegisterComplete<DynamicDataGeometry, Inertia>(3, GetGeometryInertia);
            // The chain yields null when no axis element exists for the context or the element has
            // no Mass. Geometry itself is read without a null check, so it must be present on
            // every element that is found.
            Mappings.RegisterComplete<DynamicDataGeometry, double?>(1, context => GetAxisDataElement(context)?.Geometry.Mass?.M);

            Mappings.Register<DynamicData>(2, CreateWhenAvailable<DynamicDataGear>);
            // Friction is optional and its values become null when it is absent, while
            // DynamicLimits further down is read without a null check.
            Mappings.RegisterComplete<DynamicDataGear, double?>(10, context => GetAxisDataElement(context)?.Gear.Friction?.Ad);
            Mappings.RegisterComplete<DynamicDataGear, double?>(7, context => GetAxisDataElement(context)?.Gear.Friction?.Rh);
            Mappings.RegisterComplete<DynamicDataGear, double?>(8, context => GetAxisDataElement(context)?.Gear.Friction?.Rv);
            Mappings.RegisterComplete<DynamicDataGear, double?>(9, context => GetAxisDataElement(context)?.Gear.Friction?.Rz);
            // The torque characteristic lines and the speed-torque collection come from helper
            // methods rather than from a single property read.
            Mappings.RegisterComplete<DynamicDataGear, XTorqueCharLine>(5, GetGearTorqueCharLineXAxis);
            Mappings.RegisterComplete<DynamicDataGear, YTorqueCharLine>(6, GetGearTorqueCharLineYAxis);
            Mappings.RegisterComplete<DynamicDataGear, ICollection<SpeedTorque>>(11, GetGearSpeedTorques);
            Mappings.RegisterComplete<DynamicDataGear, double?>(4, context => GetAxisDataElement(context)?.Gear.DynamicLimits.Jerk);
            Mappings.RegisterComplete<DynamicDataGear, double?>(3, context => GetAxisDataElement(context)?.Gear.DynamicLimits.Mg_Em);
            Mappings.RegisterComplete<DynamicDataGear, double?>(1, context => GetAxisDataElement(context)?.Gear.DynamicLimits.Mg);            
            Mappings.RegisterComplete<DynamicDataGear, double?>(2, context => GetAxisDataElement(context)?.Gear.DynamicLimits.TrqTol);
            Mappings.RegisterComplete<DynamicDataGear, double?>(12, context => GetAxisDataElement(context)?.Gear.DynamicLimits.TrqTol);

            // Motor limits are read through Motor.DynamicLimits with no null check below the
            // element level.
            Mappings.Register<DynamicData>(3, CreateWhenAvailable<DynamicDataMotor>);
            Mappings.RegisterComplete<DynamicDataMotor, double?>(2, context => GetAxisDataElement(context)?.Motor.DynamicLimits.MaxEkin);
            Mappings.RegisterComplete<DynamicDataMotor, double?>(1, context => GetAxisDataElement(context)?.Motor.DynamicLimits.S);
            Mappings.RegisterComplete<DynamicDataMotor, double?>(3, context => GetAxisDataElement(context)?.Motor.DynamicLimits.TrqRate_Em);

            Mappings.Register<DynamicData>(4, CreateWhenAvailable<LoadData>);
            Mappings.RegisterComplete<LoadData, Frame>(2, GetAdditionalLoadCenterOfMass);
            Mappings.RegisterComplete<LoadData, Inertia>(3, GetAdditionalLoadInertia);
            Mappings.RegisterComplete<LoadData, double?>(1, context => GetAxisDataElement(context)?.AdditionalLoad.Mass?.M);
            // This member is registered on DynamicData itself, not on LoadData, so the reference
            // string sits beside the child objects under key 8.
            Mappings.RegisterComplete<DynamicData, string>(8, GetAdditionalLoadReference);

            Mappings.Register<DynamicData>(7, CreateWhenAvailable<DynamicDataPassiveGeometry>);
            Mappings.RegisterComplete<DynamicDataPassiveGeometry, Frame>(2, GetPassiveGeometryCenterOfMass);
            Mappings.RegisterComplete<DynamicDataPassiveGeometry, Inertia>(3, GetPassiveGeometryInertia);
            Mappings.RegisterComplete<DynamicDataPassiveGeometry, double?>(1, context => GetAxisDataElement(context)?.PassiveGeometry.Mass?.M);
            // CouplingFactor is dereferenced directly, so only a missing element yields null here,
            // while a missing Mass only nulls the mass value.
            Mappings.RegisterComplete<DynamicDataPassiveGeometry, double?>(4, context => GetAxisDataElement(context)?.PassiveGeometry.CouplingFactor.R);

            // Spring and Hydro are named with the Model prefix, so these registrations use the
            // types from the Model namespace.
            Mappings.Register<DynamicData>(5, CreateWhenAvailable<Model.Spring>);
            // CounterBalancingSystem is optional: when it is missing every spring value is null,
            // but once it is present its Spring must be non-null.
            Mappings.RegisterComplete<Model.Spring, double?>(1, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.K0);
            Mappings.RegisterComplete<Model.Spring, double?>(6, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.L2);
            Mappings.RegisterComplete<Model.Spring, double?>(7, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.L3);
            Mappings.RegisterComplete<Model.Spring, double?>(3, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.L);
            // The mounting type is resolved by a helper and is a nullable enum, unlike the numeric
            // spring values around it.
            Mappings.RegisterComplete<Model.Spring, DynamicDataMountingType?>(8, GetCounterBalancingMountingType);
            Mappings.RegisterComplete<Model.Spring, double?>(5, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.PreLoad);
            Mappings.RegisterComplete<Model.Spring, double?>(2, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.R);
            Mappings.RegisterComplete<Model.Spring, double?>(4, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Spring.Rate);

            Mappings.Register<DynamicData>(6, CreateWhenAvailable<Model.Hydro>);
            Mappings.RegisterComplete<Model.Hydro, double?>(4, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.A);
            Mappings.RegisterComplete<Model.Hydro, double?>(8, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.Kappa);
            Mappings.RegisterComplete<Model.Hydro, double?>(1, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.K0);
            Mappings.RegisterComplete<Model.Hydro, double?>(9, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.L2);
            Mappings.RegisterComplete<Model.Hydro, double?>(10, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.L3);
            Mappings.RegisterComplete<Model.Hydro, double?>(3, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.L);
            // ForceDirection is mapped as int?, while every other hydro value is double?.
            Mappings.RegisterComplete<Model.Hydro, int?>(12, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.ForceDirection);
            Mappings.RegisterComplete<Model.Hydro, double?>(2, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.R);
            Mappings.RegisterComplete<Model.Hydro, double?>(6, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.P0);
            Mappings.RegisterComplete<Model.Hydro, double?>(7, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.P1);
            Mappings.RegisterComplete<Model.Hydro, double?>(5, context => GetAxisDataElement(context)?.CounterBalancingSystem?.Hydro.V0);

            // The context argument is ignored, so the robot dynamic data is the same whichever
            // node is being mapped.
            Mappings.RegisterComplete<RobotProperties, MachineDynamicData>(80, c => GetRobotDynamicData());
            Mappings.RegisterComplete<RobotProperties, DeltaWorkspace>(81, context =>
            {
                // Only the existence of the machine data file is checked before its Data is read.
                // When the file is absent the workspace is null, not an empty object.
                if(madaFiles.MachineDat.File.Exists)
                {
                    return madaFiles.MachineDat.Data.GetDeltaWorkspace();
                }
                return null;

            });
            Mappings.RegisterComplete<RobotProperties, DenavitHartenbergParameters>(82, context =>
            {
                if (madaFiles.DhParamters.Exists)
                {
                    // The parser reads JSON straight from the stream OpenRead returns. When the
                    // file does not exist, the parameters are null.
                    return DenavitHartenbergParameters.Parser.ParseJson(madaFiles.DhParamters.OpenRead());
                }
                return null;
            });
        }
    }
}
