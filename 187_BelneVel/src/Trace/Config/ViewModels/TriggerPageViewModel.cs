/*
 * Lets the user view the triggers in the parent's CurrentTraceConfig, pick a trigger offered by
 * the selected module and axis, and add it with up to four parameter values. The constructor
 * subscribes to the parent's UpdateTraceConfig, and every handled event type makes the configured
 * list and TraceConfigLoaded re-read. Adding and removing change the model through
 * CurrentTraceConfig and then report ValueChanged, which the parent, subscribed to this page,
 * turns into its unsaved flag. SelectedModule and SelectedAxis are redeclared with new so that
 * setting them through this type also refreshes AvailableTriggers. Assignments made inside the
 * base class go to the base setters and do not refresh it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Trace.Config.Model;
using BelneVel.Trace.Config.util;

namespace BelneVel.Trace.Config.ViewModels {
    public class TriggerPageViewModel : TraceFeatureModelViewModel {
        private ObservableCollection<TriggerDetails> triggers;
        private TriggerDetails selectedAvailableTrigger;

        public TriggerPageViewModel(TraceConfigBaseViewModel parent) : base(parent) {
            Parent.UpdateTraceConfig += OnUpdateTraceConfigHandler;
        }

        public new ModuleDetails SelectedModule {
            get { return base.SelectedModule; }
            set {
                base.SelectedModule = value;
                FirePropertyChanged("AvailableTriggers");
            }
        }

        public new string SelectedAxis {
            get { return base.SelectedAxis; }
            set {
                base.SelectedAxis = value;
                FirePropertyChanged("AvailableTriggers");
            }
        }

        public ObservableCollection<TriggerDetails> AvailableTriggers {
            get {
                List<TranslatedTriggerDetails> trigs = null;
                // A numeric axis gives that axis's triggers. The all-axes text gives triggers for
                // every numeric entry of AvailableAxes, for example [all-axes text, "1", "2"]
                // gives [1, 2]. A text that is neither of these, such as the base-axes entry,
                // leaves trigs null. With no axis selected, all of the module's triggers are used.
                if (SelectedAxis != null && !String.IsNullOrEmpty(SelectedAxis)) {
                    int info;
                    if (SelectedAxis != AllAxesStringInCurrentLanguage && Int32.TryParse(SelectedAxis, out info)) {
                        trigs = SelectedModule.GetAllTriggers(new List<int>() {info});
                    } else if (SelectedAxis == AllAxesStringInCurrentLanguage) {
                        List<int> axes = new List<int>();
                        foreach(string axis in AvailableAxes) {
                            if (Int32.TryParse(axis, out info)) {
                                axes.Add(info);
                            }
                        }
                        trigs = SelectedModule.GetAllTriggers(axes);
                    }
                } else if (SelectedModule != null) {
                    trigs = SelectedModule.GetAllTriggers();
                }
                if (trigs != null && trigs.Count > 0) {
                    // The first available trigger is chosen when none is chosen yet, or when trigs
                    // does not contain SelectedTrigger.
                    if(SelectedAvailableTrigger==null || !trigs.Contains<TriggerDetails>(SelectedTrigger)) {
                        SelectedAvailableTrigger = trigs[0];
                        FirePropertyChanged("SelectedAvailableTrigger");
                    }
                }
                // When trigs is still null, an empty collection is returned.
                return trigs != null ? new ObservableCollection<TriggerDetails>(trigs) : new ObservableCollection<TriggerDetails>();
            }
        }

        public ObservableCollection<TriggerDetails> Triggers {
            get {
                if (triggers == null) {
                    triggers = new ObservableCollection<TriggerDetails>();
                }
                // The field is replaced on each read by a list built from the model, using the
                // current grouping. When there are no triggers, the existing collection is
                // emptied.
                if (Parent.CurrentTraceConfig != null && Parent.CurrentTraceConfig.Trigger != null && Parent.CurrentTraceConfig.Trigger.Length > 0) {
                    triggers = new ObservableCollection<TriggerDetails>(Parent.CurrentTraceConfig.GetTriggerDetails(SelectedChannelsAreGrouped));
                } else {
                    //show empty list
                    triggers.Clear();
                }
                return triggers;
            }
        }

        public TriggerDetails SelectedTrigger { get; set; }

        /// <summary>
        /// Represents the selected trigger from the list. New triggers can be added by changing
        /// this selection. A trigger will be found by its ID.
        /// </summary>
        public TriggerDetails SelectedAvailableTrigger {
            get { return selectedAvailableTrigger; }
            // Parameter labels depend on the chosen trigger, so the four names and the
            // channel-list flag are re-read.
            set {
                selectedAvailableTrigger = value;
                FirePropertyChanged("Param1Name");
                FirePropertyChanged("Param2Name");
                FirePropertyChanged("Param3Name");
                FirePropertyChanged("Param4Name");
                FirePropertyChanged("ShowParameterChannels");
            }
        }

        /// <summary>
        /// A missing name is returned as an empty string, never null.
        /// </summary>
        public string Param1Name { get { return SelectedAvailableTrigger != null && !String.IsNullOrEmpty(SelectedAvailableTrigger.Param1Name) ? SelectedAvailableTrigger.Param1Name : ""; } }
        public string Param1Value { get; set; }
        public string Param2Name { get { return SelectedAvailableTrigger != null && !String.IsNullOrEmpty(SelectedAvailableTrigger.Param2Name) ? SelectedAvailableTrigger.Param2Name : ""; } }
        public string Param2Value { get; set; }
        public string Param3Name { get { return SelectedAvailableTrigger != null && !String.IsNullOrEmpty(SelectedAvailableTrigger.Param3Name) ? SelectedAvailableTrigger.Param3Name : ""; } }
        public string Param3Value { get; set; }
        public string Param4Name { get { return SelectedAvailableTrigger != null && !String.IsNullOrEmpty(SelectedAvailableTrigger.Param4Name) ? SelectedAvailableTrigger.Param4Name : ""; } }
        public string Param4Value { get; set; }
        public bool ShowParameterChannels {
            get {
                // True when the first parameter's name is one of Constants.ChannelIDString. The
                // getter also raises ParameterChannels so the list refreshes when it is shown.
                if (Constants.ChannelIDString.Any(s => s == Param1Name)) {
                    FirePropertyChanged("ParameterChannels");
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Requires SelectedModule to be set. A detail with ID 10, NumChannels 2 and Name "Out"
        /// yields "10:Out[0]" and "11:Out[1]". With one channel or fewer, it yields just "10:Out".
        /// </summary>
        public ObservableCollection<string> ParameterChannels {
            get {
                ObservableCollection<string> list = new ObservableCollection<string>();
                foreach (ChannelDetails c in SelectedModule.GetChannelDetails(true)) {
                    if (c.NumChannels <= 1) {
                        list.Add(c.ID + ":" + c.Name);
                    } else {
                        for (int i = 0; i < c.NumChannels; i++) {
                            list.Add((c.ID + i) + ":" + c.Name + "[" + i + "]");
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// All four event types are handled alike.
        /// </summary>
        private void OnUpdateTraceConfigHandler(object sender, TraceConfigArgs args) {
            switch (args.Type) {
                case EventType.FileChanged:
                case EventType.FileCreated:
                case EventType.ValueChanged:
                case EventType.Invalid: {
                    FirePropertyChanged("Triggers");
                    FirePropertyChanged("TraceConfigLoaded");
                    break;
                }
            }
        }

        public override void AddTraceElement() {
            if (Parent.CurrentTraceConfig != null && SelectedModule != null && SelectedAvailableTrigger != null) {
                // The colon split applies only while the channel list is shown. The four values
                // are passed in order, and nothing is refreshed when AddTrigger returns false.
                string param1 = Param1Value;
                // Only the number before the colon is kept, for example "11:Name[1]" is stored as
                // "11".
                if (ShowParameterChannels && param1 != null && param1.Contains(":")) {
                    //ParameterChannels provides strings consisting of the happening index and an explanation for every possible value
                    param1 = param1.Substring(0, param1.IndexOf(':'));
                }
                if (Parent.CurrentTraceConfig.AddTrigger(SelectedAvailableTrigger, new string[] {param1, Param2Value, Param3Value, Param4Value})) {
                    FirePropertyChanged("Triggers");
                    OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
                }
            }
        }

        public override void RemoveTraceElement(bool all) {
            bool hasChanged = false;
            if (Parent.CurrentTraceConfig != null) {
                if (all) {
                    // Triggers copies the model's list into a new collection, so removing from the
                    // model does not disturb this loop.
                    foreach (TriggerDetails detail in Triggers) {
                        hasChanged = Parent.CurrentTraceConfig.RemoveTrigger(detail);
                    }
                } else if (SelectedTrigger != null) {
                    hasChanged = Parent.CurrentTraceConfig.RemoveTrigger(SelectedTrigger);
                }
            }
            if (hasChanged) {
                FirePropertyChanged("Triggers");
                OnUpdateTraceConfig(new TraceConfigArgs(EventType.ValueChanged));
            }
        }

        /// <summary>
        /// Grouping changes how configured triggers are listed, so both lists are re-read.
        /// </summary>
        public override void GroupSelectedChannels(bool group) {
            base.GroupSelectedChannels(group);
            FirePropertyChanged("Triggers");
            FirePropertyChanged("AvailableTriggers");
        }

        /// <summary>
        /// The value is read live from the authorization service, so raising the property change is
        /// enough.
        /// </summary>
        public override void OnAuthorizationServiceRightsChanged(object sender, EventArgs e) {
            FirePropertyChanged("CanChangeTriggerSettings");
        }

        public bool CanChangeTriggerSettings {
            get { return Parent.AuthorizationService.HasRight("Trace.CanChangeTriggerSettings"); }
        }
    }
}
