/*
 * Keeps a single EasyTeach user key bar and routes hardware key events to whichever user key bar
 * is current. EasyTeach key events are forwarded only while the EasyTeach bar is current.
 * Ready2Pilot key events are held back for 50 ms on one-shot timers. If both keys go down within
 * 50 ms, the pending events are dropped and the current bar cycles from EasyTeach through the
 * injected Ready2Pilot bar ids and back again. Timer callbacks and bar switches are marshalled
 * through the SynchronizationContext saved from the last key event. Services are fetched on demand
 * through GetService and cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.ApplicationServices.UserkeyBar;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar
{
    /// <summary>
    /// Represents the repository type that implements IUserkeyBarRepository
    /// </summary>
    public class UserkeyBarRepository : ViewModelBase, IUserkeyBarRepository, IEasyTeach
    {
        /// <summary>
        /// Only TraceException writes here, when a generic injection call throws.
        /// </summary>
        private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("EasyTeachStatusKeys");

        private IAuthorizationService authorizationService;
        private ConfigurationAccess configurationAccess;
        /// <summary>
        /// The latest one-shot 50 ms timer that RaiseReady2PilotKeyEvent started for a key 1 press;
        /// each new press replaces the reference. The three fields below do the same for key 1
        /// release and key 2 press and release.
        /// </summary>
        private Timer delayKey1DownTimer;
        private Timer delayKey1UpTimer;
        private Timer delayKey2DownTimer;
        private Timer delayKey2UpTimer;
        private IDialogService dialogService;
        private IGlobalStateProvider globalStateProvider;
        private ILogBookService logBookService;
        private Messages messages;
        private IMessageService messageService;
        private ResourceProviderImpl resource;
        /// <summary>
        /// Set when both Ready2Pilot keys go down within 50 ms. While set,
        /// ExecuteDelayedReady2PilotKeyPress drops every delayed event, and the flag clears only
        /// after all held keys have been released.
        /// </summary>
        private bool simultaneousPressOccured;
        /// <summary>
        /// Rises on every key-down and falls on each delayed key-up that is processed, so it
        /// roughly counts the keys still held. It decides when simultaneousPressOccured may reset.
        /// </summary>
        private int simultaneousPressCounter;
        private IEnumerable<IUserkeyBar> userkeyBarCollection;
        private IUserkeyBarProvider userkeyBarProvider;
        private IVariableProvider variableProvider;
        private InjectionManager injectionManager;
        private ISyritiaConfigurationService configService;
        /// <summary>
        /// Filled once from injection responses; its order sets the order in which a double press
        /// cycles the bars.
        /// </summary>
        private List<string> userKeyBarIdsProvidingReady2PilotSupport;
        /// <summary>
        /// The time of the last press of key 1, or MinValue while the key is up; r2PKey2DownTime
        /// does the same for key 2.
        /// </summary>
        private DateTime r2PKey1DownTime = DateTime.MinValue;
        private DateTime r2PKey2DownTime = DateTime.MinValue;
        /// <summary>
        /// Replaced on every Ready2Pilot key event; if null, timer callbacks run on the pool thread
        /// and bar switches are skipped.
        /// </summary>
        private SynchronizationContext syncContext;
        private IUserkeyBarDetector userkeyBarDetector;

        /// <summary>
        /// Default constructor
        /// </summary>
        public UserkeyBarRepository()
        {
        }

        #region EasyTeach key bar
        /// <summary>
        /// Handles key event of EasyTeach key bar
        /// </summary>
        /// <param name="keyNr">number of key</param>
        /// <param name="isDown">indicates if key is pressed (down) or released (up)</param>
        public void RaiseEasyTeachKeyEvent(int keyNr, bool isDown)
        {
            // Events arriving while another bar is current are dropped here, and only a press
            // shows the message.
            if (CheckEasyTeachUserkeybarIsInactive(isDown))
            {
                return;
            }
            IUserkeyBar userkeyBar;
            // Forwards only when the local collection holds a bar with this id that is an
            // EasyTeachUserKeyBar.
            if (TryGetUserkeyBar("EasyTeachBarID", out userkeyBar))
            {
                var userkeyBarImplementation = userkeyBar as EasyTeachUserKeyBar;
                if (userkeyBarImplementation != null)
                {
                    userkeyBarImplementation.RaiseEasyTeachKeyEvent(keyNr, isDown);
                }
            }
        }
       
        /// <summary>
        /// Gets the collection of userkeyBar instances
        /// </summary>
        public IEnumerable<IUserkeyBar> UserkeyBarCollection
        {
            get
            {
                // Built on first access with one EasyTeachUserKeyBar that receives this
                // repository; TryGetUserkeyBar searches only this list.
                if (userkeyBarCollection == null)
                {
                    userkeyBarCollection = new List<IUserkeyBar>
                    {
                        new EasyTeachUserKeyBar(this)
                    };
                }
                return userkeyBarCollection;
            }
        }

        /// <summary>
        /// Tries to get the EasyTeach userkeyBar matching the identifier
        /// </summary>
        /// <param name="barID">The identifier of userkeyBar</param>
        /// <param name="userKeyBar">
        /// On successful return, contains the userkeyBar matching the barID.<br />
        /// Null if a userkeyBar does not exists.
        /// </param>
        /// <returns>
        /// <c>true</c> if a userkeyBar exists that matches the identifier; otherwise <c>false</c>.
        /// </returns>
        public bool TryGetUserkeyBar(string barID, out IUserkeyBar userKeyBar)
        {
            // On no match, userKeyBar is null and the method returns false. Single throws if two
            // bars share the id.
            if (UserkeyBarCollection.Any(ukb => ukb.BarID == barID))
            {
                userKeyBar = UserkeyBarCollection.Single(ukb => ukb.BarID == barID);
            }
            else
            {
                userKeyBar = null;
            }
            return userKeyBar != null;
        }

        /// <summary>
        /// Tries to get any userkeyBar matching the identifier
        /// </summary>
        /// <param name="barID">The identifier of userkeyBar</param>
        /// <param name="userKeyBar">
        /// On successful return, contains the userkeyBar matching the barID.<br />
        /// Null if a userkeyBar does not exists.
        /// </param>
        /// <returns>
        /// <c>true</c> if a userkeyBar exists that matches the identifier; otherwise <c>false</c>.
        /// </returns>
        public bool TryGetAnyUserkeyBar(string barID, out IUserkeyBar userKeyBar)
        {
            // Unlike TryGetUserkeyBar, this runs a detector search first and then looks in the
            // provider's observed bars; Single throws on a duplicate id.
            UserkeyBarDetector.SearchUserkeyBars();
            if (UserkeyBarProvider.Observer.ObservedUserkeyBars.Any(ukb => ukb.BarID == barID))
            {
                userKeyBar = UserkeyBarProvider.Observer.ObservedUserkeyBars.Single(ukb => ukb.BarID == barID);
            }
            else
            {
                userKeyBar = null;
            }
            return userKeyBar != null;
        }
        #endregion

        #region Services

        /// <summary>
        /// Gets the AuthorizationService instance
        /// </summary>
        public IAuthorizationService AuthorizationService
        {
            get
            {
                // Service lookup pattern used by every service property below: fetch once, cache,
                // and on failure trace an error and return null. The field stays null after a
                // failure, so the next access tries the lookup again.
                if (authorizationService == null)
                {
                    authorizationService = this.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
                    if (authorizationService == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "AuthorizationService is not available.");
                    }
                }
                return authorizationService;
            }
        }

        /// <summary>
        /// Gets the object for easier and cached access to the technology configuration
        /// </summary>
        public ConfigurationAccess Configuration => configurationAccess ?? (configurationAccess = new ConfigurationAccess(new ConfigurationAccessImpl(this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService, "BasisTech")));

        /// <summary>
        /// Gets the GlobalStateProvider instance
        /// </summary>
        public IGlobalStateProvider GlobalStateProvider
        {
            get
            {
                if (globalStateProvider == null)
                {
                    globalStateProvider = this.GetService(typeof(IGlobalStateProvider)) as IGlobalStateProvider;
                    if (globalStateProvider == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "GlobalStateProviderService is not available.");
                    }
                }
                return globalStateProvider;
            }
        }

        /// <summary>
        /// Gets the object for easier access to user messages
        /// </summary>
        public Messages Messages => messages ?? (messages = new Messages(new MessagesImpl(DialogService, MessageService, LogBookService, Resource)));

        /// <summary>
        /// Fetched through Site.GetEssentialService rather than GetService, and used only to build
        /// the InjectionManager.
        /// </summary>
        private ISyritiaConfigurationService ConfigService => configService ?? (configService = Site.GetEssentialService<ISyritiaConfigurationService>());

        /// <summary>
        /// Gets the usage of an InjectionManager
        /// </summary>
        public InjectionManager InjectionManager
           => injectionManager ?? (injectionManager = new InjectionManager(this, ConfigService));

        /// <summary>
        /// Gets the object to hold all localization resources of this module
        /// </summary>
        public ResourceProviderImpl Resource => resource ?? (resource = new ResourceProviderImpl("UserTech", this));

        /// <summary>
        /// Asked for only once. If the injection throws or returns nothing, an empty list is cached
        /// and never requested again, which turns off cycling to other bars.
        /// </summary>
        public List<string> UserKeyBarIdsProvidingReady2PilotSupport
        {
            get
            {
                if (userKeyBarIdsProvidingReady2PilotSupport == null)
                {
                    userKeyBarIdsProvidingReady2PilotSupport = InjectionRaise<string>(EasyTeachInjectionMethods.GetUserKeyBarIdsWithReady2PilotSupport).ToList();
                }
                return userKeyBarIdsProvidingReady2PilotSupport;
            }
        }

        /// <summary>
        /// Gets the IUserkeyBarDetector instance
        /// </summary>
        public IUserkeyBarDetector UserkeyBarDetector
        {
            get
            {
                if (userkeyBarDetector == null)
                {
                    userkeyBarDetector = this.GetService(typeof(IUserkeyBarDetector)) as IUserkeyBarDetector;
                    if (userkeyBarDetector == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "IUserkeyBarDetector is not available.");
                    }
                }
                return userkeyBarDetector;
            }
        }

        /// <summary>
        /// Gets the IUserkeyBarProvider instance
        /// </summary>
        public IUserkeyBarProvider UserkeyBarProvider
        {
            get
            {
                if (userkeyBarProvider == null)
                {
                    userkeyBarProvider = this.GetService(typeof(IUserkeyBarProvider)) as IUserkeyBarProvider;
                    if (userkeyBarProvider == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "IUserkeyBarProvider is not available.");
                    }
                }
                return userkeyBarProvider;
            }
        }

        /// <summary>
        /// Gets the IVariableProvider instance
        /// </summary>
        public IVariableProvider VariableProvider
        {
            get
            {
                if (variableProvider == null)
                {
                    variableProvider = this.GetService(typeof(IVariableProvider)) as IVariableProvider;
                    if (variableProvider == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "IVariableProvider is not available.");
                    }
                }
                return variableProvider;
            }
        }

        private IDialogService DialogService
        {
            get
            {
                if (dialogService == null)
                {
                    dialogService = this.GetService(typeof(IDialogService)) as IDialogService;
                    if (dialogService == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "DialogService is not available.");
                    }
                }
                return dialogService;
            }
        }

        private ILogBookService LogBookService
        {
            get
            {
                if (logBookService == null)
                {
                    logBookService = this.GetService(typeof(ILogBookService)) as ILogBookService;
                    if (logBookService == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "LogBookService is not available.");
                    }
                }
                return logBookService;
            }
        }

        private IMessageService MessageService
        {
            get
            {
                if (messageService == null)
                {
                    messageService = this.GetService(typeof(IMessageService)) as IMessageService;
                    if (messageService == null)
                    {
                        Trace.WriteLine(TraceEventType.Error, "MessageService is not available.");
                    }
                }
                return messageService;
            }
        }

        #endregion

        #region IEasyTeach3 members 

        /// <summary>
        /// Checks and returns whether or not the HMI has an open or just created program.
        /// </summary>
        /// <returns><c>true</c> if the editor has an open program; <c>false</c> otherwise.</returns>
        internal bool EditorHasOpenProgram()
        {
            // A missing state yields null through ?. and so gives false; only the exact text
            // "Opened" counts.
            var editorState = GlobalStateProvider.GetState("KrcState.EditorStates", false);

            if (editorState?.Value.ToString() == "Opened")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks and returns whether or not the HMI has a selected program.
        /// </summary>
        /// <returns><c>true</c> if the editor has a selected program; <c>false</c> otherwise.</returns>
        internal bool EditorHasSelectedProgram()
        {
            // Same state as EditorHasOpenProgram, but only the exact text "Selected" counts.
            var editorState = GlobalStateProvider.GetState("KrcState.EditorStates", false);

            if (editorState?.Value.ToString() == "Selected")
            {
                return true;
            }

            return false;
        }

        private bool CheckEasyTeachUserkeybarIsInactive(bool isDown)
        {
            // The message is tied to isDown, so a press-and-release pair shows it only once.
            if (UserkeyBarProvider.CurrentUserkeyBar.BarID != "EasyTeachBarID")
            {
                if (isDown)
                {
                    Messages.ShowMessage("TechHandler#EasyTeachNotAvaliable");
                }
                return true;
            }

            return false;
        }
        #endregion


        /// <summary>
        /// The caller's SynchronizationContext is saved first, so the timer callbacks for this
        /// event can be sent back to the caller's thread.
        /// </summary>
        public void RaiseReady2PilotKeyEvent(int keyNr, bool isDown)
        {
            syncContext = SynchronizationContext.Current;

            // The check runs before any timer starts: a press that completes a simultaneous pair
            // never gets a delayed event of its own.
            if (DetermineIfBothReady2PilotKeysWerePressedSimultaneously(keyNr, isDown))
            {
                return;
            }

            switch (keyNr)
            {
                case 1:
                    if (isDown)
                    {
                        // Due time 50 ms with period Infinite fires once. The delay matches the
                        // detection window, so a lone press is acted on only after a pairing press
                        // could no longer arrive.
                        delayKey1DownTimer = new Timer(DelayTimerTick, new Tuple<int, bool>(keyNr, true), 50, Timeout.Infinite);
                    }
                    else
                    {
                        delayKey1UpTimer = new Timer(DelayTimerTick, new Tuple<int, bool>(keyNr, false), 50, Timeout.Infinite);
                    }
                    break;
                case 2:
                    if (isDown)
                    {
                        delayKey2DownTimer = new Timer(DelayTimerTick, new Tuple<int, bool>(keyNr, true), 50, Timeout.Infinite);
                    }
                    else
                    {
                        delayKey2UpTimer = new Timer(DelayTimerTick, new Tuple<int, bool>(keyNr, false), 50, Timeout.Infinite);
                    }
                    break;
                default:
                    // Unsupported key numbers start no timer, but a press has already raised
                    // simultaneousPressCounter.
                    Messages.ShowMessage("Not supported Ready2Pilot key number!");
                    break;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; state is the Tuple of key number and isDown built in
        /// RaiseReady2PilotKeyEvent.
        /// </summary>
        private void DelayTimerTick(object state)
        {
            // Send blocks the pool thread until the UI thread has run the handler, so handlers
            // never overlap with key events on that thread.
            // Without a saved context the handler runs directly on the pool thread.
            var context = syncContext;
            if (context != null)
            {
                context.Send(ExecuteDelayedReady2PilotKeyPress, state);
            }
            else
            {
                ExecuteDelayedReady2PilotKeyPress(state);
            }
        }

        /// <summary>
        /// Example: key 1 down at 0 ms sets counter to 1; both times are not yet set, so delta
        /// stays MaxValue and a timer starts. Key 2 down at 30 ms sets counter to 2 and delta to 30
        /// ms, which is below 50, so the flag is set, bars switch and no timer starts for key 2.
        /// Key 1's timer fires and is dropped. Each release is then delayed and dropped, lowering
        /// the counter to 1 and then 0, and the flag clears.
        /// </summary>
        private bool DetermineIfBothReady2PilotKeysWerePressedSimultaneously(int keyNr, bool isDown)
        {
            if (isDown)
            {
                simultaneousPressCounter++;
            }

            #region Store DownTime of Key
            // A press stores the current time and a release resets it to MinValue, so only keys
            // still held take part in the comparison.
            if (keyNr == 1)
            {
                if (isDown)
                {
                    r2PKey1DownTime = DateTime.Now;
                }
                else
                {
                    r2PKey1DownTime = DateTime.MinValue;
                }
            }

            if (keyNr == 2)
            {
                if (isDown)
                {
                    r2PKey2DownTime = DateTime.Now;
                }
                else
                {
                    r2PKey2DownTime = DateTime.MinValue;
                }
            }
            #endregion

            TimeSpan delta = TimeSpan.MaxValue;
            // Delta is computed only while both keys are held, as an absolute difference;
            // otherwise it stays MaxValue and never counts as simultaneous.
            if (r2PKey1DownTime > DateTime.MinValue && r2PKey2DownTime > DateTime.MinValue)
            {
                delta = r2PKey1DownTime > r2PKey2DownTime ?
                    (r2PKey1DownTime - r2PKey2DownTime) :
                    (r2PKey2DownTime - r2PKey1DownTime);
            }

            // The limit is strictly below 50 ms; exactly 50 ms counts as two separate presses.
            if (delta < new TimeSpan(0, 0, 0, 0, 50))
            {
                simultaneousPressOccured = true;

                HandleSimultaneousPressOfReady2PilotKeys();
                return true;
            }

            return false;
        }

        private void ExecuteDelayedReady2PilotKeyPress(object state)
        {
            var delayedKeyPressInfo = state as Tuple<int, bool>;
            if (delayedKeyPressInfo != null)
            {
                // Dropped events still fall through to the counter bookkeeping below, so releases
                // during a double press are counted.
                if (!simultaneousPressOccured)
                {
                    int keyNr = delayedKeyPressInfo.Item1;
                    bool isDown = delayedKeyPressInfo.Item2;

                    IUserkeyBar userKeyBar = null;
                    EasyTeachUserKeyBar easyTeachUserkeyBar = null;
                    if (TryGetUserkeyBar("EasyTeachBarID", out userKeyBar))
                    {
                        easyTeachUserkeyBar = userKeyBar as EasyTeachUserKeyBar;
                    }

                    // Routing: if the current bar is EasyTeach, the event goes to the EasyTeach
                    // bar. If the current id is in the Ready2Pilot list, the event goes out
                    // through injection with the bar id, key number and isDown. Otherwise a press
                    // only shows a message.
                    if (UserkeyBarProvider.CurrentUserkeyBar.BarID == "EasyTeachBarID")
                    {
                        if (CheckEasyTeachUserkeybarIsInactive(isDown))
                        {
                            return;
                        }
                        easyTeachUserkeyBar?.RaiseReady2PilotKeyEvent(keyNr, isDown);
                    }
                    else if (UserKeyBarIdsProvidingReady2PilotSupport.Contains(UserkeyBarProvider.CurrentUserkeyBar.BarID))
                    {
                        var pairUkbId = new KeyValuePair<string, object>(InjectionDataEasyTeach.Ready2PilotActiveUserKeyBarId, UserkeyBarProvider.CurrentUserkeyBar.BarID);
                        var pairKeyNr = new KeyValuePair<string, object>(InjectionDataEasyTeach.Ready2PilotKeyNrPressed, keyNr);
                        var pairIsDown = new KeyValuePair<string, object>(InjectionDataEasyTeach.Ready2PilotKeyIsDown, isDown);
                        InjectionRaise(EasyTeachInjectionMethods.RaiseReady2PilotKeyEvent, pairUkbId, pairKeyNr, pairIsDown);
                    }
                    else if (isDown)
                    {
                        Messages.ShowMessage("TechHandler#EasyTeachNotAvaliable");
                    }
                }
            }

            // Only releases lower the counter, balancing the increment made on press in
            // DetermineIfBothReady2PilotKeysWerePressedSimultaneously.
            if (delayedKeyPressInfo != null && !delayedKeyPressInfo.Item2)
            {
                simultaneousPressCounter--;
            }

            // Once no key is counted as held, the flag is cleared and the counter is clamped back
            // to zero, so the next press is handled normally again.
            if (simultaneousPressOccured && simultaneousPressCounter <= 0)
            {
                simultaneousPressCounter = 0;
                simultaneousPressOccured = false;
            }
        }

        /// <summary>
        /// Example with the list [A, B]: a bar outside the cycle goes to EasyTeach, EasyTeach goes
        /// to A, A goes to B, and B, being last, goes back to EasyTeach. With an empty list and
        /// EasyTeach current, nothing changes.
        /// </summary>
        private void HandleSimultaneousPressOfReady2PilotKeys()
        {
            var currUkbId = UserkeyBarProvider.CurrentUserkeyBar.BarID;

            IUserkeyBar userKeyBar;
            bool easyTeachUserkeybarFound = TryGetUserkeyBar("EasyTeachBarID", out userKeyBar);

            if (currUkbId != "EasyTeachBarID" &&
                UserKeyBarIdsProvidingReady2PilotSupport.All(id => id != currUkbId))
            {
                if (easyTeachUserkeybarFound)
                {
                    // The EasyTeach bar comes from the local collection, while the cycle targets
                    // below come from TryGetAnyUserkeyBar, which uses the provider's observed
                    // bars.
                    syncContext?.Send(SetCurrentUkbSynced, userKeyBar);
                }
            }
            else if (UserKeyBarIdsProvidingReady2PilotSupport.Count > 0)
            {
                var ukbId = "EasyTeachBarID";
                if (currUkbId == "EasyTeachBarID")
                {
                    ukbId = UserKeyBarIdsProvidingReady2PilotSupport.First();
                }
                else if (currUkbId != UserKeyBarIdsProvidingReady2PilotSupport.Last())
                {
                    int currUkbIdx = UserKeyBarIdsProvidingReady2PilotSupport.IndexOf(currUkbId);
                    ukbId = UserKeyBarIdsProvidingReady2PilotSupport[currUkbIdx + 1];
                }

                IUserkeyBar newUkb;
                if (TryGetAnyUserkeyBar(ukbId, out newUkb))
                {
                    // Without a saved context the ?. skips the Send, so no switch happens.
                    syncContext?.Send(SetCurrentUkbSynced, newUkb);
                }
            }
        }

        /// <summary>
        /// Sets the provider's current bar and then refreshes its observer; a state that is not an
        /// IUserkeyBar is ignored.
        /// </summary>
        private void SetCurrentUkbSynced(object state)
        {
            IUserkeyBar userkeyBar = state as IUserkeyBar;
            if (userkeyBar != null)
            {
                UserkeyBarProvider.CurrentUserkeyBar = userkeyBar;
                UserkeyBarProvider.Observer.RefreshAll();
            }
        }

        /// <summary>
        /// Owner is always set to this repository first. A caller pair with the same key overwrites
        /// the earlier value, a later duplicate wins, and null parameters leave only Owner.
        /// </summary>
        private InjectionParameters GetInjectionParameters(
            KeyValuePair<string, object>[] parameters)
        {
            var injectionParameters = new InjectionParameters { { InjectionDataEasyTeach.Owner, this } };
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    if (injectionParameters.ContainsKey(pair.Key))
                    {
                        injectionParameters[pair.Key] = pair.Value;
                    }
                    else
                    {
                        injectionParameters.Add(pair.Key, pair.Value);
                    }
                }
            }
            return injectionParameters;
        }


        /// <summary>
        /// Exceptions from this call are not caught here, unlike in the generic overload.
        /// </summary>
        private void InjectionRaise(EasyTeachInjectionMethods injectionMethod,
                                          params KeyValuePair<string, object>[] parameters)
        {
            InjectionManager.Raise("EasyTeachReady2PilotSupport",
                injectionMethod.ToString(), GetInjectionParameters(parameters));
        }

        /// <summary>
        /// Both a null or empty response and an exception give an empty list, so callers never
        /// receive null. On failure the parameters are traced as Key=Value pairs joined by ';'.
        /// </summary>
        private IEnumerable<T> InjectionRaise<T>(
            EasyTeachInjectionMethods injectionMethod,
            params KeyValuePair<string, object>[] parameters)
        {
            var technologyName = "EasyTeachReady2PilotSupport";
            var methodName = injectionMethod.ToString();
            var injectionParameters = GetInjectionParameters(parameters);
            try
            {
                var responses = InjectionManager.Raise<T>(technologyName, methodName, injectionParameters);
                if (responses != null && responses.Any())
                {
                    return responses;
                }
            }
            catch (Exception ex)
            {
                TraceException(
                    "Injection method: " + injectionMethod + " threw exception. " +
                    "Injection parameters: " +
                    string.Join(";", injectionParameters.Select(pair => $"{pair.Key}={pair.Value}")), ex);
            }

            return new List<T>();
        }

        /// <summary>
        /// Writes the message, the exception source and the stack trace as one error entry on the
        /// EasyTeachStatusKeys trace source.
        /// </summary>
        private void TraceException(string message, Exception ex)
        {
            trace.WriteError(
                message +
                "Exception.Source" + ex.Source +
                " Exception.StackTrace: " + ex.StackTrace);
        }
    }
}
