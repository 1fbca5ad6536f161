/*
 * Exposes the KRC part of the machine parameter store as typed property handles, on top of what
 * KinematicMachineParameters supplies. Almost every getter resolves a named entry under the
 * "Mada/Krc" node through the inherited GetPropertyDescription or GetStrucPropertyDescription. It
 * caches the handle in a backing field on first read and returns that same handle afterwards, so
 * the constructor resolves nothing. Two getters build lists whose items live under sub-nodes of
 * that root, and two reach outside it to "Mada\Model" and "Mada\AxesWorkspaces". RedT1 first moves
 * a value stored as "RetT1" to "RedT1" through CheckForUpdate, then resolves it normally.
 */
using System;
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.AtomsServices;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// Class representing the model parameters part dedicated to KRC.
    /// </summary>
    public class KinematicMachineParametersKrc : KinematicMachineParameters, IKinematicMachineParametersKrc
    {
		#region Private Fields
		/// <summary>
		/// Backing fields for the lazily resolved handles. Each stays null until its getter first
		/// runs and is then reused for the life of the object, because nothing in this class sets
		/// it back to null.
		/// </summary>
		private IProperty<A4Parallel> a4Parallel;
		private IProperty<int> accActMa;
		private IProperty<AccCar> accCarLimit;
		private IProperty<bool> accCarStop;
		private IProperty<Frame> accCarTool;
		private IProperty<CP> accMa;
		private IProperty<CP> accOv;
		private IProperty<int> activeKarMask;
        private IProperty<int> singulPos1;
        private IProperty<int> singulPos2;
        private IProperty<int> singulPos3;
		/// <summary>
		/// Holds a list wrapper rather than a single handle. Its items are created on demand by the
		/// factory lambda given in the AxisSequence getter.
		/// </summary>
		private IPropertiesList<IProperty<int>> axisSequence;
		private IProperty<string> brakeTestMaxSafetyFactor;
		private IProperty<int> brkDelCom;
		private IProperty<int> brkDelEx;
		private IProperty<int> brkDelPro;
		private IProperty<int> brkMode;
		private IProperty<ControlParameterEnumKrc> controlParameter;
		private IProperty<double> cooldownTime;
        private IProperty<double> jerkOri;
        private IProperty<double> jerkCp;
		private IProperty<int> defFltCp;
		private IProperty<int> defFltPtp;
		private IProperty<int> defOvJog;
		private IProperty<DHart> dh4;
		private IProperty<DHart> dh5;
		private IProperty<double> disWrp1;
		private IProperty<double> disWrp2;
		private IPropertiesList<IProperty<double>> dynDat;
        private IProperty<int> emstopTime;
        private IProperty<bool> geartorqMon;
        private IProperty<bool> useDynamicModel;
		private IProperty<int> illegalSpeed;
		private IProperty<double> inPosCar;
		private IProperty<double> inPosOri;
		private IProperty<int> inStillMa;
		private IProperty<IndividualMames> individualMames;
        private IProperty<KinematicClass> kinematicClass;
        private IProperty<string> ldpData;
        private IProperty<double> lengthA;
        private IProperty<double> lengthB;
        private IProperty<string> mdlCtlDataDrvIni;
        private IProperty<bool> monitorIllegalSpeed;
        private IProperty<string> motionDrvContent;
        private IProperty<string> motionDrvCommonContent;
        private IProperty<string> machineOrientation;
        private IProperty<MachineMontageVariantsInfo> machineMontageVariants;
        private IProperty<int> oriCheck;
        private IProperty<double> redAccCpc;
        private IProperty<int> redAccDyn;
        private IProperty<double> redJusUed;
        private IProperty<double> redVelCpc;
		private IProperty<int> requiredBallastResistor;
		private IProperty<int> requiredIntermediateCircuitVoltage;
        private IProperty<string> clockingVoltage;
        private IProperty<string> supplyType;
        private IProperty<string> supplyFileName;
        private IProperty<string> supplyServoFileName;
        private IProperty<int> redT1;
        private IProperty<string> robCorContent;
        private IProperty<double> speedLimitTeachMode;
		private IProperty<MaxTool> srMaxTool;
        private IProperty<double> srTimeN;
        private IProperty<int> stTolTime;
        private IProperty<double> tcSym;
        private IProperty<int> techMax;
        private IProperty<Frame> tflwp;
        private IProperty<Frame> tiroro;
        private IProperty<int> tlComVal;
        private IProperty<int> tmConVel;
        private IProperty<string> trafoName;
        private IProperty<Frame> tx3p3;
        private IProperty<int> velActMa;
        private IProperty<int> velEncCo;
		private IProperty<CP> velMa;
        private IProperty<double> verCpT1;
        private IProperty<int> warmupCurrLimit;
        private IProperty<int> warmupMinFac;
        private IProperty<bool> warmupRedVel;
        private IProperty<double> warmupSlewRate;
        private IProperty<double> warmupTime;
		private IProperty<SupplyVoltage> supplyVoltage;
		private IProperty<bool> trafoDisabled;
        private IProperty<bool> multiTrafo;
		/// <summary>
		/// Typed as the concrete PropertiesNodeList, while the AxesWorkspaces getter exposes it
		/// only as IPropertiesNodeList.
		/// </summary>
		private PropertiesNodeList<IAxesWorkspace> axesWorkspaces;
        private IProperty<bool> rampStopApproved;
        private IProperty<bool> rampStopCustomerApproved;
        private IProperty<bool> isExperimental;
        /// <summary>
        /// Backs the DynamicModelPlatformData property, whose stored entry is also named
        /// "DynamicModelPlatformData". The field name puts the words in a different order, so trace
        /// usages by the property name.
        /// </summary>
        private IProperty<string> dynamicModelDataPlatform;
        private IProperty<DeltaWorkspace> deltaWorkspace;
        private IProperty<string> modelControlledFileName;
        private IProperty<string> denavitHartenbergParameters;
        /// <summary>
        /// Backing fields for Mames1 to Mames12, each resolved on its own under rootPath. Nothing
        /// in this class links them to the IndividualMames structured entry.
        /// </summary>
        private IProperty<double> mames1;
        private IProperty<double> mames2;
        private IProperty<double> mames3;
        private IProperty<double> mames4;
        private IProperty<double> mames5;
        private IProperty<double> mames6;
        private IProperty<double> mames7;
        private IProperty<double> mames8;
        private IProperty<double> mames9;
        private IProperty<double> mames10;
        private IProperty<double> mames11;
        private IProperty<double> mames12;

        #endregion

        #region Constant Fields

        /// <summary>
        /// Sub-node paths for the two list-valued parameters. They can refer to rootPath although
        /// it is declared below, because C# constants do not depend on declaration order. For
        /// example, AxisSequencePath becomes "Mada/Krc/AxisSequence".
        /// </summary>
        private const string AxisSequencePath = rootPath + @"/AxisSequence";
        private const string DynDatPath = rootPath + @"/DynDat";
		/// <summary>
		/// The node under which almost all KRC parameters are stored, written with forward slashes.
		/// The Mada\Model and Mada\AxesWorkspaces paths further down are written with backslashes.
		/// Keep the spelling each getter already uses when adding or moving entries.
		/// </summary>
		private const string rootPath = "Mada/Krc";

		#endregion
		#region ctor

		/// <summary>
		/// Class representing the model parameters part dedicated to KRC.
		/// </summary>
		public KinematicMachineParametersKrc(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
		{
        }

        #endregion

		#region Properties

		/// <summary>
		/// A structured value, so it is resolved through GetStrucPropertyDescription rather than
		/// GetPropertyDescription. The ?? together with the assignment caches the handle, so the
		/// accessor is queried only on the first read.
		/// </summary>
		public IProperty<A4Parallel> A4Parallel
		{
			get { return a4Parallel ?? (a4Parallel = GetStrucPropertyDescription<A4Parallel>(rootPath, "A4Parallel")); }
		}

		/// <summary>
		/// A plain integer entry at "Mada/Krc/AccActMa". Once the field is non-null, later reads
		/// return it without touching the properties accessor.
		/// </summary>
		public IProperty<int> AccActMa
		{
			get { return accActMa ?? (accActMa = GetPropertyDescription<int>(rootPath, "AccActMa")); }
		}
		
		public IProperty<AccCar> AccCarLimit
		{
			get { return accCarLimit ?? (accCarLimit = GetStrucPropertyDescription<AccCar>(rootPath, "AccCarLimit")); }
		}

		public IProperty<bool> AccCarStop
		{
			get { return accCarStop ?? (accCarStop = GetPropertyDescription<bool>(rootPath, "AccCarStop")); }
		}

		/// <summary>
		/// Frame-typed entries (this one, Tflwp, Tiroro and Tx3p3) are resolved with
		/// GetPropertyDescription, not with the structured variant used for CP or DHart values.
		/// Follow the call each existing getter uses when adding a similar one.
		/// </summary>
		public IProperty<Frame> AccCarTool
		{
			get { return accCarTool ?? (accCarTool = GetPropertyDescription<Frame>(rootPath, "AccCarTool")); }
		}

		public IProperty<CP> AccMa
		{
			get { return accMa ?? (accMa = GetStrucPropertyDescription<CP>(rootPath, "AccMa")); }
		}

		public IProperty<CP> AccOv
		{
			get { return accOv ?? (accOv = GetStrucPropertyDescription<CP>(rootPath, "AccOv")); }
		}

		public IProperty<int> ActiveKarMask
		{
			get { return activeKarMask ?? (activeKarMask = GetPropertyDescription<int>(rootPath, "ActiveKarMask")); }
		}

        /// <summary>
        /// SingulPos1 to SingulPos3 are three separate integer entries under rootPath, not a list,
        /// so each one has its own field and handle.
        /// </summary>
        public IProperty<int> SingulPos1
        {
            get { return singulPos1 ?? (singulPos1 = GetPropertyDescription<int>(rootPath, "SingulPos1")); }
        }

        public IProperty<int> SingulPos2
        {
            get { return singulPos2 ?? (singulPos2 = GetPropertyDescription<int>(rootPath, "SingulPos2")); }
        }

        public IProperty<int> SingulPos3
        {
            get { return singulPos3 ?? (singulPos3 = GetPropertyDescription<int>(rootPath, "SingulPos3")); }
        }

        public IPropertiesList<IProperty<int>> AxisSequence
		{
			// Builds an ExtendedPropertiesList over "Mada/Krc/AxisSequence". The factory ignores
			// its first argument and turns each item name n into an int handle under that
			// sub-path. The list object itself is created once and cached like the single-value
			// handles.
			get { return axisSequence ?? (axisSequence = new ExtendedPropertiesList<IProperty<int>>(
                PropertiesAccessor,
                (p, n) => GetPropertyDescription<int>(AxisSequencePath, n),
                AxisSequencePath)); }
		}

		public IProperty<string> BrakeTestMaxSafetyFactor
		{
			// Stored as a string rather than a number, and this class does no conversion of the
			// value.
			get { return brakeTestMaxSafetyFactor ?? (brakeTestMaxSafetyFactor = GetPropertyDescription<string>(rootPath, "BrakeTestMaxSafetyFactor")); }
		}

		public IProperty<int> BrkDelCom
		{
			get { return brkDelCom ?? (brkDelCom = GetPropertyDescription<int>(rootPath, "BrkDelCom")); }
		}

		public IProperty<int> BrkDelEx
		{
			get { return brkDelEx ?? (brkDelEx = GetPropertyDescription<int>(rootPath, "BrkDelEx")); }
		}

		public IProperty<int> BrkDelPro
		{
			get { return brkDelPro ?? (brkDelPro = GetPropertyDescription<int>(rootPath, "BrkDelPro")); }
		}

		public IProperty<int> BrkMode
		{
			get { return brkMode ?? (brkMode = GetPropertyDescription<int>(rootPath, "BrkMode")); }
		}

		public IProperty<ControlParameterEnumKrc> ControlParameter
		{
			// Resolved as a structured entry even though the type name suggests an enum, matching
			// how the other non-primitive KRC types are fetched here.
			get { return controlParameter ?? (controlParameter = GetStrucPropertyDescription<ControlParameterEnumKrc>(rootPath, "ControlParameter")); }
		}

		public IProperty<double> CooldownTime
		{
			get { return cooldownTime ?? (cooldownTime = GetPropertyDescription<double>(rootPath, "CooldownTime")); }
		}

        public IProperty<double> JerkOri
        {
            get { return jerkOri ?? (jerkOri = GetPropertyDescription<double>(rootPath, "JerkOri")); }
        }

        public IProperty<double> JerkCp
        {
            get { return jerkCp ?? (jerkCp = GetPropertyDescription<double>(rootPath, "JerkCp")); }
        }

        /// <summary>
        /// A structured SupplyVoltage entry, separate from the string-valued ClockingVoltage entry
        /// further down.
        /// </summary>
        public IProperty<SupplyVoltage> SupplyVoltage
		{
			get { return supplyVoltage ?? (supplyVoltage = GetStrucPropertyDescription<SupplyVoltage>(rootPath, "SupplyVoltage")); }
		}

		public IProperty<int> DefFltCp
		{
			get { return defFltCp ?? (defFltCp = GetPropertyDescription<int>(rootPath, "DefFltCp")); }
		}

		public IProperty<int> DefFltPtp
		{
			get { return defFltPtp ?? (defFltPtp = GetPropertyDescription<int>(rootPath, "DefFltPtp")); }
		}

		public IProperty<int> DefOvJog
		{
			get { return defOvJog ?? (defOvJog = GetPropertyDescription<int>(rootPath, "DefOvJog")); }
		}

		public IProperty<DHart> Dh4
		{
			// The stored key is "DH4" with an upper-case H, unlike the property name Dh4. The
			// lookup string must match the store, not the property; the same holds for Dh5 and
			// "DH5".
			get { return dh4 ?? (dh4 = GetStrucPropertyDescription<DHart>(rootPath, "DH4")); }
		}

		public IProperty<DHart> Dh5
		{
			get { return dh5 ?? (dh5 = GetStrucPropertyDescription<DHart>(rootPath, "DH5")); }
		}
		
		public IProperty<double> DisWrp1
		{
			get { return disWrp1 ?? (disWrp1 = GetPropertyDescription<double>(rootPath, "DisWrp1")); }
		}

		public IProperty<double> DisWrp2
		{
			get { return disWrp2 ?? (disWrp2 = GetPropertyDescription<double>(rootPath, "DisWrp2")); }
		}

		public IPropertiesList<IProperty<double>> DynDat
		{
			// Same list pattern as AxisSequence, but over "Mada/Krc/DynDat" and with double-valued
			// items.
			get { return dynDat ?? (dynDat = new ExtendedPropertiesList<IProperty<double>>(PropertiesAccessor,
                (p, n) => GetPropertyDescription<double>(DynDatPath, n), DynDatPath)); }
		}

		public IProperty<int> EmstopTime
		{
			get { return emstopTime ?? (emstopTime = GetPropertyDescription<int>(rootPath, "EmstopTime")); }
		}

        public IProperty<bool> GeartorqMon
        {
            get { return geartorqMon ?? (geartorqMon = GetPropertyDescription<bool>(rootPath, "GeartorqMon")); }
        }

        public IProperty<bool> UseDynamicModel
        {
            get { return useDynamicModel ?? (useDynamicModel = GetPropertyDescription<bool>(rootPath, "UseDynamicModel")); }
        }

        public IProperty<string> DynamicModelPlatformData
        {
            // Read from the entry "DynamicModelPlatformData" and cached in the field
            // dynamicModelDataPlatform.
            get { return dynamicModelDataPlatform ?? (dynamicModelDataPlatform = GetPropertyDescription<string>(rootPath, "DynamicModelPlatformData")); }
        }

        public IProperty<bool> TrafoDisabled
        {
            get { return trafoDisabled ?? (trafoDisabled = GetPropertyDescription<bool>(rootPath, "TrafoDisabled")); }
        }

        public IProperty<bool> MultiTrafo
        {
            get { return multiTrafo ?? (multiTrafo = GetPropertyDescription<bool>(rootPath, "MultiTrafo")); }
        }

        public IProperty<int> IllegalSpeed
        {
            get { return illegalSpeed ?? (illegalSpeed = GetPropertyDescription<int>(rootPath, "IllegalSpeed")); }
        }

        public IProperty<double> InPosCar
		{
			get { return inPosCar ?? (inPosCar = GetPropertyDescription<double>(rootPath, "InPosCar")); }
		}

		public IProperty<double> InPosOri
		{
			get { return inPosOri ?? (inPosOri = GetPropertyDescription<double>(rootPath, "InPosOri")); }
		}

		public IProperty<int> InStillMa
		{
			get { return inStillMa ?? (inStillMa = GetPropertyDescription<int>(rootPath, "InStillMa")); }
		}
		
		public IProperty<IndividualMames> IndividualMames
		{
			get { return individualMames ?? (individualMames = GetStrucPropertyDescription<IndividualMames>(rootPath, "IndividualMames")); }
		}

        public IProperty<KinematicClass> KinematicClass
        {
            // KinematicClass and IndividualMames are structured entries, so each goes through
            // GetStrucPropertyDescription.
            get { return kinematicClass ?? (kinematicClass = GetStrucPropertyDescription<KinematicClass>(rootPath, "KinematicClass")); }
        }

		public IProperty<string> LdpData
		{
			get { return ldpData ?? (ldpData = GetPropertyDescription<string>(rootPath, "LdpData")); }
		}

        public IProperty<double> LengthA
		{
			get { return lengthA ?? (lengthA = GetPropertyDescription<double>(rootPath, "LengthA")); }
		}

        public IProperty<double> LengthB
		{
			get { return lengthB ?? (lengthB = GetPropertyDescription<double>(rootPath, "LengthB")); }
		}

        public IProperty<string> MdlCtlDataDrvIni
        {
            get { return mdlCtlDataDrvIni ?? (mdlCtlDataDrvIni = GetPropertyDescription<string>(rootPath, "MdlCtlDataDrvIni")); }
        }

		public IProperty<bool> MonitorIllegalSpeed
		{
			get { return monitorIllegalSpeed ?? (monitorIllegalSpeed = GetPropertyDescription<bool>(rootPath, "MonitorIllegalSpeed")); }
		}
		
		/// <summary>
		/// Content-style entries such as this one, MotionDrvCommonContent and RobCorContent are
		/// held as single string values under rootPath.
		/// </summary>
		public IProperty<string> MotionDrvContent
		{
			get { return motionDrvContent ?? (motionDrvContent = GetPropertyDescription<string>(rootPath, "MotionDrvContent")); }
		}

        public IProperty<string> MotionDrvCommonContent
        {
            get { return motionDrvCommonContent ?? (motionDrvCommonContent = GetPropertyDescription<string>(rootPath, "MotionDrvCommonContent")); }
        }

		public IProperty<int> OriCheck
		{
			get { return oriCheck ?? (oriCheck = GetPropertyDescription<int>(rootPath, "OriCheck")); }
		}

        public IProperty<double> RedAccCpc
        {
            get { return redAccCpc ?? (redAccCpc = GetPropertyDescription<double>(rootPath, "RedAccCpc")); }
        }
        
        public IProperty<int> RedAccDyn
        {
            get { return redAccDyn ?? (redAccDyn = GetPropertyDescription<int>(rootPath, "RedAccDyn")); }
        }

        public IProperty<double> RedJusUeb
        {
            // Cached in the field redJusUed; the stored entry and the property are both named
            // "RedJusUeb".
            get { return redJusUed ?? (redJusUed = GetPropertyDescription<double>(rootPath, "RedJusUeb")); }
        }
        /// <summary>
        /// Unlike the other getters, this one may move a value stored as "RetT1" to "RedT1" before
        /// its first lookup; see CheckForUpdate.
        /// </summary>
        public IProperty<int> RedT1
        {
            get 
            {
                // A cached handle skips both the move check and the lookup. As a result,
                // CheckForUpdate is called only on the first read of each instance, as long as
                // that read leaves a handle in redT1.
                if (redT1 != null)
                    return redT1;

                // CheckForUpdate fills redT1 through its out parameter. On success it already
                // holds the "RedT1" handle, which carries the value copied from "RetT1". On
                // failure it is set to null and the normal lookup below follows.
                if (CheckForUpdate<int>(out redT1, rootPath, "RetT1", "RedT1")) //updating faulty parameter
                    return redT1;

                // Reached when "Mada/Krc/RetT1" does not exist, for example after an earlier call
                // removed it.
                redT1 = GetPropertyDescription<int>(rootPath, "RedT1");
               
                return redT1;
            }
        }

        public IProperty<DeltaWorkspace> DeltaWorkspace
        {
            get { return deltaWorkspace ?? (deltaWorkspace = GetStrucPropertyDescription<DeltaWorkspace>(rootPath, "DeltaWorkspace")); }
        }

        public IProperty<string> DenavitHartenbergParameters
        {
            // Resolved under "Mada\Model" as the entry "DhParameters", outside the KRC root, and
            // kept as a string. The property name, the stored name and the node all differ from
            // the other getters' pattern.
            get { return denavitHartenbergParameters ?? (denavitHartenbergParameters = GetPropertyDescription<string>(@"Mada\Model", "DhParameters")); }
        }

        /// <summary>
        /// Checks for a faulty property name and replaces it with a new correct one.
        /// </summary>
        /// <remarks>
        /// There is no restriction on the type of the property.
        /// </remarks>
        /// <typeparam name="T">Type of the property being checked.</typeparam>
        /// <param name="property">A property description reference to be filled in case of an update for new type.</param>
        /// <param name="path">Path to the properties node.</param>
        /// <param name="oldName">A name of the faulty property.</param>
        /// <param name="newName">A name of the existing property.</param>
        /// <returns>True if the update was done, false otherwise.</returns>
        private bool CheckForUpdate<T>(out IProperty<T> property, string path, string oldName, string newName)
        {
            // Builds the full key of the old entry. For example, path "Mada/Krc" and oldName
            // "RetT1" give "Mada/Krc/RetT1".
            string faultyPropertyName = string.Format("{0}/{1}", path, oldName);

            // No old entry means there is nothing to move. The out parameter must still be
            // assigned before returning, so it is set to null and false sends the caller to its
            // normal lookup.
            if (!PropertiesAccessor.PropertyExists(faultyPropertyName))
            {
                property = null;
                return false;
            }

            // The raw description of the old entry is fetched because it serves both to scope the
            // transaction and as the object removed below.
            var propertyDescription = PropertiesAccessor.GetPropertyDescription(faultyPropertyName);

            // The copy and the removal run inside one OsTrans opened on the old entry's
            // description. The using block disposes the transaction even if a step throws before
            // EndUpdate is reached.
            using (var trans = new OsTrans(propertyDescription))
            {
                // The old value is read as T before anything is changed, so it is already in hand
                // when the old entry is removed two lines later.
                T typedPropertyValue = PropertiesAccessor.GetPropertyValue<T>(faultyPropertyName);
                // Resolves the handle for the new name through the same inherited lookup the
                // getters use. This handle is what the caller caches.
                property = GetPropertyDescription<T>(path, newName);
                // The value is written to the new entry before the old one is removed, so inside
                // the transaction both entries briefly exist.
                property.Value = typedPropertyValue;
                // Removing the old entry means later calls find no old key and take the early
                // false branch.
                propertyDescription.Remove();
                // EndUpdate is the last step inside the using block and runs only after the copy
                // and the removal have both completed.
                trans.EndUpdate();
            }
            
            // True tells RedT1 that property already holds the handle under the new name, so it
            // returns it without a second lookup.
            return true;
        }

        public IProperty<double> RedVelCpc
        {
            get { return redVelCpc ?? (redVelCpc = GetPropertyDescription<double>(rootPath, "RedVelCpc")); }
        }

        public IProperty<string> ModelControlledFileName
        {
            get { return modelControlledFileName ?? (modelControlledFileName = GetPropertyDescription<string>(rootPath, "ModelControlledFileName")); }
        }

        public IProperty<int> RequiredBallastResistorPack
        {
            // The stored name ends in "Pack", while the backing field is called
            // requiredBallastResistor.
            get { return requiredBallastResistor ?? (requiredBallastResistor = GetPropertyDescription<int>(rootPath, "RequiredBallastResistorPack")); }
        }

        public IProperty<int> RequiredIntermediateCircuitVoltage
        {
            get { return requiredIntermediateCircuitVoltage ?? (requiredIntermediateCircuitVoltage = GetPropertyDescription<int>(rootPath, "RequiredIntermediateCircuitVoltage")); }
        }

        public IProperty<string> ClockingVoltage
        {
            get { return clockingVoltage ?? (clockingVoltage = GetPropertyDescription<string>(rootPath, "ClockingVoltage")); }
        }

        public IProperty<string> SupplyType
        {
            get { return supplyType ?? (supplyType = GetPropertyDescription<string>(rootPath, "SupplyType")); }
        }

        /// <summary>
        /// SupplyFileName and SupplyServoFileName are plain string entries; nothing here checks
        /// that they name existing files.
        /// </summary>
        public IProperty<string> SupplyFileName
        {
            get { return supplyFileName ?? (supplyFileName = GetPropertyDescription<string>(rootPath, "SupplyFileName")); }
        }

        public IProperty<string> SupplyServoFileName
        {
            get { return supplyServoFileName ?? (supplyServoFileName = GetPropertyDescription<string>(rootPath, "SupplyServoFileName")); }
        }

        public IProperty<string> RobCorContent
        {
            get { return robCorContent ?? (robCorContent = GetPropertyDescription<string>(rootPath, "RobCorContent")); }
        }
        
        public IProperty<double> SpeedLimitTeachMode
        {
            get { return speedLimitTeachMode ?? (speedLimitTeachMode = GetPropertyDescription<double>(rootPath, "SpeedLimitTeachMode")); }
        }
        
        public IProperty<MaxTool> SrMaxTool
        {
            // A structured MaxTool entry, fetched with GetStrucPropertyDescription like the other
            // typed KRC values.
            get { return srMaxTool ?? (srMaxTool = GetStrucPropertyDescription<MaxTool>(rootPath, "SrMaxTool")); }
        }

        public IProperty<double> SrTimeN
        {
            get { return srTimeN ?? (srTimeN = GetPropertyDescription<double>(rootPath, "SrTimeN")); }
        }
        public IProperty<int> StTolTime
        {
            get { return stTolTime ?? (stTolTime = GetPropertyDescription<int>(rootPath, "StTolTime")); }
        }

        public IProperty<double> TcSym
        {
            get { return tcSym ?? (tcSym = GetPropertyDescription<double>(rootPath, "TcSym")); }
        }

        public IProperty<int> TechMax
        {
            get { return techMax ?? (techMax = GetPropertyDescription<int>(rootPath, "TechMax")); }
        }
        public IProperty<Frame> Tflwp
        {
            get { return tflwp ?? (tflwp = GetPropertyDescription<Frame>(rootPath, "Tflwp")); }
        }

        public IProperty<Frame> Tiroro
        {
            get { return tiroro ?? (tiroro = GetPropertyDescription<Frame>(rootPath, "Tiroro")); }
        }

        public IProperty<int> TlComVal
        {
            get { return tlComVal ?? (tlComVal = GetPropertyDescription<int>(rootPath, "TlComVal")); }
        }
        public IProperty<int> TmConVel
        {
            get { return tmConVel ?? (tmConVel = GetPropertyDescription<int>(rootPath, "TmConVel")); }
        }
        public IProperty<string> TrafoName
        {
            get { return trafoName ?? (trafoName = GetPropertyDescription<string>(rootPath, "TrafoName")); }
        }
        public IProperty<string> MachineOrientation
        {
            get { return machineOrientation ?? (machineOrientation = GetPropertyDescription<string>(rootPath, "MachineOrientation")); }
        }

        public IProperty<MachineMontageVariantsInfo> MachineMontageVariants
        {
            // A structured entry holding a MachineMontageVariantsInfo value, resolved the same way
            // as the other structured entries.
            get { return machineMontageVariants ?? (machineMontageVariants = GetStrucPropertyDescription<MachineMontageVariantsInfo>(rootPath, "MachineMontageVariants")); }
        }

        public IProperty<Frame> Tx3p3
        {
            get { return tx3p3 ?? (tx3p3 = GetPropertyDescription<Frame>(rootPath, "Tx3p3")); }
        }

        public IProperty<int> VelActMa
        {
            get { return velActMa ?? (velActMa = GetPropertyDescription<int>(rootPath, "VelActMa")); }
        }
        public IProperty<double> VelCpT1
        {
            // The property is VelCpT1, while its backing field is named verCpT1.
            get { return verCpT1 ?? (verCpT1 = GetPropertyDescription<double>(rootPath, "VelCpT1")); }
        }

        public IProperty<int> VelEncCo
        {
            get { return velEncCo ?? (velEncCo = GetPropertyDescription<int>(rootPath, "VelEncCo")); }
        }

        /// <summary>
        /// Like AccMa and AccOv, this is a CP-typed structured entry fetched with
        /// GetStrucPropertyDescription.
        /// </summary>
        public IProperty<CP> VelMa
		{
			get { return velMa ?? (velMa = GetStrucPropertyDescription<CP>(rootPath, "VelMa")); }
		}

        /// <summary>
        /// WarmupCurrLimit to WarmupTime are five independent entries of mixed types (int, int,
        /// bool, double, double), each cached separately.
        /// </summary>
        public IProperty<int> WarmupCurrLimit
        {
            get { return warmupCurrLimit ?? (warmupCurrLimit = GetPropertyDescription<int>(rootPath, "WarmupCurrLimit")); }
        }

        public IProperty<int> WarmupMinFac
        {
            get { return warmupMinFac ?? (warmupMinFac = GetPropertyDescription<int>(rootPath, "WarmupMinFac")); }
        }

        public IProperty<bool> WarmupRedVel
        {
            get { return warmupRedVel ?? (warmupRedVel = GetPropertyDescription<bool>(rootPath, "WarmupRedVel")); }
        }

        public IProperty<double> WarmupSlewRate
        {
            get { return warmupSlewRate ?? (warmupSlewRate = GetPropertyDescription<double>(rootPath, "WarmupSlewRate")); }
        }

        public IProperty<double> WarmupTime
        {
            get { return warmupTime ?? (warmupTime = GetPropertyDescription<double>(rootPath, "WarmupTime")); }
        }

		public IPropertiesNodeList<IAxesWorkspace> AxesWorkspaces
		{
			// Workspaces are child nodes named "AxesWorkspace" under "Mada\AxesWorkspaces". The
			// list wraps each node with CreateAxesWorkspace, and the list object is cached like
			// the other handles.
			get { return axesWorkspaces ?? (axesWorkspaces = new PropertiesNodeList<IAxesWorkspace>(PropertiesAccessor, CreateAxesWorkspace, @"Mada\AxesWorkspaces", "AxesWorkspace")); }
		}

        public IProperty<bool> RampStopApproved
        {
            // RampStopApproved and RampStopCustomerApproved are separate bool entries, and nothing
            // in this class enforces any relation between them.
            get { return rampStopApproved ?? (rampStopApproved = GetPropertyDescription<bool>(rootPath, "RampStopApproved")); }
        }

        public IProperty<bool> RampStopCustomerApproved
        {
            get { return rampStopCustomerApproved ?? (rampStopCustomerApproved = GetPropertyDescription<bool>(rootPath, "RampStopCustomerApproved")); }
        }

        public IProperty<bool> IsExperimental
        {
            // A plain bool entry under rootPath, read and written like any other handle here.
            get { return isExperimental ?? (isExperimental = GetPropertyDescription<bool>(rootPath, "IsExperimental")); }
        }

        public IProperty<double> Mames1
        {
            // The Mames getters assign mames1 = mames1 ?? ... on every read, which writes the
            // cached handle back to itself once it exists. The effect matches the ?? (field = ...)
            // form used above: only the first read calls GetPropertyDescription.
            get { return mames1 = mames1 ?? GetPropertyDescription<double>(rootPath, "Mames1"); }
        }

        public IProperty<double> Mames2
        {
            get { return mames2 = mames2 ?? GetPropertyDescription<double>(rootPath, "Mames2"); }
        }

        public IProperty<double> Mames3
        {
            get { return mames3 = mames3 ?? GetPropertyDescription<double>(rootPath, "Mames3"); }
        }

        public IProperty<double> Mames4
        {
            get { return mames4 = mames4 ?? GetPropertyDescription<double>(rootPath, "Mames4"); }
        }

        public IProperty<double> Mames5
        {
            get { return mames5 = mames5 ?? GetPropertyDescription<double>(rootPath, "Mames5"); }
        }

        public IProperty<double> Mames6
        {
            get { return mames6 = mames6 ?? GetPropertyDescription<double>(rootPath, "Mames6"); }
        }

        public IProperty<double> Mames7
        {
            get { return mames7 = mames7 ?? GetPropertyDescription<double>(rootPath, "Mames7"); }
        }

        public IProperty<double> Mames8
        {
            get { return mames8 = mames8 ?? GetPropertyDescription<double>(rootPath, "Mames8"); }
        }

        public IProperty<double> Mames9
        {
            get { return mames9 = mames9 ?? GetPropertyDescription<double>(rootPath, "Mames9"); }
        }

        public IProperty<double> Mames10
        {
            get { return mames10 = mames10 ?? GetPropertyDescription<double>(rootPath, "Mames10"); }
        }

        public IProperty<double> Mames11
        {
            get { return mames11 = mames11 ?? GetPropertyDescription<double>(rootPath, "Mames11"); }
        }

        public IProperty<double> Mames12
        {
            // The last of the twelve Mames entries; "Mames12" follows the same numbering as the
            // others under rootPath.
            get { return mames12 = mames12 ?? GetPropertyDescription<double>(rootPath, "Mames12"); }
        }
        #endregion

        /// <summary>
        /// Method used to create an AxesWorkspace.
        /// </summary>
        /// <param name="node">Node containing AxesWorkspace.</param>
        /// <returns>AxesWorkspace.</returns>
		private IAxesWorkspace CreateAxesWorkspace(IPropertiesNode node)
		{
			// Each workspace gets an accessor scoped to its own node, taken from the shared
			// PropertiesAccessor, plus this object's access-rights manager and Context. It reads
			// its own node while using the same rights manager and context as this object.
			return new AxesWorkspace(PropertiesAccessor.GetNodeAccessor(node), accessRightsManager, Context);
		}
    }
}
