/*
 * Reads and writes the settings of one external kinematic in a KRL machine data model, selected by
 * the machine index given at construction. The index is spliced into variable names such as
 * $ET{n}_AX, $ET{n}_NAME and the frame variables, and it picks field ET{n} of $EX_KIN. Enum
 * settings pass through KrlEnumerationClass as member names, frames pass through KrlFrameClass,
 * and the name is stored in a character array whose size follows the controller version.
 */
namespace BelneVel.MadaConfiguration.Parameters
{
    using System;
    using System.Globalization;
    using Atoms.Kinematic;
    using AtomsServices;
    using JetBrains.Annotations;
    using Interfaces;
    using KrcTypes;
    using Atomizers;
    using Krl.CodeGeneration;
    using Krl.CodeGeneration.KrlDataTypes;
    using Krl.CodeGeneration.PredefinedDataTypes;

    internal class MachineDatExtKinParameters : IMachineDatExtKinParameters
    {
        private readonly int machineIndex;
        private readonly Version controllerVersion;
        private readonly IKrlDatModel model;
        /// <summary>
        /// Caches the $ET{n}_AX struct after its first read through ExtKin, so the axis properties
        /// and Transformation share one lookup.
        /// </summary>
        private KrlStructClass axisInExtKin;

        public MachineDatExtKinParameters([NotNull] IKrlDatModel model, int machineIndex, [CanBeNull] Version controllerVersion)
        {
            // Only the model is required; controllerVersion may be null and is passed unchanged to
            // MachineConstants when the name is written.
            this.model = model ?? throw new ArgumentNullException(nameof(model));
            this.machineIndex = machineIndex;
            this.controllerVersion = controllerVersion;
        }

        public ExternalAxis Axis1
        {
            get
            {
                var axis = this.ExtKin[$"TR_A{1}"] as KrlEnumerationClass;
                // Enum.Parse maps the stored name to ExternalAxis and throws if the text matches
                // no member; Axis2 and Axis3 read TR_A2 and TR_A3 the same way.
                return (ExternalAxis)Enum.Parse(typeof(ExternalAxis), axis.GetValue());
            }

            set
            {
                (this.ExtKin[$"TR_A{1}"] as KrlEnumerationClass).SetValue(value.ToString());
            }
        }

        public ExternalAxis Axis2
        {
            get
            {
                var axis = this.ExtKin[$"TR_A{2}"] as KrlEnumerationClass;
                return (ExternalAxis)Enum.Parse(typeof(ExternalAxis), axis.GetValue());
            }

            set
            {
                (this.ExtKin[$"TR_A{2}"] as KrlEnumerationClass).SetValue(value.ToString());
            }
        }

        public ExternalAxis Axis3
        {
            get
            {
                var axis = this.ExtKin[$"TR_A{3}"] as KrlEnumerationClass;
                return (ExternalAxis)Enum.Parse(typeof(ExternalAxis), axis.GetValue());
            }

            set
            {
                (this.ExtKin[$"TR_A{3}"] as KrlEnumerationClass).SetValue(value.ToString());
            }
        }

        public int ExternalAxesBrakeDelay
        {
            get
            {
                // The variable name contains no index, so every instance reads and writes the same
                // $BRK_DEL_EX, whatever its machineIndex.
                return this.model.GetVariable<KrlIntegerClass>("$BRK_DEL_EX").Value;
            }

            set
            {
                this.model.GetVariable<KrlIntegerClass>("$BRK_DEL_EX").SetValue(value);
            }
        }

        public ExKinType ExternalKinematicsType
        {
            get
            {
                var exKin = this.model.GetVariable<KrlStructClass>("$EX_KIN");
                // With machineIndex 3, this reads field ET3 of the $EX_KIN struct.
                var exKinType = exKin[$"ET{this.machineIndex}"] as KrlEnumerationClass;
                return (ExKinType)Enum.Parse(typeof(ExKinType), exKinType.GetValue());
            }

            set
            {
                ((this.model.GetVariable<KrlStructClass>("$EX_KIN"))[$"ET{this.machineIndex}"] as KrlEnumerationClass).SetValue(value.ToString());
            }
        }

        public string Name
        {
            get
            {
                KrlCharArrayClass name = this.model.GetVariable<KrlCharArrayClass>($"$ET{this.machineIndex}_NAME");
                return name.GetString();
            }

            set
            {
                var name = $"$ET{this.machineIndex}_NAME";
                // The declared length comes from the controller version, not from the incoming
                // value.
                var newLength = MachineConstants.GetMaxExternalKinematicNameLength(this.controllerVersion);

                // Redeclares the array only when its current length differs, say 24 declared but
                // 32 required. A KrlModuleModelManager then rebuilds its lookup dictionaries so
                // the next GetVariable sees the resized variable.
                if (model.GetVariable<KrlCharArrayClass>(name).Length != newLength)
                {
                    ((Krl.Module)this.model.ContainedModel).DeclarationList.ArraySetSizeOf(name, new[] { newLength });
                    if (this.model is KrlModuleModelManager modelManager)
                    {
                        modelManager.RefreshDictonaries();
                    }
                }

                // Longer values are cut to the declared length, so a 30-character name with a
                // limit of 24 keeps its first 24 characters; shorter values are written as given.
                model.GetVariable<KrlCharArrayClass>(name).SetString(value.Length > newLength ? value.Substring(0, newLength) : value);
            }
        }

        public TrafoDescription Transformation
        {
            get
            {
                // Only indices 1 to 6 are accepted; any other index throws
                // ArgumentOutOfRangeException with the index text as its parameter name.
                if (this.machineIndex > 0 & this.machineIndex <= 6)
                {
                    var trafoDescription = new TrafoDescription();

                    // Collects up to three axis frames in order and stops at the first axis whose
                    // TR_A entry is missing or holds NONE, so a kinematic with two axes yields two
                    // frames.
                    for (var i = 1; i <= 3; i++)
                    {
                        var axisType = this.ExtKin[$"TR_A{i}"] as KrlEnumerationClass;
                        if (axisType == null || axisType.Value.GetString() == "NONE")
                            break;

                        KrlFrameClass trafo = null;
                        // Axis 1 maps to $ET{n}_TA1KR, axis 2 to $ET{n}_TA2A1 and axis 3 to
                        // $ET{n}_TA3A2.
                        switch (i)
                        {
                            case 1:
                                trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA1KR");
                                break;
                            case 2:
                                trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA2A1");
                                break;
                            case 3:
                                trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA3A2");
                                break;
                        }

                        trafoDescription.Add(trafo.ToFrame());
                    }

                    // The flange and measurement pin frames are read whatever the axis count.
                    var flange = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TFLA3");
                    trafoDescription.Flange = flange.ToFrame();

                    var measurementPin = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TPINFL");
                    trafoDescription.MeasurementPin = measurementPin.ToFrame();

                    return trafoDescription;
                }

                throw new ArgumentOutOfRangeException(this.machineIndex.ToString(CultureInfo.InvariantCulture));
            }

            set
            {
                // Writes frames by position, index 0 to $ET{n}_TA1KR, 1 to $ET{n}_TA2A1 and 2 to
                // $ET{n}_TA3A2, in the same order the getter reads them.
                for (var i = 0; i < value.Count; i++)
                {
                    var frame = value[i];

                    KrlFrameClass trafo = null;
                    switch (i)
                    {
                        case 0:
                            trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA1KR");
                            break;
                        case 1:
                            trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA2A1");
                            break;
                        case 2:
                            trafo = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TA3A2");
                            break;
                    }

                    (trafo).SetValues(frame.ToArray());
                }

                var flange = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TFLA3");
                flange.SetValues(value.Flange.ToArray());

                // The flange is always written, but the measurement pin only when the description
                // carries one, so an absent pin leaves the stored frame unchanged.
                if (value.MeasurementPin.HasValue)
                {
                    var measurementPin = this.model.GetVariable<KrlFrameClass>($"$ET{this.machineIndex}_TPINFL");
                    measurementPin.SetValues(value.MeasurementPin.Value.ToArray());
                }
            }
        }

        private KrlStructClass ExtKin
        {
            get
            {
                // With machineIndex 2, the cached struct is $ET2_AX.
                return this.axisInExtKin ?? (this.axisInExtKin = this.model.GetVariable<KrlStructClass>($"$ET{this.machineIndex}_AX"));
            }
        }
    }
}
