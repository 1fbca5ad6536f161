/*
 * Fills a machine data model and the KRL data model behind it with default values.
 * CreateDefaultDat is the only public entry point. It stores both models in fields, sets typed
 * properties on the machine model directly, and uses the private helpers to create, reset and fill
 * named $-variables in the KRL model. KssVersion decides which version-dependent variables are
 * created and how long the external kinematic name arrays are. When the KRL model was initialized
 * from a file, workspaces and home positions keep their loaded values, and $SEQ_CAL and $SPC_KIN
 * are created only when they are absent.
 */
namespace BelneVel.MadaConfiguration.FileGenerators.MachineDat
{
    using Atoms.Kinematic;
    using AtomsServices;
    using AtomsServices.Interfaces.CodeGeneration;
    using AtomsServices.KinematicMachineServices;
    using CoreUtil.ExtensionMethods;
    using BelneVel.MadaConfiguration.Interfaces;
    using BelneVel.MadaConfiguration.KrcTypes;
    using Krl;
    using Krl.CodeGeneration;
    using Krl.CodeGeneration.KrlDataTypes;
    using Krl.CodeGeneration.PredefinedDataTypes;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using KinematicClass = KrcTypes.KinematicClass;

    /// <summary>
    /// Default creator for the machine data file. It holds per-call state in two fields, so one
    /// instance should not fill two models at the same time.
    /// </summary>
    [SuppressMessage( "ReSharper", "UseIndexedProperty" )]
    public class DefaultMachineDatCreator : IDefaultDatCreator
    {
        /// <summary>
        /// KRL data model being filled; every helper writes named variables through it. Assigned at
        /// the start of CreateDefaultDat and read by every helper.
        /// </summary>
        private IKrlDatModel machineDat;
        /// <summary>
        /// Typed view of the same data as an IMachineDatModel. Helpers that set properties
        /// directly, such as CreateRobot or SetDefaultAxisSequence, write here.
        /// </summary>
        private IMachineDatModel model;
        /// <summary>
        /// Controller software version. Null is handled on purpose: it counts as older than 8.5.5
        /// for $SR_CART_BRK_POLY and as too old for the eco reduction arrays. It is also passed to
        /// MachineConstants to size the $ETi_NAME arrays.
        /// </summary>
        public Version KssVersion { get; set; }

        /// <summary>
        ///   Fills the given datModel with the default values.
        ///   The default values get used when machine.dat.krl is created or
        ///   when the UI editor gets opened and no machine.dat.krl was loaded.
        ///   This method needs to assure that every value in the model datamodel is set to a
        ///   default value.
        /// </summary>
        public virtual void CreateDefaultDat( IDatModel datModel, IKrlDatModel krlDatModel )
        {
            // Both fields must be set before any helper runs, because the helpers read them
            // without null checks.
            model = datModel as IMachineDatModel;

            if ( model == null )
            {
                throw new ArgumentException( string.Format( "Expected an IMachineDatModel but got {0}", datModel.GetType() ) );
            }

            // Read before any defaults are written. It only gates workspaces and home positions;
            // every other value below is overwritten even when a file was loaded.
            var initializedFromFile = krlDatModel.InitializedFromFile;

            machineDat = krlDatModel;
            machineDat.IsPublic = true;

            //Automatic header generation
            HandleHeader();

            // The as-cast yields null if CreateArray returns a different array type, and then the
            // reset is skipped.
            var robData = machineDat.CreateArray<KrlCharClass>( "$V_R1MADA", 32 ) as KrlCharArrayClass;

            if ( robData != null )
            {
                robData.Reset();
            }

            model.TechMax = 0;
            model.NumAx = 6;
            CreateAxisType();
            // Two-dimensional 6 x 6 frame array. CreateDefaultFraArray reuses an existing variable
            // of that name, resets it, and sets D to 1 in every element.
            CreateDefaultFraArray( "$COUP_COMP", 6, 6 );
            CreateDefaultFraArray( "$EXCOUP_COMP", 6, 6 );
            CreateDefaultArray<KrlRealClass>( "$MAMES", 12 );
            model.IndividualMames = IndividualMames.NONE;
            model.RobRoot = new Frame();
            model.ErSysRoot = new Frame();
            CreateDefaultFraArray( "$RAT_MOT_AX", 12 );
            CreateDefaultArray<KrlRealClass>( "$VEL_AXIS_MA", 12 );
            CreateVelCpt();
            CreateVelMotMon();
            CreateDefaultArray<KrlIntegerClass>( "$RED_VEL_AXC", 12 );
            CreateDefaultArray<KrlIntegerClass>( "$RED_ACC_AXC", 12 );
            model.RedAccDyn = 0;
            model.ReducedVelocityCartesian = 0.0;
            model.ReducedAccelerationCartesian = 0.0;
            model.MaxT1Velocity = 0.0;
            model.SpeedLimitTeachMode = 0.0;
            model.RedJusUeb = 0.0;
            CreateDefaultArray<KrlIntegerClass>( "$RED_ACC_OV", 12 );
            //Nominal pure axis acceleration reduction
            model.CartesianMonitoringFrame = new Frame();
            model.CartesianAccelerationLimit = new AccCar();
            model.EnableCartesianMonitoring = false;
            CreateDefaultArray<KrlIntegerClass>( "$RED_ACC_EMX", 12 );
            //Warm up
            model.EnableWarmUpFunctionality = false;
            model.WarmupTime = 0.0;
            model.CooldownTime = 0.0;
            model.WarmupCurrentLimit = 0;
            model.WarmupMinFac = 0;
            model.WarmupSlewRate = 0.0;
            CreateTolVel();
            model.StTolTime = 0;
            CreateDefaultArray<KrlRealClass>( "$VEL_AX_JUS", 12 );
            CreateDefaultArray<KrlRealClass>( "$L_EMT_MAX", 12 );
            model.TcSym = 0.0;
            model.MinimumConstantTravelPhase = 0;
            CreateDefaultArray<KrlRealClass>( "$APO_DIS_PTP", 12 );
            model.MaxTcpAcceleration = new CP();

            // Jerk limits are built as a struct and assigned in one piece, with the same value for
            // all twelve axis entries (A1–A6 and E1–E6).
            var maximumJerk = new JerkStruc();
            maximumJerk.Cp = 500;
            maximumJerk.Ori = 50000;
            maximumJerk.Ax = new E6Axis( 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 );
            model.MaximumJerk = maximumJerk;

            model.MaximumVelocity = new CP();
            model.OverrideChangeAcceleration = new CP();
            model.T1ReductionFactor = 0;
            model.PtpDefaultFilter = 0;
            model.CartesianDefaultFilter = 0;
            model.DefaultOverride = 0;
            CreateDefaultSeqCal();

            // assure the $DIR_CAL is set to its default value
            machineDat.SetVariable( "$DIR_CAL", 511 ).OutputStyle = OutputStyle.ForceOutputOfDefaultValue;

            // Axis jerk
            // $AXIS_JERK is created by default machine dat creator

            // motor endstage
            model.RedCalSd = 0;
            model.RedCalSf = 0;

            //Brake mode
            model.BrakeMode = 0;
            model.CommandModeBrakeDelay = 0;
            model.ProgramModeBrakeDelay = 0;
            model.ExternalAxesBrakeDelay = 200;
            model.GearTorqueMonitoring = false;

            //Speed monitoring
            model.MaximumNominalAcceleration = 0;
            model.MaximumNominalVelocity = 0;
            model.IllegalSpeed = 0;
            model.EnableIllegalSpeedMonitoring = false;

            //Positioning window
            model.CartesianPositioningWindowTranslation = 0.0;
            model.CartesianPositioningWindowRotation = 0.0;
            CreateDefaultArray<KrlRealClass>( "$IN_POS_MA", 12 );
            CreateTimePos();
            model.InStillMa = 0;
            model.VelEncCo = 0;
            // Creates $COM_VAL_MI with 12 elements, each set to 150.
            CrateComValMi();
            model.TlComVal = 0;

            //Software limit switch
            CreateDefaultArray<KrlRealClass>( "$SOFTN_END", 12 );
            CreateDefaultArray<KrlRealClass>( "$SOFTP_END", 12 );

            //Axis workspaces
            CreateDefaultWorkspaces( initializedFromFile );
            model.MaximumBrakeTime = 0;
            model.EmergencyStopTime = 0;
            model.ActValDif = 0;
            model.Trafoname = string.Empty;
            model.SupplyVoltage = SupplyVoltage.SV400;
            model.KinematicClass = KinematicClass.STANDARD;
            machineDat.SetVariable( "$SIMULATED_AXIS", 0 ).OutputStyle = OutputStyle.ForceOutputOfDefaultValue;
            // Binary literal with the low six bits set, one bit per robot axis A1–A6, matching
            // NumAx = 6 and TrafoAxisCount = 6.
            model.ActiveAxesMask = 0b000_111_111;
            model.ActiveCartesianMask = 0b000_111_111;
            model.ActiveAxesMask = 0b000_111_111;
            model.TrafoAxisCount = 6;
            model.MainAxisType = MainAxisModelType.ANTHROPOMORPH;
            model.WristAxisType = WristAxisModelType.Y;
            model.A4Parallel = A4Parallel.NotParallel;
            model.A4Fix = false;
            model.A5Link = false;
            model.Spindle = false;
            SetDefaultAxisSequence();
            CreateDefaultArray<KrlIntegerClass>( "$AXIS_DIR", 12 );
            SetDefaultIncrements();
            SetDefaultSingularityStatusChange();
            SetDefaultSingularityRobotResponse();
            model.DisWrp1 = 0.0;
            model.DisWrp2 = 0.0;
            model.OrientationCheck = 0;
            CreateRobot();
            model.Dh4 = new DHart();
            model.Dh5 = new DHart();
            // The three SPIN structs and the TRPSPIN struct are created from their type
            // definitions with the same true flag as the external axis structs.
            machineDat.CreateStructFromType( "SPIN", "$SPIN_A", true );
            machineDat.CreateStructFromType( "SPIN", "$SPIN_B", true );
            machineDat.CreateStructFromType( "SPIN", "$SPIN_C", true );
            machineDat.CreateStructFromType( "TRPSPIN", "$TRP_A", true );
            CreateSpcKin();

            //external Axes
            model.ExternalAxisCount = 0;
            machineDat.SetVariable( "$EX_AX_ASYNC", 0 ).OutputStyle = OutputStyle.ForceOutputOfDefaultValue;
            model.AsyncT1Fast = 0;
            model.ExKinTypes = new ExKin();
            // Creates six sets of external kinematic variables, $ET1 to $ET6.
            CreateDefaultExternalKinematics();

            //Hardware dependet values
            CreateHomePositions( initializedFromFile );

            // The null check comes first, so a missing version creates the 8 x 2 array. For
            // example, 8.5.4 creates it and 8.5.5 does not.
            if ( KssVersion == null || KssVersion < new Version( 8, 5, 5 ) )
            {
                CreateDefaultArray<KrlRealClass>( "$SR_CART_BRK_POLY", 8, 2 );
            }

            model.ToolLimits = new MaxTool();
            model.DseMaximumBrakingResponseTime = 0;
            model.SafeRdcOverrideSafetyFactor = 0.1;

            // Individual axis jerk limit
            CreateAxisJerk();

            // Eco mode reduction
            CreateEcoReduction();
        }

        /// <summary>
        /// Each of the 12 $COM_VAL_MI entries starts as a reset value and is then overwritten with
        /// 150.
        /// </summary>
        private void CrateComValMi()
        {
            foreach ( var value in CreateDefaultArray<KrlRealClass>( "$COM_VAL_MI", 12 ) )
            {
                value.Value = 150;
            }
        }

        /// <summary>
        /// Fills all 12 $AXIS_JERK entries with 1E+19. The earlier comment in CreateDefaultDat
        /// refers to this call.
        /// </summary>
        private void CreateAxisJerk()
        {
            foreach ( var value in CreateDefaultArray<KrlRealClass>( "$AXIS_JERK", 12 ) )
            {
                value.Value = 1E+19;
            }
        }

        private void CreateEcoReduction()
        {
            // Unlike the $SR_CART_BRK_POLY check, a null version skips these arrays. For example,
            // 8.6.0 creates them and 8.5.5 does not.
            if ( KssVersion != null && KssVersion >= new Version( 8, 6, 0 ) )
            {
                var velEcoLevel = machineDat.CreateArray<KrlIntegerClass>( "$RED_VEL_ECO_LEVEL", 12 );
                // These arrays are not reset, and null entries are skipped; every non-null element
                // is set to 100.
                velEcoLevel.Where( r => r != null ).ForEach( r => r.Value = 100 );

                var accEcoLevel = machineDat.CreateArray<KrlIntegerClass>( "$RED_ACC_ECO_LEVEL", 12 );
                accEcoLevel.Where( r => r != null ).ForEach( r => r.Value = 100 );
            }
        }

        /// <summary>
        /// Every $AXIS_TYPE entry, external axes included, gets the same value 3.
        /// </summary>
        private void CreateAxisType()
        {
            foreach ( var axisType in CreateDefaultArray<KrlIntegerClass>( "$AXIS_TYPE", 12 ) )
            {
                axisType.Value = 3;
            }
        }

        /// <summary>
        /// Central helper for plain arrays. The first dimension is required and further dimensions
        /// are optional, so ("$SR_CART_BRK_POLY", 8, 2) gives an 8 x 2 array. The array is reset
        /// before it is returned, so callers only overwrite the entries that differ from the reset
        /// value.
        /// </summary>
        private KrlArrayClass<T> CreateDefaultArray<T>( string name, int firstDimLength, params int[] length )
            where T : KrlVariableBaseClass, new()
        {
            var tempValue = machineDat.CreateArray<T>( name, firstDimLength, length );
            tempValue.Reset();
            return tempValue;
        }

        private void CreateDefaultExternalKinematics()
        {
            // Runs for i = 1..6. For i = 1 the names are $ET1_AX, $ET1_NAME, $ET1_TA1KR,
            // $ET1_TA2A1, $ET1_TA3A2, $ET1_TFLA3 and $ET1_TPINFL.
            for ( var i = 1; i < 7; i++ )
            {
                var var = "$ET" + i;
                var = var + "_AX";

                var externalAxis = machineDat.CreateStructFromType( "ET_AX", var, true );
                // All three transformation axis fields of each external axis struct start as
                // ExternalAxis.NONE, stored as its enum name string.
                externalAxis.SetValue( "TR_A1", ExternalAxis.NONE.ToString() );
                externalAxis.SetValue( "TR_A2", ExternalAxis.NONE.ToString() );
                externalAxis.SetValue( "TR_A3", ExternalAxis.NONE.ToString() );

                var = "$ET" + i;
                var = var + "_NAME";
                // The name buffer length depends on KssVersion, so different versions write arrays
                // of different lengths.
                int length = MachineConstants.GetMaxExternalKinematicNameLength( KssVersion );
                var character = machineDat.CreateArray<KrlCharClass>( var, length );
                character.Reset();
                var frameintemp = machineDat.CreateFrame( "$ET" + i + "_TA1KR" );
                frameintemp.Reset();
                var frameinAk = machineDat.CreateFrame( "$ET" + i + "_TA2A1" );
                frameinAk.Reset();
                var frameinla = machineDat.CreateFrame( "$ET" + i + "_TA3A2" );
                frameinla.Reset();
                var frameintL = machineDat.CreateFrame( "$ET" + i + "_TFLA3" );
                frameintL.Reset();
                var frameinpt = machineDat.CreateFrame( "$ET" + i + "_TPINFL" );
                frameinpt.Reset();
            }
        }

        /// <summary>
        /// Frame arrays of type FRA. Unlike CreateDefaultArray, this looks for an existing array
        /// first and reuses it. Either way the array is reset and then the D field is set to 1 in
        /// every element.
        /// </summary>
        private void CreateDefaultFraArray( string name, int firstDimLength, params int[] length )
        {
            KrlArrayClass<KrlStructClass> tVa;
            if ( machineDat.VariableExists<KrlArrayClass<KrlStructClass>>( name ) )
            {
                tVa = machineDat.GetVariable<KrlArrayClass<KrlStructClass>>( name );
            }
            else
            {
                tVa = machineDat.CreateArray<KrlStructClass>( name, "FRA", firstDimLength, length );
            }

            tVa.Reset();

            // Enumerating the array visits each struct element; a 6 x 6 array gets D = 1 in all of
            // them.
            foreach ( var item in tVa )
            {
                item.SetValue( "D", 1 );
            }
        }

        private void CreateDefaultSeqCal()
        {
            // An existing $SEQ_CAL, for example one loaded from file, is kept unchanged, including
            // its values and output style.
            var exists = machineDat.VariableExists<KrlArrayClass<KrlIntegerClass>>( "$SEQ_CAL" );
            if ( exists )
            {
                return;
            }

            var tVa = CreateDefaultArray<KrlIntegerClass>( "$SEQ_CAL", 12 );
            // One-based indexing over entries 1..12. Entry i gets 2^(i-1): entry 1 gets 1, entry 2
            // gets 2, entry 12 gets 2048, so each entry has its own bit.
            for ( var i = 1; i < 13; i++ )
            {
                var value = ( int )Math.Pow( 2, i - 1 );
                tVa[ i ].SetValue( value );
                tVa[ i ].OutputStyle = OutputStyle.ForceOutputOfDefaultValue;
            }
        }

        /// <summary>
        /// When keepExistingValues is false, replaces both workspace arrays with eight default
        /// entries each.
        /// </summary>
        private void CreateDefaultWorkspaces( bool keepExistingValues )
        {
            if ( keepExistingValues )
            {
                return;
            }

            var workSpaces = new List<AxisWorkspace>();
            var cylindricWorkspaces = new List<CylindricWorkspace>();

            // create workspaces for all axes
            for ( var i = 1; i < 9; i++ )
            {
                // Names carry the one-based index, from "AXWORKSPACE_NAME 1" to "AXWORKSPACE_NAME
                // 8", and the same pattern for the cylindric ones.
                var workSpace = new AxisWorkspace { Name = $"AXWORKSPACE_NAME {i}" };
                var cylindricWorkspace = new CylindricWorkspace { Name = $"CYLWORKSPACE_NAME {i}" };
                workSpaces.Add( workSpace );
                cylindricWorkspaces.Add( cylindricWorkspace );
            }

            model.AxisWorkspaces = workSpaces.ToArray();
            model.CylindricWorkspaces = cylindricWorkspaces.ToArray();
        }

        /// <summary>
        /// When keepExistingValues is false, creates $H_POS, $AXIS_HOME, $H_POS_TOL and $H_AXIS_TOL
        /// with their defaults.
        /// </summary>
        private void CreateHomePositions( bool keepExistingValues )
        {
            if ( keepExistingValues )
            {
                return;
            }

            var value = machineDat.CreateE6Axis( "$H_POS" );
            value.Reset();
            // Five reset home positions; unlike $H_POS, no values are set after the reset.
            CreateDefaultArray<KrlE6AxisClass>( "$AXIS_HOME", 5 );
            var valuepos = machineDat.CreateE6Axis( "$H_POS_TOL" );
            // Not reset first, but SetDefaultValue writes all twelve components, so no component
            // keeps an old value.
            SetDefaultValue( valuepos, 2 );

            foreach ( var item in CreateDefaultArray<KrlE6AxisClass>( "$H_AXIS_TOL", 5 ) )
            {
                SetDefaultValue( item, 2.0 );
            }
        }

        /// <summary>
        /// Robot geometry defaults: three empty frames and zero base axis lengths.
        /// </summary>
        private void CreateRobot()
        {
            model.InternalTransformationRobrootToRobot = new Frame();
            model.TransformationHandToFlange = new Frame();
            model.HandMountTransformation = new Frame();
            model.LengthBaseAxisA = 0;
            model.LengthBaseAxisB = 0;
        }

        private void CreateSpcKin()
        {
            // Created only when absent, and left unreset, so an existing $SPC_KIN keeps its
            // contents.
            var spcKin = machineDat.VariableExists<KrlArrayClass<KrlRealClass>>( "$SPC_KIN" );
            if ( !spcKin )
            {
                machineDat.CreateArray<KrlRealClass>( "$SPC_KIN", 30 );
            }
        }

        /// <summary>
        /// Every $TIME_POS entry is set to 512.
        /// </summary>
        private void CreateTimePos()
        {
            foreach ( var value in CreateDefaultArray<KrlIntegerClass>( "$TIME_POS", 12 ) )
            {
                value.Value = 512;
            }
        }

        /// <summary>
        /// Every $ST_TOL_VEL entry is set to 15.
        /// </summary>
        private void CreateTolVel()
        {
            foreach ( var value in CreateDefaultArray<KrlRealClass>( "$ST_TOL_VEL", 12 ) )
            {
                value.Value = 15;
            }
        }

        /// <summary>
        /// Every $VEL_CPT1_MA entry is set to 29.
        /// </summary>
        private void CreateVelCpt()
        {
            foreach ( var value in CreateDefaultArray<KrlIntegerClass>( "$VEL_CPT1_MA", 12 ) )
            {
                value.Value = 29;
            }
        }

        /// <summary>
        /// Every $VEL_MOT_MON entry is set to 136.
        /// </summary>
        private void CreateVelMotMon()
        {
            foreach ( var value in CreateDefaultArray<KrlIntegerClass>( "$VEL_MOT_MON", 12 ) )
            {
                value.Value = 136;
            }
        }

        /// <summary>
        /// Does nothing unless the contained model is a Module. Otherwise it makes sure the header
        /// holds a VERSION parameter.
        /// </summary>
        private void HandleHeader()
        {
            var header = machineDat.ContainedModel as Module;

            if ( header != null )
            {
                // The key match ignores surrounding spaces and case, so " version " also counts as
                // present.
                var findVersion = header.Dat.ToList().Find( fhs => fhs is FileHeaderParameter && ( ( FileHeaderParameter )fhs ).Key.Trim().ToUpper() == "VERSION" );

                if ( findVersion == null )
                {
                    var headerversion = new FileHeaderParameter { Key = "VERSION", Value = "1.0.0" };
                    // Inserted at index 0, so it becomes the first header entry. An existing
                    // VERSION entry is never changed.
                    header.Dat.Insert( 0, headerversion );
                }
            }
        }

        /// <summary>
        /// Produces the sequence 1, 2, 3, 4, 5, 6, one entry per robot axis.
        /// </summary>
        private void SetDefaultAxisSequence()
        {
            var axisSequences = new List<int>();
            for ( var i = 1; i < 7; i++ )
            {
                axisSequences.Add( i );
            }

            model.AxisSeq = axisSequences.ToArray();
        }

        private void SetDefaultIncrements()
        {
            // The array has six entries, indexed 1..6. Entry 1 gets 0.005, entries 2 and 3 get
            // 0.0005, and entries 4 to 6 get 0.002.
            var tempValue = CreateDefaultArray<KrlRealClass>( "$INC_AXIS", 6 );
            tempValue[ 1 ].SetValue( 0.005 );
            tempValue[ 2 ].SetValue( 0.0005 );
            tempValue[ 3 ].SetValue( 0.0005 );
            tempValue[ 4 ].SetValue( 0.002 );
            tempValue[ 5 ].SetValue( 0.002 );
            tempValue[ 6 ].SetValue( 0.002 );

            var value = CreateDefaultArray<KrlRealClass>( "$INC_EXTAX", 6 );
            // All six external axis increments get 10.
            value.ForEach( val => val.SetValue( 10 ) );

            // All six frame components get 50.
            model.CartesianIncrement = new Frame( 50, 50, 50, 50, 50, 50 );
        }

        /// <summary>
        /// Three entries, all 0.
        /// </summary>
        private void SetDefaultSingularityRobotResponse()
        {
            var singularityRobotResponse = new List<int>();
            for ( var i = 0; i < 3; i++ )
            {
                singularityRobotResponse.Add( 0 );
            }

            model.SingularityRobotResponse = singularityRobotResponse.ToArray();
        }

        /// <summary>
        /// Three entries, all 0, built the same way as the robot responses.
        /// </summary>
        private void SetDefaultSingularityStatusChange()
        {
            var singulatityStatusChanges = new List<int>();
            for ( var i = 0; i < 3; i++ )
            {
                singulatityStatusChanges.Add( 0 );
            }

            model.SingularityStatusChange = singulatityStatusChanges.ToArray();
        }

        /// <summary>
        /// Writes the same value to all six robot axes and all six external axes.
        /// CreateHomePositions uses it for the tolerance variables.
        /// </summary>
        private void SetDefaultValue( KrlE6AxisClass homePosTol, double value )
        {
            homePosTol.A1 = value;
            homePosTol.A2 = value;
            homePosTol.A3 = value;
            homePosTol.A4 = value;
            homePosTol.A5 = value;
            homePosTol.A6 = value;
            homePosTol.E1 = value;
            homePosTol.E2 = value;
            homePosTol.E3 = value;
            homePosTol.E4 = value;
            homePosTol.E5 = value;
            homePosTol.E6 = value;
        }
    }
}
