/*
 * Translates VW-style robot programs into KRL source and data text. It picks a module type from
 * the module name, parses the input with Parser, builds a KRL object tree and writes it to output
 * streams. Constructors record the ini paths, an optional ITechAccess and a callback name, then
 * Init loads the three VW_User ini files, the parser, the makro UES range and the XML
 * configuration. GenerateCode must call SetModuleType first, because the type selects both the
 * user ini that CheckVW_User refreshes and the generation route. Folge and Up modules go through
 * CreateKRLModule, tree processing, EndModule and WriteToKrl, which share currentKrlModule,
 * mainMethode, spsTrigSwitch and the trigger and point counters as instance state that each run
 * resets or rebuilds.
 */
using System;
using System.IO;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.VWCodeGenerator.Interfaces;
using BelneVel.VWUser;
using BRAVIDOR.KRC.VW.Parser;
using BRAVIDOR.KRC.VW.Design;
using System.Text;
using BelneVel.KrcFileLib;
using BRAVIDOR.KRC.VW.Design.Logging;

namespace BelneVel.VWCodeGenerator
{
    public partial class VWKrlGenerator
    {
        #region Constructors and member variables

        /// <summary>
        /// Set only by the two bool constructors after the chained constructor has run;
        /// ConvertVersionWithoutBase ORs it with the XML configuration flag.
        /// </summary>
        private readonly bool convertVersionWithoutBase;
        private KRLStatementCollection splineBlockStatements;
        private KRLModule currentKrlModule;
        private KRLMemberMethod mainMethode;
        private KRLMemberMethod spsTrigMethode;
        /// <summary>
        /// CreateKRLModule sets this to null at the start of each Folge or Up module.
        /// </summary>
        private KrlVwMoveFoldStatement currentParentFold;
        private KRLTechFoldStatement stepStatement;
        /// <summary>
        /// The switch on NO inside SPS_TRIG, created by CreateKRLModule. AddEmptyCaseStatement
        /// appends its reserve cases, so it must exist before EndModule runs.
        /// </summary>
        private KRLSwitchStatement spsTrigSwitch;
        private AdvanceHelper advHelper;
        private AnalogAdv analogAdv;
        /// <summary>
        /// Lower and upper makro UES numbers, filled once by Functions.GetNrMakroUES in Init.
        /// </summary>
        private short minMakroUES;
        private short maxMakroUES;
        private bool errors;
        private Functions.KnownTypes modulType;
        private bool makroStepBegin;
        private Parser parser;
        private VW_User defaultUserIni;
        private VW_User makroUserIni;
        private VW_User submitUserIni;
        /// <summary>
        /// Write times of the three ini files as returned by the last upgrade check. They start at
        /// DateTime's default value, so InitUserConfig sees a change on the first load of any file
        /// whose write time differs from it.
        /// </summary>
        private DateTime defaultUserChangeTime;
        private DateTime makroUserChangeTime;
        private DateTime submitUserChangeTime;
        private bool syntaxCheck;
        private bool noDeclarations;
        private KrlVwMoveFoldStatement lastParentFold;
        private ILogger log;
        private string callbackName;
        /// <summary>
        /// Buffer with an initial capacity of 50; the field is read-only, so the same builder
        /// instance lives as long as the generator.
        /// </summary>
        private readonly StringBuilder currentExpressionString = new StringBuilder(50);
        /// <summary>
        /// -1 marks that no callback set is active; GenerateFolgeUP and GenerateMakro set it back
        /// to -1 only after a run completes.
        /// </summary>
        private int callbackSet = -1;
        /// <summary>
        /// Highest trigger and point numbers of the current module, reset to -1 for each Folge or
        /// Up run; EndModule and AddEmptyCaseStatement derive the emitted counters and reserve
        /// cases from these two fields.
        /// </summary>
        private int lastTrigIndex = -1;
        private int lastPointIndex = -1;
        private string modulePath = string.Empty;
        /// <summary>
        /// Default locations of the default, makro and submit ini files; constructors may replace
        /// them before Init reads them.
        /// </summary>
        private string defaultUserPath = "C:\\KRC\\ROBOTER\\INIT\\vw_user.ini";
        private string makroUserPath = "C:\\KRC\\ROBOTER\\INIT\\VW_USR_R_Makro.ini";
        private string submitUserPath = "C:\\KRC\\ROBOTER\\INIT\\VW_USR_S_Makro.ini";
        /// <summary>
        /// Init replaces this with XMLConfig.DeserializeConfig, so this initial instance only
        /// applies until Init has run.
        /// </summary>
        private Config configuration = new Config();
        /// <summary>
        /// GenerateCode replaces this with a fresh list at the start of every call, so errors from
        /// an earlier module are not kept.
        /// </summary>
        private VWGeneratorErrorList generatorErorList = new VWGeneratorErrorList();
        private bool stepCommandWithoutChilds = true;

        /// <summary>
        /// Uses the default ini paths and no tech access.
        /// </summary>
        public VWKrlGenerator()
        {
            TechAccess = null;
            Init();
        }

        public VWKrlGenerator(ITechAccess techAccess = null)
        {

            callbackName = null;
            TechAccess = techAccess;
            Init();
        }

        public VWKrlGenerator(string callbackName)
        {
            TechAccess = null;
            this.callbackName = callbackName;
            Init();
        }

        public VWKrlGenerator(string defaultUserPath, ITechAccess techAccess = null)
        {

            callbackName = null;
            this.defaultUserPath = defaultUserPath;
            TechAccess = techAccess;
            Init();
        }

        public VWKrlGenerator(string defaultUserPath, string callbackName, ITechAccess techAccess = null)
        {
            this.defaultUserPath = defaultUserPath;
            this.callbackName = callbackName;
            TechAccess = techAccess;
            Init();
        }

        public VWKrlGenerator(string defaultUserPath, string makroUserPath, string submitUserPath, ITechAccess techAccess = null)
        {
            this.defaultUserPath = defaultUserPath;
            this.makroUserPath = makroUserPath;
            this.submitUserPath = submitUserPath;
            TechAccess = techAccess;
            Init();
        }

        /// <summary>
        /// Chains to the ITechAccess constructor, so Init has already loaded the ini files and
        /// configuration before the flag is stored.
        /// </summary>
        public VWKrlGenerator(bool convertVersionWithoutBase, ITechAccess techAccess = null) : this(techAccess)
        {
            this.convertVersionWithoutBase = convertVersionWithoutBase;
        }

        /// <summary>
        /// Chains to the constructor that takes a default ini path, so vwuserPath replaces only the
        /// default ini; the makro and submit paths keep their defaults.
        /// </summary>
        public VWKrlGenerator(string vwuserPath, bool convertVersionWithoutBase, ITechAccess techAccess = null) : this(vwuserPath, techAccess)
        {
            this.convertVersionWithoutBase = convertVersionWithoutBase;
        }

        public ITechAccess TechAccess { get; set; }

        /// <summary>
        /// True if either the constructor flag or the XML configuration sets it; for example, a
        /// constructor value of false with a configuration value of true gives true.
        /// </summary>
        public bool ConvertVersionWithoutBase { get { return convertVersionWithoutBase | configuration.ConvertVersionWithoutBase; } }

        #endregion
    
        #region methods

        #region Init

        /// <summary>
        /// Every constructor reaches this after setting its paths and callback name, since
        /// InitUserConfig reads the path fields.
        /// </summary>
        private void Init()
        {
            noDeclarations = false;
            InitUserConfig();
            parser = new Parser();
            Functions.GetNrMakroUES(out minMakroUES, out maxMakroUES);
            // Overwrites the field initializer's Config, so ConvertVersionWithoutBase reflects the
            // deserialized file.
            configuration = XMLConfig.DeserializeConfig();
        }

        #region UserConfig

        /// <summary>
        /// For each of the three ini files in turn, it compares the file's current write time with
        /// the stored one. When they differ, Functions.UpgradeIniWhenNotValid upgrades the file and
        /// its returned time is stored. The file is then loaded into a VW_User whether or not it
        /// changed.
        /// </summary>
        private void InitUserConfig()
        {
            DateTime lastChangeTime = Functions.GetlastWriteTime(defaultUserPath);
            if (lastChangeTime != defaultUserChangeTime)
            {
                defaultUserChangeTime = Functions.UpgradeIniWhenNotValid(defaultUserPath, lastChangeTime);
            }
            defaultUserIni = new VW_User(defaultUserPath);

            lastChangeTime = Functions.GetlastWriteTime(makroUserPath);
            if (lastChangeTime != makroUserChangeTime)
            {
                makroUserChangeTime = Functions.UpgradeIniWhenNotValid(makroUserPath, lastChangeTime);
            }
            makroUserIni = new VW_User(makroUserPath);

            lastChangeTime = Functions.GetlastWriteTime(submitUserPath);
            if (lastChangeTime != submitUserChangeTime)
            {
                submitUserChangeTime = Functions.UpgradeIniWhenNotValid(submitUserPath, lastChangeTime);
            }
            submitUserIni = new VW_User(submitUserPath);
        }
        #endregion
        #endregion

        #region Methods for BCO and Makro
        /// <summary>
        /// Methode for generate Code BCO or Makro
        /// </summary>
        /// <param name="moduleName">Name of Module default value = VWTECH</param>
        /// <param name="sourceIn">Stream with VW-Source-Data</param>
        /// <param name="dataIn">Stream with VW-Data-Data</param>
        /// <param name="sourceOut">Stream as output for transformed Src-Data</param>
        /// <param name="dataOut">Stream as output for transformed Dat-Data</param>
        public void GenerateCode(string moduleName, Stream sourceIn, Stream dataIn, Stream sourceOut, Stream dataOut)
        {
            // Each call starts a new error list, then sets the module type, which also selects the
            // active user ini; that must happen before CheckVW_User refreshes that ini.
            generatorErorList = new VWGeneratorErrorList();
            SetModuleType(moduleName.ToUpper());
            CheckVW_User();
            // This overload handles only Folge and Up; any other module type leaves the output
            // streams untouched.
            if (modulType == Functions.KnownTypes.Folge | modulType == Functions.KnownTypes.Up)
            {
                GenerateFolgeUP(sourceIn, dataIn, sourceOut, dataOut);
            }
        }

        /// <summary>
        /// Methode for generate Code BCO or Makro
        /// </summary>
        /// <param name="moduleName">Name of Module default value = VWTECH</param>
        /// <param name="sourceIn">Stream with VW-Source-Data</param>
        /// <param name="sourceOut">Stream as output for transformed Src-Data</param>
        public void GenerateCode(string moduleName, Stream sourceIn, Stream sourceOut)
        {
            // Makro-family modules have no data stream. The type set here selects one of four
            // generators, and a type none of them covers writes nothing.
            generatorErorList = new VWGeneratorErrorList();
            SetModuleType(moduleName.ToUpper());
            CheckVW_User();
            if (modulType == Functions.KnownTypes.Makro)
            {
                GenerateMakro(sourceIn, sourceOut);
                return;
            }
            if (modulType == Functions.KnownTypes.MakroSPS ||
                modulType == Functions.KnownTypes.MakroSG ||
                modulType == Functions.KnownTypes.MakroSAW ||
                modulType == Functions.KnownTypes.MakroNeustart ||
                modulType == Functions.KnownTypes.MakroSubmit)
            {
                GenerateSpecialMakro(sourceIn, sourceOut);
                return;
            }
            if (modulType == Functions.KnownTypes.MakroTrigger)
            {
                GenerateMakroTrigger(sourceIn, sourceOut);
                return;
            }
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                GenerateMakroStep(sourceIn, sourceOut);
                return;
            }
        }
        #endregion

        #region Reading VW_User

        /// <summary>
        /// Returns instance of VW_User class
        /// </summary>
        public VW_User VW_UserIni
        {
            get
            {
                // Maps the active config type, set by SetModuleType, to the matching loaded ini;
                // any other value falls back to the default ini.
                switch (actUserConfigType)
                {
                    case UserConfigTyp.Default:
                        return defaultUserIni;
                    case UserConfigTyp.Makro:
                        return makroUserIni;
                    case UserConfigTyp.Submit:
                        return submitUserIni;
                    default:
                        return defaultUserIni;
                }
            }
        }

        /// <summary>
        /// Returns user configuration type
        /// </summary>
        public UserConfigTyp VW_UserConfigType
        {
            get
            {
                return actUserConfigType;
            }
            set
            {
                actUserConfigType = value;
            }
        }

        /// <summary>
        /// Check if actual vw_user ini file is changed since last loading into code generator
        /// </summary>
        public bool IsVWUserChanged 
        { 
            // Compares the active file's current write time with the time stored at the last load
            // or upgrade. A value outside the three types, or any exception while reading the
            // time, yields false.
            get
            {
                try
                {
                    switch (actUserConfigType)
                    {
                        case UserConfigTyp.Default:
                            return Functions.GetlastWriteTime(defaultUserPath) != this.defaultUserChangeTime;
                        case UserConfigTyp.Makro:
                            return Functions.GetlastWriteTime(makroUserPath) != this.makroUserChangeTime;
                        case UserConfigTyp.Submit:
                            return Functions.GetlastWriteTime(submitUserPath) != this.submitUserChangeTime;
                        default:
                            return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Refreshes only the ini of the active config type. If that file exists and its write time
        /// differs from the stored one, it is upgraded and reloaded; otherwise the loaded VW_User
        /// is kept. Exceptions are caught and ignored.
        /// </summary>
        public void CheckVW_User()
        {
            try
            {
                switch (actUserConfigType)
                {
                    case UserConfigTyp.Default:
                        if (File.Exists(defaultUserPath))
                        {
                            DateTime lastChangeTime = Functions.GetlastWriteTime(defaultUserPath);
                            if (lastChangeTime != defaultUserChangeTime)
                            {
                                defaultUserChangeTime = Functions.UpgradeIniWhenNotValid(defaultUserPath, lastChangeTime);
                                defaultUserIni = new VW_User(defaultUserPath);
                            }
                        }
                        break;
                    case UserConfigTyp.Makro:
                        if (File.Exists(makroUserPath))
                        {
                            DateTime lastChangeTime = Functions.GetlastWriteTime(makroUserPath);
                            if (lastChangeTime != makroUserChangeTime)
                            {
                                makroUserChangeTime = Functions.UpgradeIniWhenNotValid(makroUserPath, lastChangeTime);
                                makroUserIni = new VW_User(makroUserPath);
                            }
                        }
                        break;
                    case UserConfigTyp.Submit:
                        if (File.Exists(submitUserPath))
                        {
                            DateTime lastChangeTime = Functions.GetlastWriteTime(submitUserPath);
                            if (lastChangeTime != submitUserChangeTime)
                            {
                                submitUserChangeTime = Functions.UpgradeIniWhenNotValid(submitUserPath, lastChangeTime);
                                submitUserIni = new VW_User(submitUserPath);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Set through VW_UserConfigType, which SetModuleType calls; VW_UserIni, IsVWUserChanged
        /// and CheckVW_User all read it.
        /// </summary>
        private UserConfigTyp actUserConfigType;

        #region Methods for Code Generation

        /// <summary>
        /// Bestimmt den Typ des aktuellen Moduls
        /// </summary>
        /// <param name="moduleName">Name des Moduls</param>
        public void SetModuleType(string moduleName)
        {
            // Keeps only the file name without its extension, so R1\FOLGE1.SRC becomes FOLGE1,
            // while the type lookup below receives the full string as passed in.
            this.moduleName = Path.GetFileNameWithoutExtension(moduleName);
            modulType = Functions.GetVWType(moduleName);
            // Makro uses the makro ini and the submit-side makro types use the submit ini.
            // Everything else, including MakroSG, Folge and Up, uses the default ini.
            switch (modulType)
            {
                case Functions.KnownTypes.Makro:
                    VW_UserConfigType = UserConfigTyp.Makro;
                    break;
                case Functions.KnownTypes.MakroSPS:
                case Functions.KnownTypes.MakroSAW:
                case Functions.KnownTypes.MakroStep:
                case Functions.KnownTypes.MakroTrigger:
                case Functions.KnownTypes.MakroNeustart:
                case Functions.KnownTypes.MakroSubmit:
                    VW_UserConfigType = UserConfigTyp.Submit;
                    break;
                default:
                    VW_UserConfigType = UserConfigTyp.Default;
                    break;
            }
        }

        /// <summary>
        /// Gibt den Typ des Moduls zurück
        /// </summary>
        public Functions.KnownTypes GetModuleType
        {
            get { return modulType; }
        }

        /// <summary>
        /// The file name without extension as stored by SetModuleType; it names the KRL module and
        /// its main method.
        /// </summary>
        private string moduleName = string.Empty;

        public string ModuleName
        {
            get { return moduleName; }
        }

        /// <summary>
        /// Works from the name argument alone and leaves the generator's own module type unchanged.
        /// Folge and Up are always allowed, each makro type follows its flag in the XML VW_User
        /// configuration, and any other type, including MakroSG, is refused.
        /// </summary>
        public bool IsVW_UserAllowed(string moduleNamelocal)
        {
            Functions.KnownTypes localModulType = Functions.GetVWType(moduleNamelocal);
            VW_UserConfig config = XMLConfig.GetVW_UserConfig();
            switch (localModulType)
            {
                case Functions.KnownTypes.Folge: return true;
                case Functions.KnownTypes.Up: return true;
                case Functions.KnownTypes.Makro: return config.Makro;
                case Functions.KnownTypes.MakroSPS: return config.MakroSPS;
                case Functions.KnownTypes.MakroSAW: return config.MakroSAW;
                case Functions.KnownTypes.MakroNeustart: return config.MakroNeustart;
                case Functions.KnownTypes.MakroStep: return config.MakroStep;
                case Functions.KnownTypes.MakroTrigger: return config.MakroTrigger;
                case Functions.KnownTypes.MakroSubmit: return config.MakroSubmit;
                default:
                    return false;
            }
        }

        #region Methods for package Folge.src Up.src

        /// <summary>
        /// Order matters here. The syntax check is registered before parsing, and the module
        /// skeleton is built before ProcessTree runs with the callback set from SetCallbacks.
        /// EndModule runs after processing because it reads lastTrigIndex and lastPointIndex, and
        /// the module is written out last.
        /// </summary>
        private void GenerateFolgeUP(Stream sourceIn, Stream dataIn, Stream sourceOut, Stream dataOut)
        {
            try
            {
                // Reset for each module so that EndModule's counters and reserve cases start from
                // this module's own numbers.
                lastTrigIndex = -1;
                lastPointIndex = -1;
                errors = false;
                parser.CheckSyntax(CheckSyntax);
                // Parses the source and data streams together under the module name set by
                // SetModuleType.
                ParseTree parseTree = parser.GenerateParseTree(sourceIn, moduleName, 0, dataIn);
                CreateKRLModule();
                SetCallbacks();
                // The callback set is removed right after processing, and callbackSet goes back to
                // -1 only on success. After an exception, which is passed on to the caller,
                // callbackSet keeps its old value.
                parseTree.ProcessTree(callbackSet);
                Parser.RemoveCallbackSet(GetGeneratorCallbackName);
                EndModule();
                // Serializes only after EndModule has appended the closing code, the reserve cases
                // and the counter declarations.
                WriteToKrl(sourceOut, dataOut);
                callbackSet = -1;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void EndModule()
        {
            try
            {
                // Substring test on the upper-cased file name. A name containing FOLGE gets the
                // sequence end, a name containing UP gets a hidden fold marker, and a name
                // containing both gets both.
                if (Path.GetFileName(moduleName).ToUpper().IndexOf("FOLGE") >= 0)
                {
                    // GOTO PENTER jumps back to the PENTER label that StartFolge emits, so the
                    // sequence body repeats; the PEXIT label follows that jump.
                    mainMethode.Statements.Add(new KRLSnippetStatement(@"; FOLD ;%{H}" + "\r\nVW (#VW_AUE_END,TRUE)\r\n" + "GOTO PENTER" + "\r\nPEXIT:"));
                }
                if (Path.GetFileName(moduleName).ToUpper().IndexOf("UP") >= 0)
                {
                    mainMethode.Statements.Add(new KRLSnippetStatement(@"; FOLD ;%{H}"));
                }

                // Reserve cases are added before the counter declarations but read the same
                // lastTrigIndex.
                AddEmptyCaseStatement();

                // For example, lastPointIndex 12 and lastTrigIndex 5 give VW_NEXT_FREE = 13,
                // VW_NFREE_SPS = 5 and VW_MAX_SPS = 105; with both still at -1 the values are 0,
                // -1 and 99. Exceptions in this method are caught and ignored.
                currentKrlModule.Members.Add(new KRLSnippetTypeMember(String.Format("INT VW_NEXT_FREE = {0}", lastPointIndex + 1), true));
                currentKrlModule.Members.Add(new KRLSnippetTypeMember(String.Format("INT VW_NFREE_SPS = {0}", lastTrigIndex), true));
                currentKrlModule.Members.Add(new KRLSnippetTypeMember(String.Format("INT VW_MAX_SPS = {0}", lastTrigIndex + 100), true));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Builds a new module whose main method is named after the module and adds start code for
        /// its type. It then adds an SPS_TRIG(NO) method whose body is a fixed prologue, a switch
        /// on NO and a fixed epilogue, and creates new advance helpers.
        /// </summary>
        private void CreateKRLModule()
        {
            try
            {
                currentParentFold = new KrlVwMoveFoldStatement(this.moduleName, true);
                currentParentFold = null;
                currentKrlModule = new KRLModule(this.moduleName);
                mainMethode = new KRLMemberMethod(this.moduleName);

                if (modulType == Functions.KnownTypes.Folge)
                {
                    StartFolge();
                }
                else if (modulType == Functions.KnownTypes.Up)
                {
                    StartUP();
                }
                else if (modulType == Functions.KnownTypes.Makro ||
                    modulType == Functions.KnownTypes.MakroSPS ||
                    modulType == Functions.KnownTypes.MakroSAW ||
                    modulType == Functions.KnownTypes.MakroStep ||
                    modulType == Functions.KnownTypes.MakroTrigger ||
                    modulType == Functions.KnownTypes.MakroSG ||
                    modulType == Functions.KnownTypes.MakroNeustart)
                {
                    StartMakro();
                }
                else if (modulType == Functions.KnownTypes.MakroSubmit)
                {
                    StartMakroSubmit();
                }
                else
                {
                    throw new ApplicationException("Unknown type of file. Only FOLGE and UP are allowed");
                }
                // The main method is added to the module before SPS_TRIG.
                currentKrlModule.Members.Add(mainMethode);

                spsTrigMethode = new KRLMemberMethod("SPS_TRIG");
                KRLParameterDeclarationExpression param = new KRLParameterDeclarationExpression("int", "NO", FieldDirections.In);
                spsTrigMethode.Parameters.Add(param);

                // The prologue strips an offset from NO and records it in flags. 10001 to 19999
                // sets UES, 20001 to 29999 sets ANA_TRIG, and values above 30000 set both ANA_UES
                // and ANA_TRIG. For example, NO = 20005 becomes 5 with ANA_TRIG TRUE, so the
                // switch below selects case 5. Cycle flag 254 is reassigned only when UES is
                // false.
                spsTrigMethode.Statements.Add(new KRLSnippetStatement(
                    "INT VW_STOP\r\n" +
                    "BOOL UES\r\n" +
                    "BOOL ANA_UES\r\n" +
                    "BOOL ANA_TRIG\r\n" +
                    "VW_STOP=$VW_PSPS_STOP\r\n" +
                    "UES=FALSE\r\n" +
                    "ANA_UES=FALSE\r\n" +
                    "ANA_TRIG=FALSE\r\n" +
                    "IF ((NO>10000) AND (NO<20000)) THEN\r\n" +
                    "   NO=NO-10000\r\n" +
                    "   UES=TRUE\r\n" +
                    "ENDIF\r\n" +
                    "IF ((NO>20000) AND (NO<30000)) THEN\r\n" +
                    "   NO=NO-20000\r\n" +
                    "   ANA_TRIG=TRUE\r\n" +
                    "ENDIF\r\n" +
                    "IF NO>30000 THEN\r\n" +
                    "   NO=NO-30000\r\n" +
                    "   ANA_UES=TRUE\r\n" +
                    "   ANA_TRIG=TRUE\r\n" +
                    "ENDIF\r\n" +

                    // Get Servicelevel informations about trigger machine
                    "IF(NOT UES) THEN\r\n" +
                    "   VALCYCFL30 =$CYCFLAG[254]\r\n" +
                    "   $CYCFLAG[254]=(TRUE) AND $CYCFLAG[255] OR($TIMER[61]<0)\r\n" +
                    "   VW(#FB_CHECK,TRUE)\r\n" +
                    "ENDIF\r\n" +

            "; FOLD ;%{H}\r\n" +
                     "IF ((VW_STOP B_AND 'B0001') > 0) THEN\r\n" +
                        "   ;-- Trigger vorzeitig geschaltet (delay < 0) oder MStep\r\n" +
                        "   IF (((VW_STOP B_AND 'B0110') > 0) AND ($MODE_OP<>#EX)) THEN\r\n" +
                            "      ;-- MStep oder BCO Bewegung\r\n" +
                            "      HALT\r\n" +
                        "   ENDIF\r\n" +
                    "ENDIF\r\n" +
                    "; ENDFOLD\r\n" +
                    "IF (SEARCH_END) THEN\r\n" +
                    "   SEARCH_END = FALSE\r\n" +
                    "   INTERRUPT OFF 39\r\n" +
                    "ENDIF"));

                // The switch sits between the prologue and epilogue snippets, so its cases run
                // after the offset is removed and before the done flags are set.
                spsTrigSwitch = new KRLSwitchStatement();
                spsTrigSwitch.Selection = new KRLVariableRefereneExpression("NO");
                spsTrigMethode.Statements.Add(spsTrigSwitch);

                // SPS_FERTIG is set for plain triggers and SPS_FERTIG_ANA for analog triggers
                // without ANA_UES; calls flagged UES or ANA_UES set neither. Outside #EX operating
                // mode, a HALT can occur depending on the VW_STOP bits.
                spsTrigMethode.Statements.Add(new KRLSnippetStatement(
            "; FOLD ;%{H}\r\n" +
                     "IF ($MODE_OP<>#EX) THEN\r\n" +
                        "   ;-- Trigger erst nach Wiederanstart geschaltet --\r\n" +
                        "   IF ((((VW_STOP B_AND 'B10010') >0) AND ((VW_STOP B_AND 'B0001')<=0))) THEN\r\n" +
                            "      ;-- MStep Bewegung --\r\n" +
                            "      HALT\r\n" +
                        "   ENDIF\r\n" +
                    "ENDIF\r\n" +
                    "; ENDFOLD\r\n" +
                    "IF (NOT UES AND NOT ANA_TRIG) THEN\r\n" +
                        "   SPS_FERTIG=TRUE\r\n" +
                    "ENDIF\r\n" +
                    "IF (NOT ANA_UES AND ANA_TRIG) THEN\r\n" +
                        "   SPS_FERTIG_ANA=TRUE\r\n" +
                    "ENDIF\r\n"));

                currentKrlModule.Members.Add(spsTrigMethode);

                // New helper instances for each module, so state held by the helpers of an earlier
                // module is not reused.
                advHelper = new AdvanceHelper();
                analogAdv = new AnalogAdv();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Only MakroStep gets start code here: a folded tech step SCHRITT 1 stored in
        /// stepStatement, which this method does not add to the main method. Other makro types get
        /// nothing.
        /// </summary>
        private void StartMakro()
        {
            if (modulType == Functions.KnownTypes.MakroStep)
            {
                string dlgText = String.Format("SCHRITT {0} --{1}--", 1, "Dummy step to generate fold commands");
                stepStatement = new KRLTechFoldStatement(
                    dlgText,
                    FoldAttributes.Folded,
                    "KUKATPVW",
                    "STEP",
                    "ST_NR",
                    new string[] { "SCHRITT", "1", "Dummy step to generate fold commands" });
            }
        }

        /// <summary>
        /// Adds nothing, so a submit makro module gets only the main method and SPS_TRIG from
        /// CreateKRLModule.
        /// </summary>
        private void StartMakroSubmit()
        {
        }

        /// <summary>
        /// Writes the Folge prologue into the main method and the external routine declarations
        /// into the module; exceptions are caught and ignored.
        /// </summary>
        private void StartFolge()
        {
            try
            {
                // Opens a hidden fold that stays open across this snippet and the optional
                // servo-gun snippet. It initialises SPS_N to -1, calls the AUE init, places the
                // PENTER label that EndModule jumps back to, and switches on interrupts 10 and 99.
                mainMethode.Statements.Add(new KRLSnippetStatement(
                    "; FOLD ;%{H} %MKUKATPVW\r\n" +
                    "SPS_N=-1\r\n" +
                    "VW (#VW_AUE_INIT,TRUE)\r\n" +
                    "PENTER:\r\n" +
                    "INTERRUPT DECL 10 WHEN $CYCFLAG[254]==FALSE DO VW(#FB_STOP,TRUE)\r\n" +
                    "INTERRUPT DECL 99 WHEN $SPL_BLOCK_LINE_SELECT==TRUE DO VW(#MPARA_LOGIC,TRUE,,,,,FALSE)\r\n" +
                    "INTERRUPT ON 10\r\n" +
                    "INTERRUPT ON 99\r\n" +
                    "INT10=TRUE"));
                // Interrupt 84 for tip dressing is added only when Functions.IsServoGun reports a
                // servo gun.
                if (Functions.IsServoGun())
                {
                    mainMethode.Statements.Add(new KRLSnippetStatement(
                        "INTERRUPT DECL 84 WHEN EG_TIP_DRESSING DO MAKROSG()\r\n" +
                    "INT84=TRUE"));
                }

                    // Closes the fold opened above, so the servo-gun interrupt lines, when
                    // emitted, fall inside it.
                    mainMethode.Statements.Add(new KRLSnippetStatement("; ENDFOLD"));
                // Module-level EXT and EXTFCT declarations for the external routines that
                // generated code calls, such as VW and VW_USR_R.
                currentKrlModule.Members.Add(new KRLSnippetTypeMember(
                    "; interface to basic routines\r\n" +
                    "EXT BAS (BAS_COMMAND :IN,REAL :IN )\r\n" +
                    "; interface to VW-standard routines\r\n" +
                    "EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
                    "; interface to VW_USER - Call\r\n" +
                    "EXT  VW_USER (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
                    "EXT  VW_USR_R (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
                    "EXT  IBGN (IBGN_COMMAND  :IN,BOOL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN,E6POS  :OUT )\r\n" +
                    "; interface select routine\r\n" +
                    "EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)", true));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Writes the Up prologue and the same external declarations as StartFolge, but with no
        /// PENTER loop label; exceptions are caught and ignored.
        /// </summary>
        private void StartUP()
        {
            try
            {
                // Unlike Folge, interrupt setup is skipped when CALLBYSELECT is true. The IF
                // opened here is closed by the ENDIF in the third snippet, so the servo-gun block
                // is conditional as well.
                mainMethode.Statements.Add(new KRLSnippetStatement(
                    "; FOLD UP Anfang;%{SE} %MKUKATPVW\r\n" +
                    "SPS_N=-1\r\n" +
                   "SPS_FERTIG=FALSE\r\n" +
                    "IF NOT CALLBYSELECT THEN\r\n" +
                    "   INTERRUPT DECL 10 WHEN $CYCFLAG[254]==FALSE DO VW(#FB_STOP,TRUE)\r\n" +
                    "   INTERRUPT DECL 99 WHEN $SPL_BLOCK_LINE_SELECT==TRUE DO VW(#MPARA_LOGIC,TRUE,,,,,FALSE)\r\n" +
                    "   INTERRUPT ON 10\r\n" +
                    "   INTERRUPT ON 99\r\n" +
                    "   INT10=TRUE"));
                // Interrupt 84 is declared only if INT84 is not already set at run time.
                if (Functions.IsServoGun())
                {
                    mainMethode.Statements.Add(new KRLSnippetStatement(
                    "   IF NOT INT84 THEN\r\n" +
                    "      INTERRUPT DECL 84 WHEN EG_TIP_DRESSING DO MAKROSG()\r\n" +
                    "   ENDIF"));
                }

                // The user init runs inside the CALLBYSELECT guard, while VW_INIT_UP runs on every
                // call of the Up module.
                mainMethode.Statements.Add(new KRLSnippetStatement(
                    "   VW_USR_R (#USR_INIT)\r\n" +
                    "ENDIF\r\n" +
                    "VW(#VW_INIT_UP,TRUE)\r\n" +
                    "; ENDFOLD"));

                // The same external declarations as for Folge, preceded by an empty hidden fold.
                currentKrlModule.Members.Add(new KRLSnippetTypeMember(
                    "; FOLD ;%{H} %MKUKATPVW\r\n" +
                    "; ENDFOLD\r\n" +
                    "; interface to basic routines\r\n" +
                    " EXT  BAS (BAS_COMMAND  :IN,REAL  :IN )\r\n" +
                    "; interface to VW-standard routines\r\n" +
                    "EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
                    "; interface to VW_USER - Call\r\n" +
                    "EXT  VW_USER (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
                    "EXT  VW_USR_R (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
                    "EXT  IBGN (IBGN_COMMAND  :IN,BOOL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN,E6POS  :OUT )\r\n" +
                    "; interface select routine\r\n" +
                    "EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)", true));
            }
            catch (System.Exception)
            {
            }
        }

        #region Write to Target

        /// <summary>
        /// Renders currentKrlModule through the KRL DOM generator into two in-memory writers. It
        /// then replaces each stream's content with the UTF-8 bytes of one writer: the second
        /// writer's text goes to sourceOut and the first writer's text to dataOut. Exceptions are
        /// caught and ignored.
        /// </summary>
        private void WriteToKrl(Stream sourceOut, Stream dataOut)
        {
            try
            {
                StringBuilder moduleOutput = new StringBuilder();
                StringBuilder texOutput = new StringBuilder();
                TextWriter moduleWriter = new StringWriter(moduleOutput);
                TextWriter texWriter = new StringWriter(texOutput);
                var generator = KrcFileLib.Code.KRLDomProvider.CreateGenerator();
                generator.GenerateCodeFromModule(this.currentKrlModule, moduleWriter, texWriter, null);

                // SetLength(0) discards old content before writing; it needs a stream that
                // supports both seeking and writing.
                sourceOut.SetLength(0);
                // Encoding.UTF8.GetBytes returns the text bytes without a byte-order mark.
                var tmpByteArray = System.Text.Encoding.UTF8.GetBytes(texOutput.ToString());
                sourceOut.Write(tmpByteArray, 0, tmpByteArray.GetLength(0));
                dataOut.SetLength(0);
                var dataByteArray = System.Text.Encoding.UTF8.GetBytes(moduleOutput.ToString());
                dataOut.Write(dataByteArray, 0, dataByteArray.GetLength(0));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends one case for each trigger number from lastTrigIndex through lastTrigIndex + 100,
        /// that is 101 cases. With lastTrigIndex 5 they are cases 5 to 105, which matches the
        /// VW_MAX_SPS value EndModule declares. Exceptions are caught and ignored.
        /// </summary>
        private void AddEmptyCaseStatement()
        {
            try

            {
                int highIndex = lastTrigIndex + 100;
                for (int i = lastTrigIndex; i <= highIndex; i++)
                {
                    // Leere Fold-Anweisungen für leere Trigger, die noch ohne Inhalt vorgehalten werden, generieren
                    // HiddenStatement ist Fold ohne Namen, dadurch wird das Fold in KRL nicht dargestellt
                    KRLFoldStatement hidden = new KrlVwHiddenStatement(String.Format("SPS_TRIG{0} ", i), FoldAttributes.Closed, string.Empty);
                    // Each case selects its number as a KRL literal and holds only the nameless
                    // fold created above.
                    KRLCaseStatement caseStatement = new KRLCaseStatement(new KRLPrimitiveExpression(i));
                    caseStatement.Statements.Add(hidden);
                    spsTrigSwitch.CaseStatements.Add(caseStatement);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion


        #region Methods for package Makro.src
        /// <summary>
        /// Acts only for Makro: builds a module whose main method is a function returning INT with
        /// a single BOOL input named ADV. For any other type the module fields keep their previous
        /// values.
        /// </summary>
        private void CreateMakro()
        {
            try
            {
                if (modulType == Functions.KnownTypes.Makro)
                {
                    currentKrlModule = new KRLModule(this.moduleName);
                    mainMethode = new KRLMemberMethod(moduleName);
                    KRLParameterDeclarationExpression pd = new KRLParameterDeclarationExpression("BOOL", "ADV", FieldDirections.In, true);
                    mainMethode.Parameters.Add(pd);
                    mainMethode.ReturnType = new KRLTypeReference("INT");
                    currentKrlModule.Members.Add(mainMethode);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the same parse, callback and cleanup order as GenerateFolgeUP, but with no data
        /// stream and no SPS_TRIG method. The advance helpers are created here because
        /// CreateKRLModule is not used. Any exception is caught here and not passed to the caller.
        /// </summary>
        private void GenerateMakro(Stream sourceIn, Stream sourceOut)
        {
            try
            {
                errors = false;
                parser.CheckSyntax(CheckSyntax);
                ParseTree parseTree = parser.GenerateParseTree(sourceIn, this.moduleName, 0);
                CreateMakro();
                advHelper = new AdvanceHelper();
                analogAdv = new AnalogAdv();
                SetCallbacks();
                parseTree.ProcessTree(callbackSet);
                Parser.RemoveCallbackSet(GetGeneratorCallbackName);
                // Hidden fold marker placed before the statements that AddADVResult appends.
                mainMethode.Statements.Add(new KRLSnippetStatement("; FOLD ;%{H}"));
                AddADVResult();
                WriteMakro(sourceOut);
                // Reached only after WriteMakro returns, so -1 again marks a completed run.
                callbackSet = -1;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
