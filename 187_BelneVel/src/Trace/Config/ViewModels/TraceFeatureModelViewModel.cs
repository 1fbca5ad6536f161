/*
 * Serves as the base for configuration pages where the user picks a module and an axis, then adds
 * or removes trace elements. The module list is shared with the parent view model. Setting
 * SelectedModule decides whether axes are shown and raises AvailableAxes, whose getter rebuilds
 * the axis choices only when the module name differs from the one they were last built for.
 * Several getters have side effects: reading SelectedModule picks the first module, and reading
 * AvailableAxes can change SelectedAxis. The add and remove commands are enabled by
 * TraceConfigLoaded and call abstract methods that subclasses implement.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Trace.Config.Model;
using BelneVel.Trace.Config.util;

namespace BelneVel.Trace.Config.ViewModels {
	public abstract class TraceFeatureModelViewModel : ChildViewModel {
		private ObservableCollection<ModuleDetails> availableModules;
		private ModuleDetails selectedModule;
		/// <summary>
		/// Backing value of AxisVisibility.
		/// </summary>
		internal bool AxesVisible;
		private ObservableCollection<string> availableAxes;
		private string selectedAxis;
		/// <summary>
		/// Name of the module the axis list was last built for. It starts as an empty string, so
		/// the first read with a named module builds the list.
		/// </summary>
		private string currentModule = string.Empty;
		/// <summary>
		/// Toggled by GroupSelectedChannels. Subclasses use it when listing configured elements.
		/// </summary>
		protected bool SelectedChannelsAreGrouped;
		private RelayCommand addTraceElementCommand;
		private RelayCommand removeTraceElementCommand;
		/// <summary>
		/// Localized texts cached from the parent's resources on first use. They also serve as
		/// entries in the axis list.
		/// </summary>
		private string allAxesStringInCurrentLanguage;
		private string baseAxesStringInCurrentLanguage;


		public TraceFeatureModelViewModel(TraceConfigBaseViewModel parent)
			: base(parent) {
		}

		/// <summary>
		///     Defines the modules which should be shown in the configuration editor. This
		///     property is only given to the ViewModels as a DataContext.
		/// </summary>
		public ObservableCollection<ModuleDetails> AvailableModules {
			// When the parent has a list, the same instance is used, so its changes show here.
			// Otherwise an empty list is cached and later parent lists are not picked up.
			get {
				if (availableModules == null) {
					if (Parent != null && Parent.AvailableModules != null) {
						availableModules = Parent.AvailableModules;
					} else {
						availableModules = new ObservableCollection<ModuleDetails>();
					}
				}
				return availableModules;
			}
		}

		public ModuleDetails SelectedModule {
			get {
				// Assigning through the setter means the first read also sets axis visibility and
				// raises AvailableAxes.
				if (selectedModule == null && AvailableModules != null && AvailableModules.Count > 0) {
					SelectedModule = AvailableModules[0];
				}
				return selectedModule;
			}
			set {
				selectedModule = value;
				// Axes are shown only when the module has at least one axis.
				if (value != null && value.Axes != null && value.Axes.Count > 0) {
					AxisVisibility = Visibility.Visible;
				} else {
					AxisVisibility = Visibility.Collapsed;
				}
				FirePropertyChanged("AvailableAxes");
			}
		}

		public Visibility AxisVisibility {
			get { return AxesVisible ? Visibility.Visible : Visibility.Collapsed; }
			private set {
				switch (value) {
					case Visibility.Visible: {
							AxesVisible = true;
							// The first axis is picked only when none is selected. The list may
							// still belong to the previous module, because it is rebuilt only when
							// AvailableAxes is read, and that rebuild replaces a selection it does
							// not contain.
							if (string.IsNullOrEmpty(SelectedAxis) && availableAxes != null && availableAxes.Count > 0) {
								SelectedAxis = availableAxes[0];
							}
							break;
						}
					case Visibility.Collapsed:
					case Visibility.Hidden: {
							AxesVisible = false;
							// A null axis means "no axis filter". For example, the trigger page
							// then lists all of the module's triggers.
							SelectedAxis = null;
							break;
						}
				}
				FirePropertyChanged("AxisVisibility");
			}
		}

		public ObservableCollection<string> AvailableAxes {
			get {
				if (availableAxes == null) {
					availableAxes = new ObservableCollection<string>();
				}
				// SelectedModule is null when no modules are available, so its name is read with
				// a null check.
				string moduleName = SelectedModule != null ? SelectedModule.Name : null;
				// Example: a module with axes 1..7 gives [base-axes text, all-axes text, "1", …,
				// "7"], axes 1..2 give [all-axes text, "1", "2"], and one axis gives ["1"].
				if (currentModule != moduleName) {
					//when channel is changed, available axesIDs need to be kept in sync
					availableAxes.Clear();
					if (SelectedModule != null) {
						if (SelectedModule.Axes != null && SelectedModule.Axes.Count > 0) {
							if (selectedModule.Axes.Count > 6) {
								//if a robot is at least seven axes, provide a means to just show base mentions
								availableAxes.Add(BaseAxesStringInCurrentLanguage);
							}
							if (SelectedModule.Axes.Count > 1) {
								//only add "all axes" if there are actually two or more
								availableAxes.Add(AllAxesStringInCurrentLanguage);
							}
							foreach (int axis in SelectedModule.Axes) {
								availableAxes.Add(axis.ToString());
							}
							// When the old axis is not in the new list, the first entry is chosen.
							// With more than one axis, that entry is a localized text rather than
							// a number.
							if (!availableAxes.Contains(SelectedAxis)) {
								SelectedAxis = availableAxes[0];
								FirePropertyChanged("SelectedAxis");
							}
						}
					}
				}
				//will be set in setter above but not when currentModule==Module
				currentModule = moduleName;
				return availableAxes;
			}
		}

		public string SelectedAxis {
			get { return selectedAxis; }
			set {
				selectedAxis = value;
				FirePropertyChanged("SelectedAxis");
			}
		}

		public string GroupButtonCaption {
			get {
				return SelectedChannelsAreGrouped ? Parent.Resources.Strings["UngroupIO"] : Parent.Resources.Strings["GroupIO"];
			}
		}

		public ICommand AddTraceElementCommand {
			get {
				if (addTraceElementCommand == null) {
					addTraceElementCommand = new RelayCommand(o => {
						AddTraceElement();
					},
						o => TraceConfigLoaded);
				}
				return addTraceElementCommand;
			}
		}

		public ICommand RemoveTraceElementCommand {
			get {
				if (removeTraceElementCommand == null) {
					removeTraceElementCommand = new RelayCommand(o => {
						// The command parameter must read as true or false, or bool.Parse throws.
						bool removeAll = bool.Parse(o.ToString());
						RemoveTraceElement(removeAll);
					},
						o => TraceConfigLoaded);
				}
				return removeTraceElementCommand;
			}
		}

		public string AllAxesStringInCurrentLanguage {
			get {
				if (allAxesStringInCurrentLanguage == null) {
					allAxesStringInCurrentLanguage = Parent.Resources.Strings["AllAxes"];
				}
				return allAxesStringInCurrentLanguage;
			}
		}

		public string BaseAxesStringInCurrentLanguage {
			get {
				if (baseAxesStringInCurrentLanguage == null) {
					baseAxesStringInCurrentLanguage = Parent.Resources.Strings["BaseAxes"];
				}
				return baseAxesStringInCurrentLanguage;
			}
		}

		/// <summary>
		/// The base updates the flag and the button caption. Overrides re-read their lists after
		/// calling it.
		/// </summary>
		public virtual void GroupSelectedChannels(bool group) {
			SelectedChannelsAreGrouped = group;
			FirePropertyChanged("GroupButtonCaption");
		}

		public abstract void AddTraceElement();
		public abstract void RemoveTraceElement(bool all);
	}
}
