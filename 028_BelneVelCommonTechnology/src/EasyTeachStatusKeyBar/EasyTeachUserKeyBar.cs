/*
 * Drives a four-key teach bar that inserts motion inline forms into the open program. Key1 inserts
 * a motion of the current type, Key2 stores the position read from $POS_ACT as the help point for
 * CIRC and SCIRC, Key3 cycles through technology keys (a standard key plus injected ones), and
 * Key4 steps through motion types or, when held, switches between the base and spline families.
 * The current family and type live in actMovementType and actMovementIndex, which select an entry
 * of movementTypes; most methods read them to pick labels, images, rights and providers. Global
 * state, rights and culture events recompute which keys are active and relabel them, and injection
 * hooks let other components add keys, veto motion types and steer inserts. Hold times for Key1,
 * Key4 and the Ready2Pilot keys are measured from stored key-down timestamps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Threading;
using Syritia.Components;
using BelneVel.CoreUtil;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.ApplicationServices.UserkeyBar;
using BelneVel.Common.ApplicationServices.UserkeyBar.Implementation;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Extensions;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Tracing;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar
{
    /// <summary>
    /// Represents the interface for an userkeybar.
    /// </summary>
    public class EasyTeachUserKeyBar : IUserkeyBar, IDisposable
    {
        /// <summary>
        /// All error output, including TraceException, goes to this named trace source.
        /// </summary>
        private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("EasyTeachStatusKeys");

        /// <summary>
        /// Right needed while the base family is selected; RequiredRightNewMotion is needed for the
        /// spline family. Key1, Key2 and GetIfKeyIsActive choose between the two from
        /// actMovementType.
        /// </summary>
        private const string RequiredRightOldMotion = "OldMotionILF";
        private const string RequiredRightNewMotion = "NewMotionILF";
        /// <summary>
        /// Suffix appended to a motion text to form the imageDictionary key of its Key4 icon, e.g.
        /// the text LIN gives LINMoveSwitch.
        /// </summary>
        private const string ImageMoveSwitchKey = "MoveSwitch";
        private const string SwitchMovementTypeText = "Move";
        /// <summary>
        /// Position stored by Key2 for CIRC and SCIRC and passed as TransferHelpPointPosition with
        /// every quick insert; it stays null until Key2 has succeeded once.
        /// </summary>
        private string actPosForHelpPoint;
        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        private int actMovementIndex { get; set; }
        /// <summary>
        /// Its integer value indexes movementTypes, so 0 selects the base dictionary and 1 the
        /// spline dictionary; actMovementIndex is then used as a key into that dictionary.
        /// </summary>
        private MovementTypes actMovementType;
        
        /// <summary>
        /// Key images. Key1 and Key4 icons are taken from these through imageDictionary; Key2 shows
        /// circHelpImageUri or emptyImageUri, and Key3 starts with standardMovementImageUri.
        /// </summary>
        private readonly Uri uriSwitchMovement = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/SwitchMovement.png");
        private readonly Uri emptyImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/EmptyImage.png");
        private readonly Uri standardMovementImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/StandardMovement.png");
        private readonly Uri linImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/LIN.png");
        private readonly Uri ptpImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/PTP.png");
        private readonly Uri circImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/CIRC.png");
        private readonly Uri highlightImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/Flash.png");
        /// <summary>
        /// Three frames cycled on Key1 or Key4 while the key is held, chosen by progressNr.
        /// </summary>
        private readonly Uri progress1ImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/Progress1.png");
        private readonly Uri progress2ImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/Progress2.png");
        private readonly Uri progress3ImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/Progress3.png");
        private readonly Uri linMoveImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/LINBewegung_w.png");
        private readonly Uri ptpMoveImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/PTPBewegung_w.png");
        private readonly Uri circHelpImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/CIRC_I_w.png");
        private readonly Uri circTargetImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/CIRC_II_w.png");

        /// <summary>
        /// Key-down times used to measure how long a key was held; DateTime.MinValue means no press
        /// is in progress.
        /// </summary>
        private DateTime key1DownTimeStamp = DateTime.MinValue;
        private DateTime key4DownTimeStamp = DateTime.MinValue;
        private DateTime ready2PilotKey2DownTimeStamp = DateTime.MinValue;

        /// <summary>
        /// Two dictionaries, base then spline, each mapping an enum's integer value to its text;
        /// read as movementTypes[(int)actMovementType][actMovementIndex].
        /// </summary>
        private readonly List<Dictionary<int, string>> movementTypes = GetAllMovementTypes();
        /// <summary>
        /// Filled once by InitImages. Several key handlers use its indexer directly, so every
        /// motion text and its MoveSwitch variant needs an entry.
        /// </summary>
        private readonly Dictionary<string, Uri> imageDictionary = new Dictionary<string, Uri>();
        /// <summary>
        /// Guards replacement of the three StateCondition fields and their use in GetIfKeyIsActive
        /// and HandleGlobalStateChanged.
        /// </summary>
        private readonly object updateLock = new object();

        /// <summary>
        /// Static, so shared by every instance. DetermineIfCursorIsInSplineBlock rebuilds it from
        /// the editor on each call, while CursorIsOnFirstLineOfOpenSplineBock builds it only when
        /// it is null and otherwise reuses the last one.
        /// </summary>
        private static FoldModel foldModel;
        /// <summary>
        /// Text of the motion last put on Key1; CreateKey3 seeds the standard key from it, and
        /// SwitchTechnology returns early while it is empty.
        /// </summary>
        private string lastSelectedMovementTypeText = string.Empty;
        private ISyritiaConfigurationService configService;
        private InjectionManager injectionManager;
        private IInlineFormProviderManager inlineFormProvidersManager;
        /// <summary>
        /// The most recently built conditions from the Get...Condition methods. Each
        /// CreateKey1/CreateKey2 call replaces them, so after construction they hold the objects
        /// built for Key2; GetIfKeyIsActive matches live state values against them.
        /// </summary>
        private StateCondition modeOpCond;
        private StateCondition deadmanSwitchCond;
        private StateCondition progInterpreterStateCond;
        private IVariableProvider variableProvider;
        /// <summary>
        /// Technology currently shown on Key3; its allowed types limit which motion types Key1 can
        /// step to.
        /// </summary>
        private EasyTeachTechnologyUserKey selectedKey3;
        private ResourceProviderImpl resource;
        /// <summary>
        /// Toggled by holding Key1; while true, inserts hand the nearest named point above the
        /// cursor to the provider as previousE6POS.
        /// </summary>
        private bool keepOrientation;
        /// <summary>
        /// The first key-down of a Key1 press stamps the time; insertLocked then makes the
        /// keep-orientation toggle fire only once per hold and is cleared on release.
        /// </summary>
        private bool firstKey1Press = true;
        private bool insertLocked;
        /// <summary>
        /// firstKey4Press and switchBetweenBaseAndSplineLocked play the same roles for Key4 and its
        /// long-press family switch.
        /// </summary>
        private bool firstKey4Press = true;
        private bool switchBetweenBaseAndSplineLocked;
        /// <summary>
        /// Progress frame number, cycling 1, 2, 3; shared by the Key1 and Key4 animations.
        /// </summary>
        private int progressNr;
        private bool firstReady2PilotKey2Press = true;
        /// <summary>
        /// Hold time from which Key1 toggles keepOrientation instead of inserting; read from
        /// configuration in milliseconds, 2000 if not configured.
        /// </summary>
        private TimeSpan switchKeepOriTime;
        /// <summary>
        /// One-shot 500 ms timer started by the first key-down of Ready2Pilot key 2.
        /// </summary>
        private System.Threading.Timer ready2PilotKey2Timer;
        /// <summary>
        /// Captured at construction; the timer callback sends the long-press update through it.
        /// </summary>
        private SynchronizationContext syncContext;   

        /// <summary>
        /// Creates a new instance of <see cref="EasyTeachUserKeyBar"/>.
        /// </summary>
        /// <param name="owner">The owner <see cref="UserkeyBarRepository"/>.</param>
        public EasyTeachUserKeyBar(UserkeyBarRepository owner)
        {
            // Captures the creating thread's context so that timer callbacks can be sent back to
            // it later.
            syncContext = SynchronizationContext.Current;
            OwnerRepository = owner;          
            // Bar switches show tooltips, while rights changes and global state changes recompute
            // which keys are active.
            OwnerRepository.UserkeyBarProvider.CurrentUserkeyBarChanged += OnCurrentUserkeyBarChanged;
            OwnerRepository.AuthorizationService.RightsChanged += AuthorizationServiceOnRightsChanged;
            OwnerRepository.GlobalStateProvider.GlobalStateChanged += OnGlobalStateChanged;
            InjectedKey3Collection = new List<EasyTeachTechnologyUserKey>();            
            Userkeys = new List<IUserkey>();

            // E.g. a configured 1500 makes Key1 presses shorter than 1.5 s insert, while longer
            // holds toggle keepOrientation.
            int keepOrientationMillis = owner.Configuration.GetValue("BelneVel.Techhandler.MovementBasic.MovementBase.EasyTeachTakeOnlyXYZAfterMsec", 2000);
            switchKeepOriTime = TimeSpan.FromMilliseconds(keepOrientationMillis);

            // Publishes the starting state: keepOrientation starts false, and
            // SwitchKeepOrientation later updates EasyTeachKeepOriWarning.
            OwnerRepository.VariableProvider.SetVariable(null, "EasyTeachKeepOriWarning", false);
            OwnerRepository.VariableProvider.SetVariable(null, "EasyTeachKeepOriHandle", 0);

            CultureSwitch.CultureChanged += OnCultureChanged;

            // Order matters: the inline form manager and variable provider are set up first, and
            // InitImages must fill imageDictionary before CreateKey1 and CreateKey4 look up icons.
            InitIlfManager();
            InitVariableProvider();
            InitImages();
            CreateKeys();
        }

        /// <summary>
        /// Registers two images per motion text of both families: the text alone for Key1 and the
        /// text plus ImageMoveSwitchKey for Key4. Dictionary.Add throws on a repeated key, so all
        /// texts of both enums must differ; base and spline counterparts share the same image
        /// files.
        /// </summary>
        private void InitImages()
        {
            imageDictionary.Add(MovementBaseTypes.Lin.GetText(), linMoveImageUri);
            imageDictionary.Add(MovementBaseTypes.Ptp.GetText(), ptpMoveImageUri);
            imageDictionary.Add(MovementBaseTypes.Circ.GetText(), circTargetImageUri);

            imageDictionary.Add(MovementSplineTypes.Slin.GetText(), linMoveImageUri);
            imageDictionary.Add(MovementSplineTypes.Spl.GetText(), ptpMoveImageUri);
            imageDictionary.Add(MovementSplineTypes.Sptp.GetText(), ptpMoveImageUri);
            imageDictionary.Add(MovementSplineTypes.Scirc.GetText(), circTargetImageUri);

            imageDictionary.Add(MovementBaseTypes.Lin.GetText() + ImageMoveSwitchKey, linImageUri);
            imageDictionary.Add(MovementBaseTypes.Ptp.GetText() + ImageMoveSwitchKey, ptpImageUri);
            imageDictionary.Add(MovementBaseTypes.Circ.GetText() + ImageMoveSwitchKey, circImageUri);

            imageDictionary.Add(MovementSplineTypes.Slin.GetText() + ImageMoveSwitchKey, linImageUri);
            imageDictionary.Add(MovementSplineTypes.Spl.GetText() + ImageMoveSwitchKey, ptpImageUri);
            imageDictionary.Add(MovementSplineTypes.Sptp.GetText() + ImageMoveSwitchKey, ptpImageUri);
            imageDictionary.Add(MovementSplineTypes.Scirc.GetText() + ImageMoveSwitchKey, circImageUri);
        }

        /// <inheritdoc/>
        public string BarID
        {
            get { return "EasyTeachBarID"; }
        }

        /// <inheritdoc/>
        public string OwnerID
        {
            get { return "ET"; }
        }

        #region IUserkeyBar members

        /// <inheritdoc/>
        public int NumUserkeys
        {
            get { return Userkeys.Count(); }
        }

        /// <inheritdoc/>
        public IList<IUserkey> Userkeys { get; private set; }

        /// <inheritdoc/>
        public Action<KeyEventArgs> KeyEvent
        {
            // Returns the bar's own key handler; assigned values are ignored.
            get { return OnKeyEventPackBar; }
            set { }
        }

        /// <inheritdoc/>        
        public Func<KeyEventArgs, string> CriticalKeyInformationCallback
        {
            // Assigned values are ignored; GetCriticalInfo always supplies the text.
            get { return GetCriticalInfo; }
            set { }
        }

        /// <inheritdoc/>        
        public SynchronizationContext SyncContext
        {
            // Falls back to the calling thread's current context if none was captured at
            // construction, and keeps that one from then on.
            get
            {
                if (syncContext == null)
                {
                    syncContext = SynchronizationContext.Current;
                }

                return syncContext;
            }
        }

        /// <inheritdoc/>
        public UserkeyBarRepository OwnerRepository { get; private set; }

        #endregion

        #region public properties

        /// <inheritdoc/>
        public ResourceProviderImpl Resource
        {
            // Created on first use and disposed in Dispose.
            get { return resource ?? (resource = new ResourceProviderImpl("TechHandler", OwnerRepository)); }
        }

        /// <summary>
        /// Updated from drive-state changes in HandleGlobalStateChanged.
        /// </summary>
        public bool DeadmanSwitchPressed { get; set; }

        public IUserkey Key1 { get; private set; }

        public IUserkey Key2 { get; private set; }

        public IUserkey Key3 { get; private set; }

        public IUserkey Key4 { get; private set; }

        /// <summary>
        /// Technology keys Key3 cycles through: the standard key first, then injected keys that
        /// allow at least one motion type.
        /// </summary>
        public List<EasyTeachTechnologyUserKey> InjectedKey3Collection { get; private set; }

        private ISyritiaConfigurationService ConfigService
        {
            // Fetched lazily from the site; InjectionManager and InitIlfManager depend on it.
            get { return configService ?? (configService = OwnerRepository.Site.GetEssentialService<ISyritiaConfigurationService>()); }
        }

        private InjectionManager InjectionManager
        {
            // Created on the first injection call and disposed in Dispose.
            get { return injectionManager ?? (injectionManager = new InjectionManager(OwnerRepository, ConfigService)); }
        }

        #endregion

        #region relevant part for technology key class

        /// <summary>
        /// Initializer for movementTypes. Keys are enum integer values, not positions; the index
        /// stepping code wraps at Count - 1, so it relies on these values running from 0 upward.
        /// </summary>
        private static List<Dictionary<int, string>> GetAllMovementTypes()
        {
            Dictionary<int, string> baseTypes = Enum.GetValues(typeof (MovementBaseTypes)).Cast<MovementBaseTypes>().ToDictionary(value => (int) value, value => value.GetText());
            Dictionary<int, string> splineTypes = Enum.GetValues(typeof (MovementSplineTypes)).Cast<MovementSplineTypes>().ToDictionary(value => (int) value, value => value.GetText());
            return new List<Dictionary<int, string>> { baseTypes, splineTypes };
        }

        /// <summary>
        /// Recomputes Key1 and Key2 activity after state, right or family changes. Forced
        /// activation is cleared first so each key's own conditions apply again; for CIRC and SCIRC
        /// Key1 is forced off until Key2 takes a help point and Key2 follows GetIfKeyIsActive,
        /// while for other types only Key1 is recomputed and Key2's IsActive is left as it was.
        /// </summary>
        private void UpdateKeyState()
        {
            Key1.ActivationConditions.ActivationForced = null;
            Key2.ActivationConditions.ActivationForced = null;
            string curMoveText = movementTypes[(int)actMovementType][actMovementIndex];
            if (curMoveText == MovementBaseTypes.Circ.GetText() || curMoveText == MovementSplineTypes.Scirc.GetText())
            {
                Key1.IsActive = false;
                Key2.IsActive = GetIfKeyIsActive();
                Key1.ActivationConditions.ActivationForced = false;
                Key2.ActivationConditions.ActivationForced = GetIfKeyIsActive();
            }
            else
            {
                Key1.IsActive = GetIfKeyIsActive();
            }
        }

        /// <summary>
        /// Hook call without a result; exceptions from handlers are not caught here and reach the
        /// caller.
        /// </summary>
        private void InjectionRaise(EasyTeachInjectionMethods injectionMethod, params KeyValuePair<string, object>[] parameters)
        {
            string source = typeof(EasyTeachUserKeyBar).Name;
            string function = injectionMethod.ToString();

            InjectionManager.Raise(source, function, GetInjectionParameters(parameters));
        }

        /// <summary>
        /// Returns the handlers' results, or an empty list when the result is null or empty or a
        /// handler throws (which is traced), so callers can enumerate it without a null check.
        /// </summary>
        private IEnumerable<T> InjectionRaise<T>(EasyTeachInjectionMethods injectionMethod, params KeyValuePair<string, object>[] parameters)
        {
            string source = typeof(EasyTeachUserKeyBar).Name;
            string function = injectionMethod.ToString();

            var injectionParams = GetInjectionParameters(parameters);
            try
            {
                var injectionResult = InjectionManager.Raise<T>(source, function, injectionParams);

                if ((injectionResult != null) && (injectionResult.Any()))
                {
                    return injectionResult;
                }
            }
            catch (Exception ex)
            {
                TraceException("Injection method: " + injectionMethod.ToString() + " threw exception. Injection parameters: " +
                        string.Join(";", injectionParams.Select(pair => string.Format("{0}={1}", pair.Key, pair.Value))), ex);
            }

            return new List<T>();
        }
        
        /// <summary>
        /// Builds the standard parameter set describing the bar's current state, then overlays
        /// caller-supplied pairs: a known key is overwritten, an unknown key is added. If building
        /// fails the error is traced and an empty set is returned.
        /// </summary>
        private InjectionParameters GetInjectionParameters(KeyValuePair<string, object>[] parameters)
        {
            try
            {

                InjectionParameters injectionParams = new InjectionParameters()
                {
                    { InjectionDataEasyTeach.Key1, Key1 },
                    { InjectionDataEasyTeach.Key2, Key2 },
                    { InjectionDataEasyTeach.Key3, Key3 },
                    { InjectionDataEasyTeach.Key4, Key4 },
                    { InjectionDataEasyTeach.TechnologyName, selectedKey3?.TechnologyName },
                    { InjectionDataEasyTeach.SelectedKey3, selectedKey3 },
                    { InjectionDataEasyTeach.Key3Collection, InjectedKey3Collection },
                    { InjectionDataEasyTeach.MovementType, actMovementType },
                    { InjectionDataEasyTeach.MovementTypeText, movementTypes[(int)actMovementType][actMovementIndex] },
                    { InjectionDataEasyTeach.UserKeyBarBase, this },
                    { InjectionDataEasyTeach.Owner, this }
                };

                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> keyValuePair in parameters)
                    {
                        if (injectionParams.ContainsKey(keyValuePair.Key))
                        {
                            injectionParams[keyValuePair.Key] = keyValuePair.Value;
                        }
                        else
                        {
                            injectionParams.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                }

                return injectionParams;
            }
            catch (Exception ex)
            {
                TraceException("GetInjectionParameters() method throws exception!", ex);
            }

            return new InjectionParameters();
        }

        /// <summary>
        /// Checks, through the touch-up helper, whether the current position can be used for the
        /// current motion type. A temporary provider of the family's movement inline form is
        /// created, its positions and structures are initialized, the check runs and the provider
        /// is cleaned up again; the result is false if the manager or provider is missing, no file
        /// is open in the editor, or the provider is not a MovementBase.
        /// </summary>
        private bool CheckActPosIsValid()
        {
            bool actPosIsValid = false;
            // Family 0 uses the old-motion provider and the spline family the spline provider;
            // DoQuickInsertOfStandardMovement makes the same choice.
            string inlineFormProviderName = actMovementType == 0 ? "belnevel.basistech.inlineforms.movement.old" : "belnevel.basistech.inlineforms.movement.spline";
            if ((inlineFormProvidersManager != null) && inlineFormProvidersManager.IsProviderExisting(inlineFormProviderName))
            {
                if (TechHandler2Component.Handler != null)
                {
                    if ((TechHandler2Component.Handler.Editor == null) || String.IsNullOrEmpty(TechHandler2Component.Handler.Editor.FileName))
                    {
                        return false;
                    }

                    MovementBase ilfProvider = TechHandler2Component.Handler.GetWantedProvider(inlineFormProviderName,
                        movementTypes[(int)actMovementType][actMovementIndex], String.Empty,
                        new InlineFormOpenReasons(OpenActions.QuickNew, false)) as MovementBase;

                    if (ilfProvider != null)
                    {
                        InlineFormParameters parameters = new InlineFormParameters();
                        ilfProvider.InitializePositions(parameters, null);
                        ilfProvider.InitializeStructures(parameters);
                        CheckTouchUpHelper helper = new CheckTouchUpHelper(ilfProvider);
                        actPosIsValid = helper.CheckAndSetJogData();
                        TechHandler2Component.Handler.CleanUpProviderAfterWork(ilfProvider);
                    }
                }
            }

            return actPosIsValid;
        }

        /// <summary>
        /// Replaces deadmanSwitchCond with a new condition on the drive state; the same object is
        /// returned and added to the calling key's conditions.
        /// </summary>
        private StateCondition GetDeadmanSwitchCondition()
        {
            lock (updateLock)
            {
                deadmanSwitchCond = new StateCondition();
            }

            deadmanSwitchCond.State = "KrcState.DriveState";
            deadmanSwitchCond.Result = ".*(DeadmanSwitch)+.*";
            return deadmanSwitchCond;
        }

        /// <summary>
        /// Operating mode must match T1 or T2.
        /// </summary>
        private StateCondition GetModeOpCondition()
        {
            lock (updateLock)
            {
                modeOpCond = new StateCondition();
            }

            modeOpCond.State = "KrcState.ModeOp";
            modeOpCond.Result = "T1|T2";
            return modeOpCond;
        }

        /// <summary>
        /// The program interpreter must be Free, Reset or Stop.
        /// </summary>
        private StateCondition GetProgramInterpreterState()
        {
            lock (updateLock)
            {
                progInterpreterStateCond = new StateCondition();
            }

            progInterpreterStateCond.State = "KrcState.ProgramInterpreterState";
            progInterpreterStateCond.Result = "Free|Reset|Stop";
            return progInterpreterStateCond;
        }

        /// <summary>
        /// Used by all four keys: a program must be opened or selected in the editor. It is not
        /// kept in a field, so GetIfKeyIsActive checks the editor separately.
        /// </summary>
        private static StateCondition GetEditorOpenCondition()
        {
            return new StateCondition
            {
                State = "KrcState.EditorStates",
                Result = "Opened|Selected",
            };
        }

        /// <summary>
        /// Builds Key1 with the current motion's icon and text below it, or the text centred when
        /// no icon is registered. It records the text in lastSelectedMovementTypeText, which
        /// CreateKey3 reads, so it must run before CreateKey3. Key1 needs the family's right plus
        /// the editor, deadman, mode and interpreter conditions.
        /// </summary>
        private void CreateKey1()
        {
            LayoutedArea area = new LayoutedArea();
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            if (imageDictionary.ContainsKey(actMovementText))
            {
                area.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                area.SetText(LayoutPosition.Below, actMovementText);
            }
            else
            {
                area.SetText(LayoutPosition.Center, actMovementText);
            }

            lastSelectedMovementTypeText = actMovementText;
            Key1 = UserkeybarManager.CreateKey("Key1", false, false, true, 0, area, this);
            Key1.ActivationConditions.RequiredRight = actMovementType == MovementTypes.SplineMovements ? RequiredRightNewMotion : RequiredRightOldMotion;
            Key1.ActivationConditions.StateConditions.Add(GetEditorOpenCondition());
            Key1.ActivationConditions.StateConditions.Add(GetDeadmanSwitchCondition());
            Key1.ActivationConditions.StateConditions.Add(GetModeOpCondition());
            Key1.ActivationConditions.StateConditions.Add(GetProgramInterpreterState());
        }

        /// <summary>
        /// Builds Key2, labelled only for CIRC or SCIRC and otherwise showing the empty image; its
        /// right and conditions match Key1's.
        /// </summary>
        private void CreateKey2()
        {
            string circHelpText = string.Empty;
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                circHelpText = Resource.GetString("EasyTeachKey2Label");
            }

            LayoutedArea area = new LayoutedArea();
            if (!string.IsNullOrEmpty(circHelpText))
            {
                area.SetImage(LayoutPosition.Icon, circHelpImageUri);
                area.SetText(LayoutPosition.Below, circHelpText);
            }
            else
            {
                area.SetImage(LayoutPosition.Icon, emptyImageUri);
                area.SetText(LayoutPosition.Below, circHelpText);
            }

            Key2 = UserkeybarManager.CreateKey("Key2", false, false, false, 1, area, this);
            Key2.ActivationConditions.RequiredRight = actMovementType == MovementTypes.SplineMovements ? RequiredRightNewMotion : RequiredRightOldMotion;
            Key2.ActivationConditions.StateConditions.Add(GetEditorOpenCondition());
            Key2.ActivationConditions.StateConditions.Add(GetDeadmanSwitchCondition());
            Key2.ActivationConditions.StateConditions.Add(GetModeOpCondition());
            Key2.ActivationConditions.StateConditions.Add(GetProgramInterpreterState());
        }

        /// <summary>
        /// Asks injection handlers for technology keys, builds the standard key and fills
        /// InjectedKey3Collection with the standard key first. Injected keys without any allowed
        /// type are traced and dropped. Key3 starts on the standard key and needs only an open or
        /// selected program.
        /// </summary>
        private void CreateKey3()
        {
            List<EasyTeachTechnologyUserKey> ilfTechnologyKeys = InjectionRaise<EasyTeachTechnologyUserKey>(EasyTeachInjectionMethods.CreateKey3).ToList();
            string standardTechnologyName = "Standard";
            string standardKeyId = "StandardMotion";
            string standardResourceName = "TechHandler";
            string standardTextKey = "Standard";
            string key3LastSelectedMovementTypeText = lastSelectedMovementTypeText; // to reset Key3 to the last selected movement
            EasyTeachTechnologyUserKey standardTechnologyKey = new EasyTeachTechnologyUserKey(standardTechnologyName, standardKeyId, standardResourceName, standardTextKey)
            {
                OwnerUserKeyBar = this,
                AreAnyTechnologieKeysPresent = ilfTechnologyKeys.Any()
            };
            standardTechnologyKey.ImageUri = standardMovementImageUri;

            // Seeds the standard key's remembered type for the current family from the text
            // CreateKey1 stored; First throws if no enum value has that text.
            switch (actMovementType)
            {
                case MovementTypes.BaseMovements:
                    standardTechnologyKey.LastSelectedMovementBaseType = (from baseType in Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>()
                                                                            where baseType.GetText() == key3LastSelectedMovementTypeText
                                                                            select baseType).First();
                    break;
                case MovementTypes.SplineMovements:
                    standardTechnologyKey.LastSelectedMovementSplineType = (from baseType in Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>()
                                                                              where baseType.GetText() == key3LastSelectedMovementTypeText
                                                                              select baseType).First();
                    break;
                default:
                    throw new NotSupportedException(string.Format("Movement Type not supported: {0}", actMovementType));
            }
            
            // Added before any injected key, so the standard key sits at index 0, where
            // SwitchTechnology wraps to.
            InjectedKey3Collection.Add(standardTechnologyKey);

            foreach (EasyTeachTechnologyUserKey ilfTechnologyKey in ilfTechnologyKeys)
            {
                if ((ilfTechnologyKey.AllowedMovementBaseTypes.Any()) || (ilfTechnologyKey.AllowedMovementSplineTypes.Any()))
                {
                    ilfTechnologyKey.OwnerUserKeyBar = this;
                    this.InjectedKey3Collection.Add(ilfTechnologyKey);
                    continue;
                }
                
                trace.WriteError("Key " + ilfTechnologyKey.Id + " does not contains any allowed movement types!");
            }

            // The key ID is the standard key's Id rather than a fixed name like the other keys.
            Key3 = UserkeybarManager.CreateKey(standardTechnologyKey.Id, false, false, false, 2, new LayoutedArea(), this);
            Key3.View.SetImage(LayoutPosition.Icon, standardTechnologyKey.ImageUri);
            Key3.View.SetText(LayoutPosition.Below, standardTechnologyKey.GetText());

            selectedKey3 = standardTechnologyKey;
            Key3.ActivationConditions.StateConditions.Add(GetEditorOpenCondition());
        }

        /// <summary>
        /// Builds Key4 with the MoveSwitch icon of the current motion, falling back to centred text
        /// when none is registered.
        /// </summary>
        private void CreateKey4()
        {
            LayoutedArea area = new LayoutedArea();
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex] + ImageMoveSwitchKey;
            if (imageDictionary.ContainsKey(actMovementText))
            {
                area.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                area.SetText(LayoutPosition.Below, SwitchMovementTypeText);
            }
            else
            {
                area.SetText(LayoutPosition.Center, SwitchMovementTypeText);
            }

            Key4 = UserkeybarManager.CreateKey("Key4", false, false, true, 3, area, this);
            Key4.ActivationConditions.StateConditions.Add(GetEditorOpenCondition());
        }

        /// <summary>
        /// Order matters: CreateKey3 reads lastSelectedMovementTypeText set by CreateKey1, and its
        /// injection call passes Key1 and Key2 as parameters.
        /// </summary>
        private void CreateKeys()
        {
            CreateKey1();
            CreateKey2();
            CreateKey3();
            CreateKey4();
        }

        /// <summary>
        /// Fixed message text followed by the ID of the pressed key.
        /// </summary>
        private string GetCriticalInfo(KeyEventArgs args)
        {
            return "You need to press the Key again in 4 seconds" + Environment.NewLine + ".Key = " + args.Key.ID;
        }

        /// <summary>
        /// Key2 action for CIRC and SCIRC. When the position check passes it stores $POS_ACT as the
        /// help point and enables Key1 if the state allows; otherwise nothing changes.
        /// </summary>
        private void GetPosActForCircHelpPoint()
        {
            if ((TechHandler2Component.Handler == null) || (inlineFormProvidersManager == null))
            {
                return;
            }

            if (!CheckActPosIsValid())
            {
                return;
            }

            actPosForHelpPoint = variableProvider.GetVariable<string>(null, "$POS_ACT");
            Key1.IsActive = GetIfKeyIsActive();
            Key1.ActivationConditions.ActivationForced = GetIfKeyIsActive();
        }

        /// <summary>
        /// Takes the handler's manager when a handler exists, otherwise builds a standalone one.
        /// </summary>
        private void InitIlfManager()
        {
            if (TechHandler2Component.Handler != null)
            {
                inlineFormProvidersManager = TechHandler2Component.Handler.InlineFormProvidersManager;
            }
            else
            {
                inlineFormProvidersManager = new InlineFormProvidersManager(OwnerRepository.Site, ConfigService, trace);
            }
        }

        private void InitVariableProvider()
        {
            variableProvider = OwnerRepository.Site.GetEssentialService<IVariableProvider>();
        }

        /// <summary>
        /// Key1 insert. CheckInsertPosition runs first: it may change the motion type to fit the
        /// spline context and it rebuilds foldModel, which CursorIsOnFirstLineOfOpenSplineBock then
        /// reuses. Injected provider entries decide what to insert: Standard, Standard_STOP and
        /// Standard_CONT each insert a standard motion with no blending value, False or True, and
        /// other entries lead to one technology insert.
        /// </summary>
        private void InsertInlineForms()
        {
            bool insertionIsInsideSpline = CheckInsertPosition();
            string movementText = movementTypes[(int)actMovementType][actMovementIndex];

            InjectionParameters preQuickInsertParameters = new InjectionParameters()
            {
                { InjectionDataEasyTeach.IsInsideSplineBlock, insertionIsInsideSpline}
            };

            this.InjectionRaise(EasyTeachInjectionMethods.BeforeOnInsertInlineForm, preQuickInsertParameters.ToArray());

            var injectionProvidersList = this.InjectionRaise<Contracts.Provider>(EasyTeachInjectionMethods.GetSelectedInlineFormProvider, 
                                                                        preQuickInsertParameters.ToArray()).ToList();
            // The list is used only when its first entry names a provider.
            if ((injectionProvidersList.Count > 0) && (injectionProvidersList[0].InlineFormProviderName != null))
            {
                // On the first line of an open spline block the providers are processed in reverse order.
                if (insertionIsInsideSpline && CursorIsOnFirstLineOfOpenSplineBock())
                {
                    injectionProvidersList.Reverse();
                }

                bool technologyInserted = false;
                foreach (var provider in injectionProvidersList)
                {
                    if (provider.TechnologyName == "Standard")
                    {
                        DoQuickInsertOfStandardMovement(string.Empty);
                    }
                    else if (provider.TechnologyName == "Standard_STOP")
                    {
                        DoQuickInsertOfStandardMovement(false.ToString());
                    }
                    else if (provider.TechnologyName == "Standard_CONT")
                    {
                        DoQuickInsertOfStandardMovement(true.ToString());
                    }
                    else if (!technologyInserted)
                    {
                        // Called once for the first non-standard entry. The call looks up the provider
                        // of the selected technology, not the provider of this entry.
                        technologyInserted = true;
                        DoQuickInsertOfTechnologyIlf(injectionProvidersList, movementText, preQuickInsertParameters);
                    }
                }
            }
            else if (selectedKey3.TechnologyName == "Standard")
            {
                DoQuickInsertOfStandardMovement(string.Empty);
            }
        }

        /// <summary>
        /// True when the cursor is on the start line of a spline or PTP spline fold that is not
        /// closed. Builds foldModel only if none exists yet.
        /// </summary>
        private static bool CursorIsOnFirstLineOfOpenSplineBock()
        {
            if (foldModel == null)
            {
                foldModel = FoldModel.Create(TechHandler2Component.Handler.Editor);
            }

            var cursorIsInFirstLineOfOpenSplineBlock = false;
            FoldModelFold fold = foldModel.GetFoldByLineNumber(TechHandler2Component.Handler.Editor.LineCursorIsOn);
            if (fold != null)
            {
                if ((fold.IsSplineFold()) || (fold.IsPtpSplineFold()))
                {
                    // the cursor should be in the first line of the spline fold
                    if ((TechHandler2Component.Handler.Editor.LineCursorIsOn == fold.StartLine.LineNumber) &&
                        (!TechHandler2Component.Handler.Editor.IsCursorOnClosedFold))
                    {
                        cursorIsInFirstLineOfOpenSplineBlock = true;
                    }
                }
            }

            return cursorIsInFirstLineOfOpenSplineBlock;
        }

        /// <summary>
        /// Finds whether the cursor is inside a spline or PTP spline block, adjusts the current
        /// motion type to that context, updates Key1's label, and returns true for either kind of
        /// block.
        /// </summary>
        private bool CheckInsertPosition()
        {
            bool isInSplineBlock;
            bool isInPtpSplineBlock;
            DetermineIfCursorIsInSplineBlock(out isInSplineBlock, out isInPtpSplineBlock);

            string movement = this.movementTypes[(int)this.actMovementType][this.actMovementIndex];
            if (isInSplineBlock)
            {
                this.SwitchMoveTypeIfNotAllowedInSpline(movement);
            }
            else if (isInPtpSplineBlock)
            {
                this.SwitchMoveTypeIfNotAllowedInPtpSpline(movement);
            }
            else
            {
                this.SwitchMoveTypeIfNotAllowedOutsideSpline(movement);
            }

            this.Key1.View.SetText(LayoutPosition.Below, Resource.GetString(movement));

            return isInPtpSplineBlock || isInSplineBlock;
        }

        /// <summary>
        /// Outside any spline block only SPL needs replacing.
        /// </summary>
        private void SwitchMoveTypeIfNotAllowedOutsideSpline(string movement)
        {
            if (movement == "SPL")
            {
                this.SwitchMoveTypeIfNotAllowedOutsideSplineIfMovementIsSpl();
            }
        }

        /// <summary>
        /// Replaces SPL by key 0 of the family found by GetPreviousMoveType, defaulting to spline
        /// when the new-motion right is held and to base when only the old-motion right is held;
        /// without either right nothing changes.
        /// </summary>
        private void SwitchMoveTypeIfNotAllowedOutsideSplineIfMovementIsSpl()
        {
            if (this.OwnerRepository.AuthorizationService.HasRight(RequiredRightNewMotion, this))
            {
                this.actMovementType = GetPreviousMoveType(MovementTypes.SplineMovements);
                this.actMovementIndex = 0;
            }
            else if (this.OwnerRepository.AuthorizationService.HasRight(RequiredRightOldMotion, this))
            {
                this.actMovementType = GetPreviousMoveType(MovementTypes.BaseMovements);
                this.actMovementIndex = 0;
            }
        }

        /// <summary>
        /// In a PTP spline block any type but SPTP is replaced by spline key 0 when the new-motion
        /// right is held, and Key2's help-point label is cleared.
        /// </summary>
        private void SwitchMoveTypeIfNotAllowedInPtpSpline(string movement)
        {
            if (movement != "SPTP" &&
                this.OwnerRepository.AuthorizationService.HasRight(RequiredRightNewMotion, this))
            {
                this.actMovementType = MovementTypes.SplineMovements;
                this.actMovementIndex = 0;
                
                this.Key2.View.SetImage(LayoutPosition.Icon, emptyImageUri);
                this.Key2.View.SetText(LayoutPosition.Below, "");
            }
        }

        /// <summary>
        /// Inside a spline block, with the new-motion right, base types and SPTP are mapped to
        /// fixed spline keys: PTP and SPTP to 3, LIN to 1, CIRC to 2. Other types, and users
        /// without that right, keep the current choice.
        /// </summary>
        private void SwitchMoveTypeIfNotAllowedInSpline(string movement)
        {
            if (this.OwnerRepository.AuthorizationService.HasRight(RequiredRightNewMotion, this))
            {
                // special mode: select the first allowed movement as default
                if (movement == "PTP" || movement == "SPTP")
                {
                    // is Ptp or Sptp 
                    this.actMovementType = MovementTypes.SplineMovements;
                    this.actMovementIndex = 3;
                }
                else if (movement == "LIN" || movement == "CIRC")
                {
                    // is Lin and no Slin or Circ no Scirc
                    this.actMovementType = MovementTypes.SplineMovements;
                    this.actMovementIndex = (movement == "LIN") ? 1 : 2;
                }
            }
        }

        private static void DetermineIfCursorIsInSplineBlock(out bool isInSplineBlock, out bool isInPtpSplineBlock)
        {
            foldModel = FoldModel.Create(TechHandler2Component.Handler.Editor);
            var fold = foldModel.GetFoldByLineNumber(TechHandler2Component.Handler.Editor.LineCursorIsOn);
            FoldModelFold parentFold = null;
            
            parentFold = ((fold != null) && (fold.IsSplineFold() || fold.IsPtpSplineFold()))
                ? fold
                : GetParentWhichIsDirectChildOfSplineBlock(fold)?.Parent;

            var cursorIsOnClosedFold = (TechHandler2Component.Handler.Editor.LineCursorIsOn == parentFold?.StartLine.LineNumber) &&
                                       TechHandler2Component.Handler.Editor.IsCursorOnClosedFold;

            isInSplineBlock = (parentFold != null) && parentFold.IsSplineFold() && !cursorIsOnClosedFold;
            isInPtpSplineBlock = (parentFold != null) && parentFold.IsPtpSplineFold() && !cursorIsOnClosedFold;
        }

        /// <summary>
        /// Walks up from the given fold and returns the first fold whose parent is a spline or PTP
        /// spline fold whose trimmed text starts with ;FOLD, ignoring case. Returns null when the
        /// top is passed, and for a null input.
        /// </summary>
        private static FoldModelFold GetParentWhichIsDirectChildOfSplineBlock(FoldModelFold childFoldModelFold)
        {
            while (childFoldModelFold != null)
            {
                if ((childFoldModelFold.Parent != null) && 
                    (childFoldModelFold.Parent.Text.Trim().StartsWith(";FOLD", true, CultureInfo.InvariantCulture) && 
                     childFoldModelFold.Parent.IsSplineFold()) ||
                    (childFoldModelFold.Parent != null) && 
                    (childFoldModelFold.Parent.Text.Trim().StartsWith(";FOLD", true, CultureInfo.InvariantCulture) && 
                      childFoldModelFold.Parent.IsPtpSplineFold()))
                {
                    break;
                }

                childFoldModelFold = childFoldModelFold.Parent;
            }

            return childFoldModelFold;
        }

        private static MovementTypes GetPreviousMoveType(MovementTypes MovementType)
        {
            var type = MovementType; 
            List<string> csMode = TechHandler2Component.Handler.Editor.GetLines(1, TechHandler2Component.Handler.Editor.LineCursorIsOn).SplitLines().ToList();
            for (int index = csMode.Count - 1; index >= 0; index--)
            {
                // The spline pattern is tested first because SPTP, SLIN and SCIRC also contain
                // PTP, LIN and CIRC, which the base pattern would match as well.
                if (Regex.IsMatch(csMode[index], @"\s*(SPTP|SLIN|SCIRC|SPL)", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                {
                    return MovementTypes.SplineMovements;
                }
                
                if (Regex.IsMatch(csMode[index], @"\s*(PTP|LIN|CIRC)", RegexOptions.IgnoreCase | RegexOptions.Compiled))
                {
                    return MovementTypes.BaseMovements;
                }
            }
            
            return type;
        }

        /// <summary>
        /// Finds the nearest point above the cursor, or above the end of a closed fold, whose
        /// ";Params" line names Landalia.PointName. Returns its E6POS data variable "X" + name, or
        /// null. A named point whose variable is not an initialised E6POS is skipped, and the scan
        /// continues upward.
        /// </summary>
        private static PositionCartesianStructure GetPreviousPosition(InlineFormProviderBase inlineFormProvider)
        {
            MovementBase movementBase = inlineFormProvider as MovementBase;
            if (movementBase == null)
            {
                return null;
            }
            
            int startLine = TechHandler2Component.Handler.Editor.LineCursorIsOn;
            if (TechHandler2Component.Handler.Editor.IsCursorOnClosedFold)
            {
                // On a closed fold the scan starts at the fold's end line, so points inside the
                // fold are included.
                startLine = movementBase.Module.FoldModel.GetFoldByLineNumber(TechHandler2Component.Handler.Editor.LineCursorIsOn).EndLine.LineNumber;
            }

            var structure = new PositionCartesianStructure(movementBase, false);
            List<string> csMode = TechHandler2Component.Handler.Editor.GetLines(1, startLine).SplitLines().ToList();
            for (int index = csMode.Count - 1; index >= 0; index--)
            {
                Match match = Regex.Match(csMode[index], @"^\s*;Params.*?Landalia.PointName\s*=\s*(?<pointName>[\w\d]+)\s*;", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
                if (match.Success)
                {
                    // we have a name of a position
                    string dataX = "X" + match.Groups["pointName"].Value;
                    // The data variable is X plus the point name, e.g. a point P4 gives XP4; it
                    // must be initialized and of E6POS type or the scan moves on.
                    if (inlineFormProvider.Variables.IsVariableInitialized(dataX) && inlineFormProvider.Variables.GetTypeOfVariable(dataX) == Krl.KrlVariableTypes.E6pos)
                    {
                        Dictionary<string, string> e6posValues = CheckTouchUpHelper.GetE6POSvalues(inlineFormProvider.Variables.GetVariable<string>(dataX));
                        // Every component is parsed with the invariant culture; a missing
                        // component key makes the dictionary indexer throw.
                        structure.X = Double.Parse(e6posValues["X"], CultureInfo.InvariantCulture);
                        structure.Y = Double.Parse(e6posValues["Y"], CultureInfo.InvariantCulture);
                        structure.Z = Double.Parse(e6posValues["Z"], CultureInfo.InvariantCulture);
                        structure.A = Double.Parse(e6posValues["A"], CultureInfo.InvariantCulture);
                        structure.B = Double.Parse(e6posValues["B"], CultureInfo.InvariantCulture);
                        structure.C = Double.Parse(e6posValues["C"], CultureInfo.InvariantCulture);
                        structure.Status = Int32.Parse(e6posValues["S"], CultureInfo.InvariantCulture);
                        structure.Turn = Int32.Parse(e6posValues["T"], CultureInfo.InvariantCulture);
                        structure.E1 = Double.Parse(e6posValues["E1"], CultureInfo.InvariantCulture);
                        structure.E2 = Double.Parse(e6posValues["E2"], CultureInfo.InvariantCulture);
                        structure.E3 = Double.Parse(e6posValues["E3"], CultureInfo.InvariantCulture);
                        structure.E4 = Double.Parse(e6posValues["E4"], CultureInfo.InvariantCulture);
                        structure.E5 = Double.Parse(e6posValues["E5"], CultureInfo.InvariantCulture);
                        structure.E6 = Double.Parse(e6posValues["E6"], CultureInfo.InvariantCulture);
                        return structure;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Technology insert for Key1. It expects an entry whose TechnologyName equals the selected
        /// Key3's (First throws otherwise) and returns early if that entry has no provider name or
        /// no provider is found. After the insert Key1 is switched off for CIRC and SCIRC, the
        /// after-insert hook runs, and if a handler asks to change the key for the current
        /// technology, SwitchTechnology moves to the key handlers supply for it.
        /// </summary>
        private void DoQuickInsertOfTechnologyIlf(IList<Contracts.Provider> injectionProvidersList, string movementTypeText, InjectionParameters injectionParams)
        {
            var currentTechInjectionProvider = injectionProvidersList.First(provider => provider.TechnologyName == this.selectedKey3.TechnologyName);

            if (currentTechInjectionProvider.InlineFormProviderName == null)
            {
                return;
            }
            
            var provider = TechHandler2Component.Handler.GetWantedProvider(
                currentTechInjectionProvider.InlineFormProviderName,
                movementTypeText,
                String.Empty,
                new InlineFormOpenReasons(OpenActions.QuickNew, false));

            if (provider == null)
            {
                return;
            }

            // A throwing CanQuickInsert is traced and treated as false; the provider is still
            // cleaned up below.
            var canQuickInsert = false;
            try
            {
                canQuickInsert = provider.CanQuickInsert();
            }
            catch (Exception ex)
            {
                TraceException("Couldn't insert inline form from provider: " + provider.ProviderName, ex);
            }
            
            if (canQuickInsert)
            {
                int lineCursorIsOn = provider.Editor.LineCursorIsOn;
                
                if (provider.Editor.IsCursorOnClosedFold)
                {
                    int lineNrOfFold = TechHandler2Component.Handler.GetLastLineOfFoldOnLineNr(lineCursorIsOn);
                    lineCursorIsOn += lineNrOfFold;
                }
                
                // Carries the Key2 help point, which is null until Key2 has captured one.
                var inlineformParams = new InlineFormParameters()
                {
                    { "TransferHelpPointPosition", this.actPosForHelpPoint }
                };

                try
                {
                    // With keepOrientation on, the nearest named point above is handed over as
                    // previousE6POS; otherwise, or when no such point is found, the transfer data
                    // is empty.
                    if (keepOrientation)
                    {
                        PositionCartesianStructure structure = GetPreviousPosition(provider);
                        if (structure != null)
                        {
                            provider.QuickInsertTransferData = new Dictionary<string, object>()
                            {
                                {"previousE6POS", structure}
                            };
                            provider.OnQuickInsert(inlineformParams, lineCursorIsOn);
                        }
                        else
                        {
                            provider.QuickInsertTransferData = new Dictionary<string, object>();
                            provider.OnQuickInsert(inlineformParams, lineCursorIsOn);
                        }
                    }
                    else
                    {
                        provider.QuickInsertTransferData = new Dictionary<string, object>();
                        provider.OnQuickInsert(inlineformParams, lineCursorIsOn);
                    }

                    // Leaves the cursor on the line after the insertion line.
                    provider.Editor.LineCursorIsOn = lineCursorIsOn + 1;
                }
                catch (Exception ex)
                {
                    TraceException("Couldn't insert inline form from provider: " + provider.ProviderName, ex);
                }
            }
            
            // Runs whether or not the insert happened.
            TechHandler2Component.Handler.CleanUpProviderAfterWork(provider);

            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            // A CIRC or SCIRC needs a new help point, so Key1 stays off until Key2 captures one.
            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                Key1.IsActive = false;
                Key1.ActivationConditions.ActivationForced = false;
            }

            this.InjectionRaise(EasyTeachInjectionMethods.AfterOnInsertInlineForm, injectionParams.ToArray());

            // Only answers keyed with the current technology name and carrying true count.
            var doChangeKey =
                this.InjectionRaise<KeyValuePair<string, bool>>(EasyTeachInjectionMethods.ShouldChangeSelectedKeys, injectionParams.ToArray())
                .Any(answerPair => answerPair.Value && (answerPair.Key == this.selectedKey3.TechnologyName));

            if (doChangeKey)
            {
                var changeKey3For =
                    this.InjectionRaise<KeyValuePair<string, EasyTeachTechnologyUserKey>>(EasyTeachInjectionMethods.ChangeSelectedKeys, injectionParams.ToArray()).ToList();

                // The first answer for the current technology is the one used.
                if (changeKey3For.Any(answerPair => answerPair.Key == this.selectedKey3.TechnologyName))
                {
                    var keyValuePair = changeKey3For.First(answerPair => answerPair.Key == this.selectedKey3.TechnologyName);
                    SwitchTechnology(keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// blending is empty, "True" or "False". When it is not empty, it is passed as
        /// "Landalia.BlendingEnabled".
        /// </summary>
        private void DoQuickInsertOfStandardMovement(string blending)
        {
            // Same flow as the technology insert, using the family's own movement provider; the
            // handler is also asked whether external code may be inserted for the provider name
            // joined to the motion text by a semicolon.
            if ((TechHandler2Component.Handler == null) || (inlineFormProvidersManager == null))
            {
                return;
            }

            string inlineFormProviderName = actMovementType == 0 ? "belnevel.basistech.inlineforms.movement.old" : "belnevel.basistech.inlineforms.movement.spline";

            if (!inlineFormProvidersManager.IsProviderExisting(inlineFormProviderName))
            {
                return;
            }
            
            if ((TechHandler2Component.Handler.Editor == null) || String.IsNullOrEmpty(TechHandler2Component.Handler.Editor.FileName))
            {
                return;
            }

            var provider = TechHandler2Component.Handler.GetWantedProvider(inlineFormProviderName,
                movementTypes[(int)actMovementType][actMovementIndex], String.Empty,
                new InlineFormOpenReasons(OpenActions.QuickNew, false));

            if (provider.CanQuickInsert() && TechHandler2Component.Handler.CanExternalInlineFormInsertCode(inlineFormProviderName + ";" + movementTypes[(int)actMovementType][actMovementIndex], provider))
            {
                // check if we have a closed fold
                int startLine = provider.Editor.LineCursorIsOn;
                // Closed fold: the insert goes after the fold, computed as in
                // DoQuickInsertOfTechnologyIlf.
                if (provider.Editor.IsCursorOnClosedFold)
                {
                    int lines = TechHandler2Component.Handler.GetLastLineOfFoldOnLineNr(startLine);
                    startLine += lines;
                }

                InlineFormParameters formParameters;
                // The blending value is added only when one is given.
                if (!String.IsNullOrEmpty(blending))
                {
                    formParameters = new InlineFormParameters();
                    formParameters.Add("TransferHelpPointPosition", actPosForHelpPoint);
                    formParameters.Add("Landalia.BlendingEnabled", blending);
                }
                else
                {
                    formParameters = new InlineFormParameters();
                    formParameters.Add("TransferHelpPointPosition", actPosForHelpPoint);
                }

                // Same keepOrientation handling as the technology insert.
                if (keepOrientation)
                {
                    PositionCartesianStructure structure = GetPreviousPosition(provider);
                    if (structure != null)
                    {
                        provider.QuickInsertTransferData = new Dictionary<string, object>()
                        {
                            {"previousE6POS", structure}
                        };
                        provider.OnQuickInsert(formParameters, startLine);
                    }
                    else
                    {
                        provider.QuickInsertTransferData = new Dictionary<string, object>();
                        provider.OnQuickInsert(formParameters, startLine);
                    }
                }
                else
                {
                    provider.QuickInsertTransferData = new Dictionary<string, object>();
                    provider.OnQuickInsert(formParameters, startLine);
                }

                provider.Editor.LineCursorIsOn = startLine + 1;
            }

            // Cleanup runs even when the insert was refused.
            TechHandler2Component.Handler.CleanUpProviderAfterWork(provider);

            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            // CIRC or SCIRC: Key1 stays off until a new help point is taken.
            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                Key1.IsActive = false;
                Key1.ActivationConditions.ActivationForced = false;
            }
        }

        /// <summary>
        /// Key4 release action. With a hold of at least 2 s it moves to the next family, updates
        /// Key1's required right and repairs the index; otherwise it steps to the next allowed type
        /// within the family. The timestamp is still the press's down time here because
        /// HandleKeyUpForKey4 resets it only after this call.
        /// </summary>
        private void SwitchMovementType()
        {
            TimeSpan diffKey4DowntimeStampToUpNow = DateTime.Now - key4DownTimeStamp;
            if (diffKey4DowntimeStampToUpNow >= new TimeSpan(0, 0, 2))
            {
                // May step past the last family; CheckMovementIndexIsValid wraps any value above 1
                // back to the base family.
                actMovementType = (MovementTypes)(int)(actMovementType + 1);
                Key1.ActivationConditions.RequiredRight = actMovementType == MovementTypes.SplineMovements ? RequiredRightNewMotion : RequiredRightOldMotion;
                UpdateKeyState();
                CheckMovementIndexIsValid();
            }
            else
            {
                SwitchMovementIndex();
            }

            SetImagesOnMovementSwitch();
        }

        /// <summary>
        /// Advances at least once, wrapping at Count - 1, until an allowed type is reached or Count
        /// + 1 steps have been made. E.g. with Count 3, key 0 and nothing allowed, keys 1, 2, 0, 1
        /// are tried and the index ends at 1.
        /// </summary>
        private void SwitchMovementIndex()
        {
            // check if none is allowed
            int loopCount = 0;
            do
            {
                actMovementIndex++;
                loopCount++;
                if (actMovementIndex > movementTypes[(int)actMovementType].Count - 1)
                {
                    actMovementIndex = 0;
                }
            } while (!IsMovementTypeAllowed(movementTypes[(int)actMovementType][actMovementIndex],
                GetAllowedMovementTypes()) && loopCount <= movementTypes[(int)actMovementType].Count);

        }

        /// <summary>
        /// Normalizes after a family change: wraps the family back to base above 1, resets base
        /// keys above 2 to 0, then advances like SwitchMovementIndex but without a forced first
        /// step, stopping at an allowed type or after Count + 1 steps.
        /// </summary>
        private void CheckMovementIndexIsValid()
        {
            if ((int)actMovementType > 1)
            {
                actMovementType = MovementTypes.BaseMovements;
            }

            if (actMovementType == 0 && actMovementIndex > 2)
            {
                actMovementIndex = 0;
            }

            int loopCount = 0;
            while (!IsMovementTypeAllowed(movementTypes[(int)actMovementType][actMovementIndex],
                GetAllowedMovementTypes()) && loopCount <= movementTypes[(int)actMovementType].Count)
            {
                actMovementIndex++;
                loopCount++;
                if (actMovementIndex > movementTypes[(int)actMovementType].Count - 1)
                {
                    actMovementIndex = 0;
                }
            }
        }

        /// <summary>
        /// Refreshes all key visuals for the current motion and records it as the last selected
        /// type of every technology key. For CIRC and SCIRC Key2 gets the help-point image and Key1
        /// is switched off; otherwise Key2 is blanked and Key1 follows GetIfKeyIsActive.
        /// </summary>
        private void SetImagesOnMovementSwitch()
        {
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            // Can throw NotSupportedException through GetNextSelectedMovementType when a
            // technology key allows no type of a family.
            this.SetLastSelectedMovementTypeText(actMovementText);
            if (imageDictionary.ContainsKey(actMovementText))
            {
                Key1.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                Key1.View.SetText(LayoutPosition.Below, Resource.GetString(actMovementText));
            }
            else
            {
                Key1.View.SetImage(LayoutPosition.Icon, emptyImageUri);
                Key1.View.SetText(LayoutPosition.Below, Resource.GetString(actMovementText));
            }

            this.lastSelectedMovementTypeText = actMovementText;

            if ((actMovementText == MovementBaseTypes.Circ.GetText()) || (actMovementText == MovementSplineTypes.Scirc.GetText()))
            {
                Key2.View.SetImage(LayoutPosition.Icon, circHelpImageUri);
                Key2.View.SetText(LayoutPosition.Below, Resource.GetString("EasyTeachKey2Label"));
                Key1.IsActive = false;
                Key1.ActivationConditions.ActivationForced = false;
            }
            else
            {
                Key2.View.SetImage(LayoutPosition.Icon, emptyImageUri);
                Key2.View.SetText(LayoutPosition.Below, string.Empty);
                Key1.IsActive = GetIfKeyIsActive();
                Key1.ActivationConditions.ActivationForced = GetIfKeyIsActive();
            }

            string switchMovementImageKey = actMovementText + ImageMoveSwitchKey;
            if (imageDictionary.ContainsKey(switchMovementImageKey))
            {
                Key4.View.SetImage(LayoutPosition.Icon, imageDictionary[switchMovementImageKey]);
                Key4.View.SetText(LayoutPosition.Below, SwitchMovementTypeText);
            }
            else
            {
                Key4.View.SetText(LayoutPosition.Center, SwitchMovementTypeText);
            }
        }

        /// <summary>
        /// Texts allowed by the selected Key3 for the current family; an unknown family throws.
        /// </summary>
        private List<string> GetAllowedMovementTypes()
        {
            switch (this.actMovementType)
            {
                case MovementTypes.BaseMovements:
                    return
                        this.selectedKey3.AllowedMovementBaseTypes.Select(
                            moveBaseType => moveBaseType.GetText()).ToList();
                case MovementTypes.SplineMovements:
                    return
                        this.selectedKey3.AllowedMovementSplineTypes.Select(
                            moveSplineType => moveSplineType.GetText()).ToList();
                default:
                    throw new ArgumentOutOfRangeException(this.actMovementType + " is not recognized as valid MovementTypes");
            }
        }

        /// <summary>
        /// Key3 action. Without an argument it moves to the next key in InjectedKey3Collection,
        /// wrapping to the standard key after the last, e.g. with [Standard, A, B] and B selected
        /// it goes to Standard. If the new key allows no type of the current family it calls itself
        /// to move on again; otherwise the key's remembered type becomes the current motion and
        /// every key's visuals are refreshed.
        /// </summary>
        private void SwitchTechnology(EasyTeachTechnologyUserKey toSelectEasyKey = null)
        {
            string lastMoveText = lastSelectedMovementTypeText;
            if (string.IsNullOrEmpty(lastMoveText))
            {
                return;
            }

            if (toSelectEasyKey == null)
            {
                // IndexOf gives -1 for a key not in the collection, which then selects index 0.
                var currentKey3Index = InjectedKey3Collection.IndexOf(selectedKey3);
                selectedKey3 = currentKey3Index >= (InjectedKey3Collection.Count - 1) ? InjectedKey3Collection[0] : InjectedKey3Collection[currentKey3Index + 1];
            }
            else
            {
                selectedKey3 = toSelectEasyKey;
            }
            
            bool selectedKey3TypesContainCurrentMoveType = false;
            switch (this.actMovementType)
            {
                case MovementTypes.BaseMovements:
                    selectedKey3TypesContainCurrentMoveType = IsCurrentBaseMovementTypeAllowed(lastMoveText);
                    break;
                case MovementTypes.SplineMovements:
                    selectedKey3TypesContainCurrentMoveType = this.IsCurrentSplineMovementTypeAllowed(lastMoveText);
                    break;
                default:
                    throw new NotSupportedException(string.Format("MovementType {0} is not supported!", this.actMovementType));
            }

            // The recursive call moves on without an argument, even when a key was passed in.
            if (!selectedKey3TypesContainCurrentMoveType)
            {
                this.SwitchTechnology();
                return;
            }
            else
            {
                lastMoveText = this.SetKeyLabelsAndImagesForTechologySwitch();
            }

            // The index is the position of the text among the family's values, compared
            // case-insensitively, and is then used as the dictionary key.
            actMovementIndex = movementTypes[(int)actMovementType].Select(keyValuePair => keyValuePair.Value.ToUpperInvariant()).ToList().IndexOf(lastMoveText.ToUpperInvariant());
            SetImagesOnMovementSwitch();
        }

        /// <summary>
        /// Puts the selected key's remembered type on Key1's label and the key's text, and its
        /// image if it has one, on Key3, then returns that type's text.
        /// </summary>
        private string SetKeyLabelsAndImagesForTechologySwitch()
        {
            string lastMoveText = string.Empty;
            switch (this.actMovementType)
            {
                case MovementTypes.BaseMovements:
                    lastMoveText = selectedKey3.LastSelectedMovementBaseType.GetText();
                    Key1.View.SetText(LayoutPosition.Below, Resource.GetString(lastMoveText));
                    break;
                case MovementTypes.SplineMovements:
                    lastMoveText = selectedKey3.LastSelectedMovementSplineType.GetText();
                    Key1.View.SetText(LayoutPosition.Below, Resource.GetString(lastMoveText));
                    break;
                default:
                    throw new NotSupportedException(string.Format("MovementType {0} is not supported!", this.actMovementType));
            }

            string techName = selectedKey3.GetText();
            // Key3's label is looked up through the repository's resources, while Key1 and Key2
            // use Resource.
            string key3Text = OwnerRepository.Resources.GetString(this, techName);
            
            if (selectedKey3.ImageUri != null)
            {
                Key3.View.ClearAll();
                Key3.View.SetImage(LayoutPosition.Icon, selectedKey3.ImageUri);
                Key3.View.SetText(LayoutPosition.Below, key3Text);
            }
            else
            {
                Key3.View.ClearAll();
                Key3.View.SetText(LayoutPosition.Center, key3Text);
            }

            return lastMoveText;
        }

        /// <summary>
        /// Returns false only when the selected key allows no spline type. Otherwise it returns
        /// true, first replacing a remembered spline type the key does not allow by GetKey1Text's
        /// choice.
        /// </summary>
        private bool IsCurrentSplineMovementTypeAllowed(string key1Text)
        {
            if (!this.selectedKey3.AllowedMovementSplineTypes.Any())
            {
                return false;
            }

            var allowedMovementTypesList = this.selectedKey3.AllowedMovementSplineTypes.Select(
                splineMove => splineMove.GetText()).ToList();
            var allMovementTypesList = Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().Select(
                splineMovement => splineMovement.GetText()).ToList();

            if (!this.IsMovementTypeAllowed(
                this.selectedKey3.LastSelectedMovementSplineType.GetText(),
                allowedMovementTypesList))
            {
                var newKey1Text = this.GetKey1Text(key1Text, allowedMovementTypesList, allMovementTypesList);

                this.selectedKey3.LastSelectedMovementSplineType =
                    Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().First(
                        splineType => splineType.GetText() == newKey1Text);
            }

            return true;
        }
        
        /// <summary>
        /// Base-family counterpart of IsCurrentSplineMovementTypeAllowed with the same rules.
        /// </summary>
        private bool IsCurrentBaseMovementTypeAllowed(string key1Text)
        {
            if (!this.selectedKey3.AllowedMovementBaseTypes.Any())
            {
                return false;
            }

            var allowedMovementTypesList = this.selectedKey3.AllowedMovementBaseTypes.Select(
                baseMove => baseMove.GetText()).ToList();
            var allMovementTypesList = Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().Select(
                baseMovement => baseMovement.GetText()).ToList();

            if (!this.IsMovementTypeAllowed(
                this.selectedKey3.LastSelectedMovementBaseType.GetText(),
                allowedMovementTypesList))
            {
                var newKey1Text = this.GetKey1Text(key1Text, allowedMovementTypesList, allMovementTypesList);

                this.selectedKey3.LastSelectedMovementBaseType =
                    Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().First(
                        baseType => baseType.GetText() == newKey1Text);
            }

            return true;
        }

        /// <summary>
        /// Keeps the given text if it is allowed, otherwise returns the first allowed text in enum
        /// order; when none is allowed it returns the given text unchanged.
        /// </summary>
        private string GetKey1Text(string key1Text, List<string> allowedMovementTypesList, List<string> allMovementTypesList)
        {
            if (this.IsMovementTypeAllowed(key1Text, allowedMovementTypesList))
            {
                return key1Text;
            }
            
            foreach (var moveText in allMovementTypesList)
            {
                if (this.IsMovementTypeAllowed(moveText, allowedMovementTypesList))
                {
                    return moveText;
                }
            }
            
            return key1Text;
        }

        /// <summary>
        /// Case-insensitive membership test first; a text outside the list is rejected without
        /// asking handlers. Otherwise handlers receive the text and whether the cursor is in a
        /// spline block, and if any answer, all answers must be true; with no answers the
        /// membership result stands.
        /// </summary>
        private bool IsMovementTypeAllowed(string movementTypeText, List<string> allowedMovementTypesList)
        {
            bool isAllowed = allowedMovementTypesList.Any(moveTypeText => moveTypeText.Equals(movementTypeText, StringComparison.InvariantCultureIgnoreCase));

            if (isAllowed == false)
            {
                return false;
            }

            bool isInSplineBlock;
            bool isInPtpSplineBlock;
            // Rebuilds the fold model on each call, so loops that call this method reparse the
            // editor on every step.
            DetermineIfCursorIsInSplineBlock(out isInSplineBlock, out isInPtpSplineBlock);

            InjectionParameters additionalParams = new InjectionParameters();
            additionalParams.Add(InjectionDataEasyTeach.MovementTypeText, movementTypeText);
            additionalParams.Add(InjectionDataEasyTeach.IsInsideSplineBlock, isInSplineBlock);
            
            var result = this.InjectionRaise<bool>(EasyTeachInjectionMethods.IsCurrentMovementTypeAllowed, additionalParams.ToArray());
            if ((result != null) && (result.Any()))
            {
                return result.All(answer => answer);
            }

            return isAllowed;
        }

        /// <summary>
        /// For each technology key, stores the motion in the current family and its counterpart
        /// (see GetCorrespondingMoveText) in the other family, so a later family or technology
        /// switch restores a matching type. A type the key does not allow is replaced by the next
        /// allowed one after it.
        /// </summary>
        private void SetLastSelectedMovementTypeText(string movementText)
        {
            var correspondingText = GetCorrespondingMoveText(movementText);

            foreach (var injectedKey3 in InjectedKey3Collection)
            {
                var injectedAllowedMovementBaseTypeList = injectedKey3.AllowedMovementBaseTypes.Select(baseMove => baseMove.GetText()).ToList();
                var injectedAllowedMovementSplineTypeList = injectedKey3.AllowedMovementSplineTypes.Select(splineMove => splineMove.GetText()).ToList();

                switch (this.actMovementType)
                {
                    case MovementTypes.BaseMovements:
                        this.SetLastSelectedMovementBaseType(movementText, injectedAllowedMovementBaseTypeList, injectedKey3);
                        this.SetLastSelectedMovementSplineType(correspondingText, injectedAllowedMovementSplineTypeList, injectedKey3);
                        break;
                    case MovementTypes.SplineMovements:
                        this.SetLastSelectedMovementSplineType(movementText, injectedAllowedMovementSplineTypeList, injectedKey3);
                        this.SetLastSelectedMovementBaseType(correspondingText, injectedAllowedMovementBaseTypeList, injectedKey3);
                        break;
                    default:
                        throw new NotSupportedException(string.Format("MovementType {0} is not supported.", this.actMovementType));
                }
            }
        }

        /// <summary>
        /// Stores the text if allowed, otherwise the next allowed base type in cyclic enum order.
        /// </summary>
        private void SetLastSelectedMovementBaseType(string movementText, List<string> allowedMovementBaseTypes, EasyTeachTechnologyUserKey injectedKey3)
        {
            if (this.IsMovementTypeAllowed(movementText, allowedMovementBaseTypes))
            {
                injectedKey3.LastSelectedMovementBaseType =
                    Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().First(
                        baseType => baseType.GetText() == movementText);
            }
            else
            {
                var nextMovementType =
                    this.GetNextSelectedMovementType<MovementBaseTypes>(movementText, allowedMovementBaseTypes);

                injectedKey3.LastSelectedMovementBaseType = nextMovementType;
            }
        }

        /// <summary>
        /// Spline-family counterpart of SetLastSelectedMovementBaseType.
        /// </summary>
        private void SetLastSelectedMovementSplineType(string movementText, List<string> allowedMovementSplineTypes, EasyTeachTechnologyUserKey injectedKey3)
        {
            if (this.IsMovementTypeAllowed(movementText, allowedMovementSplineTypes))
            {
                injectedKey3.LastSelectedMovementSplineType =
                    Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().First(
                        splineType => splineType.GetText() == movementText);
            }
            else
            {
                var nextMovementType =
                    this.GetNextSelectedMovementType<MovementSplineTypes>(movementText, allowedMovementSplineTypes);

                injectedKey3.LastSelectedMovementSplineType = nextMovementType;
            }
        }

        /// <summary>
        /// Maps a motion text to its counterpart in the other family; SPL and SPTP both map to PTP,
        /// and unknown texts are returned unchanged.
        /// </summary>
        private static string GetCorrespondingMoveText(string movementText)
        {
            switch (movementText)
            {
                case "PTP":
                    return "SPTP";
                case "LIN":
                    return "SLIN";
                case "CIRC":
                    return "SCIRC";
                case "SPL":
                    return "PTP";
                case "SPTP":
                    return "PTP";
                case "SLIN":
                    return "LIN";
                case "SCIRC":
                    return "CIRC";
                default:
                    return movementText;
            }
        }

        /// <summary>
        /// Returns the first allowed type of T in cyclic enum order starting just after
        /// movementText. E.g. with types [A, B, C, D] and B current, C, D, A, B are tried; with D
        /// current, A, B, C, D. Throws if movementText is not a type of T or if nothing is allowed.
        /// </summary>
        private T GetNextSelectedMovementType<T>(string movementText, List<string> allowedMovementBaseTypes)
        {
            var allTypes = Enum.GetValues(typeof(T)).Cast<T>().ToList();
            // The uppercased text must equal the text of some type of T.
            var tmp = allTypes.All(
                elem => elem.GetText() != movementText.ToUpperInvariant());
            if (tmp)
            {
                throw new NotSupportedException("Current selected movement " + movementText + " is not recognized as valid " + typeof(T));
            }

            var indexOfCurrentMovement = allTypes.IndexOf((T)Convert.ChangeType(movementText.GetMovementType<T>(), typeof(T)));
            
            var rollMovementOrder = new List<T>();
            if (indexOfCurrentMovement == allTypes.Count - 1)
            {
                rollMovementOrder = allTypes;
            }
            else
            {
                for (int i = indexOfCurrentMovement + 1; i < allTypes.Count; i++)
                {
                    rollMovementOrder.Add(allTypes[i]);
                }

                for (int i = 0; i <= indexOfCurrentMovement; i++)
                {
                    rollMovementOrder.Add(allTypes[i]);
                }
            }

            foreach (var movement in rollMovementOrder)
            {
                if (this.IsMovementTypeAllowed(movement.GetText(), allowedMovementBaseTypes))
                {
                    return movement;
                }
            }

            throw new NotSupportedException("For current selected movement " + movementText + " could not be found next valid MovementBaseType.");
        }

        /// <summary>
        /// True only when the drive, mode and interpreter states all exist, the user holds
        /// ModifyKRL and the current family's right, the stored conditions match the live values,
        /// and the editor has a program open or selected.
        /// </summary>
        private bool GetIfKeyIsActive()
        {
            IGlobalState driveState = OwnerRepository.GlobalStateProvider.GetState("KrcState.DriveState");
            IGlobalState modeOpState = OwnerRepository.GlobalStateProvider.GetState("KrcState.ModeOp");
            IGlobalState progInterState = OwnerRepository.GlobalStateProvider.GetState("KrcState.ProgramInterpreterState");

            string requiredRight = actMovementType == MovementTypes.SplineMovements ? RequiredRightNewMotion : RequiredRightOldMotion;

            if (driveState == null || modeOpState == null || progInterState == null)
            {
                return false;
            }

            lock (updateLock)
            {
                var checkForMotionEditor = OwnerRepository.EditorHasOpenProgram() || OwnerRepository.EditorHasSelectedProgram();
                bool conditions =
                OwnerRepository.AuthorizationService.HasRight("ModifyKRL", this) &&
                OwnerRepository.AuthorizationService.HasRight(requiredRight, this) &&
                    deadmanSwitchCond.ResultMatches(driveState.Value.ToString()) &&
                    modeOpCond.ResultMatches(modeOpState.Value.ToString()) &&
                    progInterpreterStateCond.ResultMatches(progInterState.Value.ToString());

                return checkForMotionEditor && conditions;
            }
        }

        #endregion

        #region GlobalStateChanged & RightsChanged event

        /// <summary>
        /// Queues the handling on the raising thread's dispatcher instead of handling the change
        /// inline.
        /// </summary>
        private void OnGlobalStateChanged(object sender, GlobalStateChangedEventArgs e)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(
                new Action<GlobalStateChangedEventArgs>(
                    HandleGlobalStateChanged), e);
        }

        /// <summary>
        /// A drive-state change also refreshes DeadmanSwitchPressed; mode, interpreter, editor and
        /// allowed-mode changes only recompute key activity, and other states are ignored.
        /// </summary>
        private void HandleGlobalStateChanged(GlobalStateChangedEventArgs e)
        {
            lock (updateLock)
            {
                if (e.State.Name.Equals("KrcState.DriveState", StringComparison.CurrentCultureIgnoreCase))
                {
                    DeadmanSwitchPressed = deadmanSwitchCond.ResultMatches(e.State.Value.ToString());
                    UpdateKeyState();
                }
                else if (e.State.Name.Equals("KrcState.ModeOp", StringComparison.CurrentCultureIgnoreCase) ||
                         e.State.Name.Equals("KrcState.ProgramInterpreterState", StringComparison.CurrentCultureIgnoreCase) ||
                         e.State.Name.Equals("KrcState.EditorStates", StringComparison.InvariantCultureIgnoreCase) ||
                         e.State.Name.Equals("KrcState.AllowedOperationModes", StringComparison.InvariantCulture))
                {
                    UpdateKeyState();
                }
            }
        }

        /// <summary>
        /// Clears forced activation, relabels Key1 and, for CIRC and SCIRC, recomputes Key2 and
        /// relabels it when active, then asks the observer to redraw every bar.
        /// </summary>
        private void AuthorizationServiceOnRightsChanged(object sender, EventArgs eventArgs)
        {
            Key1.ActivationConditions.ActivationForced = null;
            Key2.ActivationConditions.ActivationForced = null;

            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            Key1.View.SetText(LayoutPosition.Below, Resource.GetString(actMovementText));

            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                Key1.IsActive = false;
                Key2.IsActive = GetIfKeyIsActive();
                Key1.ActivationConditions.ActivationForced = false;
                Key2.ActivationConditions.ActivationForced = GetIfKeyIsActive();

                if (Key2.IsActive)
                {
                    Key2.View.SetText(LayoutPosition.Below, Resource.GetString("EasyTeachKey2Label"));
                }
            }

            OwnerRepository.UserkeyBarProvider.Observer.RefreshAll();
        }

        /// <summary>
        /// Relabels Key1, and Key2 for an active CIRC or SCIRC, in the new culture, then redraws.
        /// </summary>
        private void OnCultureChanged(object sender, EventArgs eventArgs)
        {
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            Key1.View.SetText(LayoutPosition.Below, Resource.GetString(actMovementText));

            if ((actMovementText == MovementBaseTypes.Circ.GetText()) || (actMovementText == MovementSplineTypes.Scirc.GetText()))
            {
                if (GetIfKeyIsActive())
                {
                    Key2.View.SetText(LayoutPosition.Below, Resource.GetString("EasyTeachKey2Label"));
                }
            }

            OwnerRepository.UserkeyBarProvider.Observer.RefreshAll();
        }

        #endregion

        #region on key event

        /// <summary>
        /// Shows tooltips only when this bar becomes the current one; Key2's tooltip only for CIRC
        /// and SCIRC.
        /// </summary>
        private void OnCurrentUserkeyBarChanged(object sender, CurrentUserkeyBarChangedEventArgs e)
        {
            if (!ReferenceEquals(e.Current, this))
            {
                return;
            }

            OwnerRepository.UserkeyBarProvider.ShowToolTip(Key1, "Insert ILF");
            string moveText = movementTypes[(int)actMovementType][actMovementIndex];
            if (moveText == MovementBaseTypes.Circ.GetText() || moveText == MovementSplineTypes.Scirc.GetText())
            {
                OwnerRepository.UserkeyBarProvider.ShowToolTip(Key2, "TouchUp HelpPoint");
            }

            OwnerRepository.UserkeyBarProvider.ShowToolTip(Key4, "SwitchMovement - Hold key for 2 seconds for more options");
        }

        /// <summary>
        /// Central handler for Key1 to Key4. Injection handlers see every event first. Repeated
        /// key-down events of one press drive the Key1 and Key4 hold logic, while actions happen on
        /// release; Key3 switches technology on release and Key2's key-down is ignored.
        /// </summary>
        private void OnKeyEventPackBar(KeyEventArgs args)
        {
            this.InjectionRaise(EasyTeachInjectionMethods.OnKeyEventPackBar, 
                                new KeyValuePair<string, object>(InjectionDataEasyTeach.KeyEventArgs, args));

            if (args.IsDown)
            {
                if (args.Key.Equals(Key1))
                {
                    HandleKeyDownForKey1();
                }

                if (args.Key.Equals(Key4))
                {
                    HandleKeyDownForKey4();                    
                }

                return;
            }

            if (args.Key.Equals(Key1))
            {
                HandleKeyUpForKey1();
            }
            else if (args.Key.Equals(Key2))
            {
                HandleKeyUpForKey2();
            }
            else if (args.Key.Equals(Key3))
            {
                SwitchTechnology();
            }

            else if (args.Key.Equals(Key4))
            {
                HandleKeyUpForKey4();
            }
        }

        /// <summary>
        /// A Key4 release before 2 s steps the motion type; a longer hold has already switched
        /// family during key-down. The press state is then reset and Key4's icon restored from the
        /// progress frames.
        /// </summary>
        private void HandleKeyUpForKey4()
        {
            TimeSpan diffKey4DowntimeStampToUpNow = DateTime.Now - key4DownTimeStamp;
            if (diffKey4DowntimeStampToUpNow < new TimeSpan(0, 0, 2))
            {
                SwitchMovementType();
            }

            firstKey4Press = true;
            switchBetweenBaseAndSplineLocked = false;
            key4DownTimeStamp = DateTime.MinValue;
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex] + ImageMoveSwitchKey;
            Key4.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
        }

        /// <summary>
        /// Key2 has an action only for CIRC and SCIRC.
        /// </summary>
        private void HandleKeyUpForKey2()
        {
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                GetPosActForCircHelpPoint();
            }
        }

        /// <summary>
        /// Restores Key1's icon, inserts only if released before switchKeepOriTime, then resets the
        /// press state. E.g. with the default 2000 ms, a 600 ms press inserts, while a 2500 ms
        /// press has already toggled keepOrientation and inserts nothing.
        /// </summary>
        private void HandleKeyUpForKey1()
        {
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            Key1.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
            TimeSpan diffKey1DowntimeStampToUpNow = DateTime.Now - key1DownTimeStamp;
            if (diffKey1DowntimeStampToUpNow < switchKeepOriTime)
            {
                InsertInlineForms();
            }

            firstKey1Press = true;
            insertLocked = false;
            key1DownTimeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Also publishes the new value to the variable provider.
        /// </summary>
        private void SwitchKeepOrientation()
        {
            keepOrientation = !keepOrientation;
            OwnerRepository.VariableProvider.SetVariable(null, "EasyTeachKeepOriWarning", keepOrientation);
        }

        /// <summary>
        /// The first key-down of a press stamps the time and shows frame 1. Later key-downs either
        /// toggle keepOrientation once the hold reaches switchKeepOriTime, locked until release, or
        /// advance the frame 1 → 2 → 3 → 1.
        /// </summary>
        private void HandleKeyDownForKey1()
        {
            if (firstKey1Press)
            {
                key1DownTimeStamp = DateTime.Now;
                Key1.View.SetImage(LayoutPosition.Icon, this.progress1ImageUri);
                this.progressNr = 1;
            }

            if (!firstKey1Press && insertLocked == false)
            {
                TimeSpan diffKey1DowntimeStampToNow = DateTime.Now - key1DownTimeStamp;
                if (diffKey1DowntimeStampToNow >= switchKeepOriTime)
                {
                    insertLocked = true;
                    SwitchKeepOrientation();
                    string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
                    Key1.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                }
                else
                {
                    this.progressNr++;
                    if (this.progressNr > 3)
                    {
                        this.progressNr = 1;
                    }

                    Uri img;
                    switch (this.progressNr)
                    {
                        case 1:
                            img = this.progress1ImageUri;
                            break;
                        case 2:
                            img = this.progress2ImageUri;
                            break;
                        case 3:
                            img = this.progress3ImageUri;
                            break;
                        default:
                            img = this.highlightImageUri;
                            break;
                    }

                    Key1.View.SetImage(LayoutPosition.Icon, img);
                }
            }

            firstKey1Press = false;
        }

        /// <summary>
        /// Same pattern as Key1 with a fixed 2 s threshold; reaching it switches between base and
        /// spline once per press.
        /// </summary>
        private void HandleKeyDownForKey4()
        {
            if (firstKey4Press)
            {
                key4DownTimeStamp = DateTime.Now;
                Key4.View.SetImage(LayoutPosition.Icon, this.progress1ImageUri);
                this.progressNr = 1;
            }

            if (!firstKey4Press && !switchBetweenBaseAndSplineLocked)
            {
                TimeSpan diffKey4DowntimeStampToNow = DateTime.Now - key4DownTimeStamp;
                if (diffKey4DowntimeStampToNow >= new TimeSpan(0, 0, 2))
                {
                    switchBetweenBaseAndSplineLocked = true;
                    SwitchBetweenBaseAndSpline();
                }
                else
                {
                    this.progressNr++;
                    if (this.progressNr > 3)
                    {
                        this.progressNr = 1;
                    }

                    Uri img;
                    switch (this.progressNr)
                    {
                        case 1:
                            img = this.progress1ImageUri;
                            break;
                        case 2:
                            img = this.progress2ImageUri;
                            break;
                        case 3:
                            img = this.progress3ImageUri;
                            break;
                        default:
                            img = this.highlightImageUri;
                            break;
                    }

                    Key4.View.SetImage(LayoutPosition.Icon, img);
                }
            }

            firstKey4Press = false;
        }

        /// <summary>
        /// Long Key4 action: moves to the other family, wrapping back to base after spline, and
        /// resets base keys above 2 to 0. Only Key1's required right is updated; without the
        /// family's right a message is shown but the switch still happens. It then advances to an
        /// allowed type and refreshes every key's visuals.
        /// </summary>
        private void SwitchBetweenBaseAndSpline()
        {
            actMovementType = (MovementTypes)(int)(actMovementType + 1);
            if ((int)actMovementType > 1)
            {
                actMovementType = MovementTypes.BaseMovements;
            }

            if (actMovementType == 0 && actMovementIndex > 2)
            {
                actMovementIndex = 0;
            }

            string requiredRight = actMovementType == MovementTypes.SplineMovements ? RequiredRightNewMotion : RequiredRightOldMotion;
            Key1.ActivationConditions.RequiredRight = requiredRight;
            UpdateKeyState();
            if (!OwnerRepository.AuthorizationService.HasRight(requiredRight, null))
            {
                OwnerRepository.Messages.ShowMessage(requiredRight == RequiredRightOldMotion ? "TechHandler#NotSufficientRightsForOldMovement" : "TechHandler#NotSufficientRightsForNewMovement");
            }

            // check if none is allowed
            int loopCount = 0;
            while (!IsMovementTypeAllowed(movementTypes[(int)actMovementType][actMovementIndex],
                GetAllowedMovementTypes()) && loopCount <= movementTypes[(int)actMovementType].Count)
            {
                actMovementIndex++;
                loopCount++;
                if (actMovementIndex > movementTypes[(int)actMovementType].Count - 1)
                {
                    actMovementIndex = 0;
                }
            }

            SetImagesOnMovementSwitch();
        }

        #endregion

        /// <summary>
        /// Appends the exception source and stack trace to the message.
        /// </summary>
        private void TraceException(string message, Exception ex)
        {
            trace.WriteError(message + "Exception.Source" + ex.Source + " Exception.StackTrace: " + ex.StackTrace);
        }

        /// <summary>
        /// Lets outside input press Key1 to Key4 by number; other numbers and inactive keys are
        /// ignored.
        /// </summary>
        public void RaiseEasyTeachKeyEvent(int keyNr, bool isDown)
        {
            IUserkey key = null;
            switch (keyNr)
            {
                case 1: key = Key1; break;
                case 2: key = Key2; break;
                case 3: key = Key3; break;
                case 4: key = Key4; break;
            }

            if (key != null && key.IsActive)
            {
                OnKeyEventPackBar(new KeyEventArgs(key, isDown, false));
            }
        }

        /// <summary>
        /// Entry point for the two Ready2Pilot keys; other numbers are ignored.
        /// </summary>
        public void RaiseReady2PilotKeyEvent(int keyNr, bool isDown)
        {
            switch (keyNr)
            {
                case 1:
                    HandleReady2PilotKey1(isDown);
                    break;

                case 2:
                    HandleReady2PilotKey2(isDown);
                    break;
            }
        }

        private void HandleReady2PilotKey1(bool isDown)
        {
            if (isDown)
            {
                HandleReady2PilotKey1Down();
            }
            else
            {
                HandleReady2PilotKey1Up();
            }
        }
        
        private void HandleReady2PilotKey2(bool isDown)
        {
            if (isDown)
            {
                HandleReady2PilotKey2Down();
            }
            else
            {
                HandleReady2PilotKey2Up();
            }
        }
        
        /// <summary>
        /// Release of Ready2Pilot key 1 combines Key1 and Key2: for CIRC or SCIRC with Key1
        /// inactive it captures the help point, otherwise it inserts when Key1 is active. There is
        /// no hold logic.
        /// </summary>
        private void HandleReady2PilotKey1Up()
        {
            string actMovementText = movementTypes[(int)actMovementType][actMovementIndex];
            if (actMovementText == MovementBaseTypes.Circ.GetText() || actMovementText == MovementSplineTypes.Scirc.GetText())
            {
                if (!Key1.IsActive)
                {
                    GetPosActForCircHelpPoint();
                    return;
                }
            }

            if (Key1.IsActive)
            {
                InsertInlineForms();
            }
        }

        /// <summary>
        /// Key-down needs no action; everything happens on release.
        /// </summary>
        private void HandleReady2PilotKey1Down()
        {
        }

        /// <summary>
        /// A release before 500 ms switches technology when Key3 is active. A later release steps
        /// the motion type only if the timestamp is still set; after the timer tick it is MinValue,
        /// so the release does nothing more.
        /// </summary>
        private void HandleReady2PilotKey2Up()
        {
            TimeSpan diffKeyDownTimeStampToUpNow = DateTime.Now - ready2PilotKey2DownTimeStamp;
            if (diffKeyDownTimeStampToUpNow < new TimeSpan(0, 0, 0, 0, 500)) // Switch Technology
            {
                if (Key3.IsActive)
                {
                    SwitchTechnology();
                }
            }
            else // Switch Movement
            {
                if (Key4.IsActive && (ready2PilotKey2DownTimeStamp > DateTime.MinValue))
                {
                    SwitchMovementIndex();
                    SetImagesOnMovementSwitch();
                    string actMovementText = movementTypes[(int)actMovementType][actMovementIndex] + ImageMoveSwitchKey;
                    Key4.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                }
            }

            firstReady2PilotKey2Press = true;
            ready2PilotKey2DownTimeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// The first key-down stamps the time and starts a 500 ms one-shot timer. Further key-downs
        /// of the same press step the motion type each time once past 500 ms, when Key4 is active.
        /// </summary>
        private void HandleReady2PilotKey2Down()
        {
            if (firstReady2PilotKey2Press)
            {
                ready2PilotKey2DownTimeStamp = DateTime.Now;
                ready2PilotKey2Timer = new System.Threading.Timer(Ready2PilotKey2TimerTick, null, 500, Timeout.Infinite);
            }
            else
            {
                TimeSpan diffKeyDownTimeStampToNow = DateTime.Now - ready2PilotKey2DownTimeStamp;
                if (Key4.IsActive && (diffKeyDownTimeStampToNow > new TimeSpan(0, 0, 0, 0, 500)))
                {
                    SwitchMovementIndex();
                    SetImagesOnMovementSwitch();
                    string actMovementText = movementTypes[(int)actMovementType][actMovementIndex] + ImageMoveSwitchKey;
                    Key4.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
                    OwnerRepository.UserkeyBarProvider.Observer.Refresh(this);
                }
            }

            firstReady2PilotKey2Press = false;
        }

        /// <summary>
        /// Runs on a timer thread; Send blocks it until the update has run on the captured context.
        /// </summary>
        private void Ready2PilotKey2TimerTick(object state)
        {
            syncContext.Send(UpdateReady2PilotKey2LongPress, state);
        }

        /// <summary>
        /// Returns early if the key was released before the tick, because release resets the
        /// timestamp. Otherwise steps the motion type once and resets the press state, so the
        /// release does nothing and a further key-down starts a new 500 ms cycle.
        /// </summary>
        private void UpdateReady2PilotKey2LongPress(object state)
        {
            if (ready2PilotKey2DownTimeStamp == DateTime.MinValue)
            {
                return;
            }

            if (Key4.IsActive)
            {
                SwitchMovementIndex();
                SetImagesOnMovementSwitch();
                string actMovementText = movementTypes[(int)actMovementType][actMovementIndex] + ImageMoveSwitchKey;
                Key4.View.SetImage(LayoutPosition.Icon, imageDictionary[actMovementText]);
            }

            firstReady2PilotKey2Press = true;
            ready2PilotKey2DownTimeStamp = DateTime.MinValue;
            ready2PilotKey2Timer = null;
        }

        #region IDisposable members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes the lazily created injection manager and resource provider if they exist,
            // the timer, and the owner repository passed to the constructor.
            if (injectionManager != null)
            {
                injectionManager.Dispose();
            }

            if (resource != null)
            {
                resource.Dispose();
            }

            if (ready2PilotKey2Timer != null)
            {
                ready2PilotKey2Timer.Dispose();
            }

            if (OwnerRepository != null)
            {
                OwnerRepository.Dispose();
            }
        }
        #endregion
    }
}
