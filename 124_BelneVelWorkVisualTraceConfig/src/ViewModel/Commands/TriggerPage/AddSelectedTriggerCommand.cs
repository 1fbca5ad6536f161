/*
 * Adds the trigger picked in the available-trigger list to the page's grouped selection. Execute
 * sends the pick down one of two paths: a trigger without instances gets a single clone, and a
 * trigger with instances gets one clone per chosen instance. When trigger limitation is on, it
 * first drops instances already held by other triggers of the same module and reports this through
 * a modal box and a log entry. Each clone takes its parameter values from the page view model at
 * the moment it is cloned. A successful add sets ConfigChanged on the parent view model when one
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.Util;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
	public class AddSelectedTriggerCommand : ParameterlessCommandBase
	{
		#region Fields

		/// <summary>
		/// Supplies the current selection, the parameter inputs, the limitation flag and the
		/// grouped selection that this command extends.
		/// </summary>
		private readonly ITriggerPageViewModel triggerPageViewModel;
		private readonly ICloner cloner;
		private readonly IIndexedResourceAccessor resourceAccessor;
		private readonly IDialogService dialogService;

		#endregion

		#region Constructors and Destructors

		public AddSelectedTriggerCommand([NotNull] ITriggerPageViewModel triggerPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
		{
			if (triggerPageViewModel == null) throw new ArgumentNullException(nameof(triggerPageViewModel));
			if (traceConfigurationServiceProvider == null) throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));

			this.triggerPageViewModel = triggerPageViewModel;
			// The cloner, resource accessor and dialog service are fetched once here and reused by
			// every Execute.
			cloner = traceConfigurationServiceProvider.GetService<ICloner>(null);
			resourceAccessor = traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>(null);
			dialogService = traceConfigurationServiceProvider.GetService<IDialogService>(null);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only checks whether something is selected; limitation conflicts are found and reported
		/// inside Execute.
		/// </summary>
		public override bool CanExecute()
		{
			return triggerPageViewModel.SelectedAvailableFeatureTrigger != null;
		}

		public override void Execute()
		{
			var selectedFeatureTrigger = triggerPageViewModel.SelectedAvailableFeatureTrigger;
			// True when the selected trigger's instance list is empty; that case takes the
			// instanceless path below.
			var selectedFeatureTriggerHasInstances = !selectedFeatureTrigger.Instances.Any();
			// Flattens every group and keeps the selected triggers of the picked trigger's module,
			// whatever their name; the next query narrows these to triggers with a different name.
			var sameModuleTriggers = triggerPageViewModel.GroupedSelectedTriggers.SelectMany(groupedTrigger => groupedTrigger.FeatureTriggerAdapters)
				.Where(trigger => trigger.ModuleName == selectedFeatureTrigger.ModuleName)
				.ToList();
			var otherTriggersThanSelectedOfSameModule = sameModuleTriggers.Where(trigger => trigger.Name != selectedFeatureTrigger.Name)
				.ToList();

			if (selectedFeatureTriggerHasInstances)
			{
				HandleInstancelessTrigger(otherTriggersThanSelectedOfSameModule, selectedFeatureTrigger);
				return;
			}

			List<int> triggerInstancesToSelect;
			// With limitation on, instances held by conflicting triggers of the module are dropped
			// and reported; an empty result means nothing is added and ConfigChanged is left as it
			// was.
			if (triggerPageViewModel.IsTriggerLimitationActive)
			{
				triggerInstancesToSelect = GetSelectableInstancesConsideringTriggerLimitation(selectedFeatureTrigger, sameModuleTriggers, otherTriggersThanSelectedOfSameModule).ToList();
				if (!triggerInstancesToSelect.Any())
				{
					return;
				}
			}
			else
			{
				triggerInstancesToSelect = selectedFeatureTrigger.Instances;
				if (!triggerInstancesToSelect.Any())
				{
					return;
				}
			}

			// Makes one clone per instance, each holding a single-element instance list; instances
			// 1 and 3 yield two adapters holding [1] and [3].
			var featureTriggersToAdd = new List<FeatureTriggerAdapter>();
			foreach (var instance in triggerInstancesToSelect)
			{
				var newTrigger = CloneTriggerAndSetParameters(triggerPageViewModel, cloner);
				newTrigger.Instances = new List<int>
				{
					instance
				};
				featureTriggersToAdd.Add(newTrigger);
			}

			// All clones are added through the helper in one call, and only after that is the
			// config marked changed.
			TriggerPageCommandHelper.AddFeatureTriggersToGroupedSelectedTriggers(triggerPageViewModel, featureTriggersToAdd);
			SetConfigChanged(triggerPageViewModel.Parent);
		}

		/// <summary>
		/// Shows a modal OK box, then logs the same message key under "General". Only Information
		/// and Warning are accepted; any other symbol throws NotSupportedException after the box
		/// has already been shown.
		/// </summary>
		private static void ShowTriggerLimitationMessage(IDialogService dialogService, IIndexedResourceAccessor resourceAccessor, 
			string headerKey, MessageBoxSymbol severitySymbol, string messageKey, params object[] messageParameters)
		{
			dialogService.ModalMessageBox(resourceAccessor, headerKey, severitySymbol, MessageBoxButtons.Ok, messageKey, messageParameters);
			switch (severitySymbol)
			{
				case MessageBoxSymbol.Information:
					MessageLogger.WriteInfo("General", messageKey, null, messageParameters);
					break;
				case MessageBoxSymbol.Warning:
					MessageLogger.WriteWarning("General", messageKey, null, messageParameters);
					break;
				default:
					throw new NotSupportedException("Only warnings or informations are supported messages");
			}
		}

		/// <summary>
		/// Clones the currently selected available trigger rather than a passed-in one, then copies
		/// the page's parameter inputs onto it; an empty or null input becomes "0".
		/// </summary>
		private static FeatureTriggerAdapter CloneTriggerAndSetParameters(ITriggerPageViewModel triggerPageViewModel, ICloner cloner)
		{
			var newTrigger = cloner.Clone(triggerPageViewModel.SelectedAvailableFeatureTrigger);
			
			// When the trigger shows parameter channels, Param1 comes from the channel field and
			// everything from the first colon on is cut off, so "12:Label" becomes "12"; otherwise
			// the plain Param1 field is used unchanged.
			var paramValue = newTrigger.ShowParameterChannels ? triggerPageViewModel.Param1ChannelValue : triggerPageViewModel.Param1Value;
			if (newTrigger.ShowParameterChannels && paramValue != null && paramValue.Contains(":"))
			{
				paramValue = paramValue.Substring(0, paramValue.IndexOf(':'));
			}

			newTrigger.Param1Value = string.IsNullOrEmpty(paramValue) ? "0" : paramValue;
			newTrigger.Param2Value = string.IsNullOrEmpty(triggerPageViewModel.Param2Value) ? "0" : triggerPageViewModel.Param2Value;
			newTrigger.Param3Value = string.IsNullOrEmpty(triggerPageViewModel.Param3Value) ? "0" : triggerPageViewModel.Param3Value;
			newTrigger.Param4Value = string.IsNullOrEmpty(triggerPageViewModel.Param4Value) ? "0" : triggerPageViewModel.Param4Value;

			return newTrigger;
		}

		/// <summary>
		/// Parent may be null, and then nothing is marked.
		/// </summary>
		private static void SetConfigChanged(ITraceConfigurationViewModel traceConfigurationViewModel)
		{
			if (traceConfigurationViewModel != null)
			{
				traceConfigurationViewModel.ConfigChanged = true;
			}
		}

		/// <summary>
		/// Returns the picked trigger's instances that no conflicting trigger of the same module
		/// already holds. Same-name selections conflict only on instances outside the picked
		/// trigger's own list, while other-name selections conflict on all their instances.
		/// Example: picked T has [1,2,3], U holds [3] and another T holds [2,5]; the conflicts are
		/// [5,3], so [1,2] is returned and an information box lists 3.
		/// </summary>
		private IEnumerable<int> GetSelectableInstancesConsideringTriggerLimitation(FeatureTriggerAdapter selectedFeatureTrigger, IEnumerable<FeatureTriggerAdapter> triggersAlreadySelectedOfSameModule,
			IEnumerable<FeatureTriggerAdapter> otherTriggersThanSelectedOfSameModule)
		{
			var instances = selectedFeatureTrigger.Instances;

			var triggersOfSameTypeInstancesAlreadySelected = triggersAlreadySelectedOfSameModule.Where(trigger => trigger.Name == selectedFeatureTrigger.Name)
				.SelectMany(trigger => trigger.Instances)
				.Except(instances)
				.ToList();
			var otherTriggerInstancesAlreadySelected = otherTriggersThanSelectedOfSameModule.SelectMany(t => t.Instances).ToList();
			var alreadySelectedInstances = triggersOfSameTypeInstancesAlreadySelected.Union(otherTriggerInstancesAlreadySelected).ToList();
			var instancesToSelect = instances.Except(alreadySelectedInstances).ToList();
			// When nothing is left, a warning naming the module is shown and the empty list is
			// returned, which makes Execute stop.
			if (!instancesToSelect.Any())
			{
				ShowTriggerLimitationMessage(dialogService, resourceAccessor, Constants.TriggerInstancesCouldNotBeAddedHeader, MessageBoxSymbol.Warning,
					Constants.NoTriggerInstanceCouldBeAddedMessage, selectedFeatureTrigger.ModuleName);
				return instancesToSelect;
			}

			// The blocked instances are formatted with the invariant culture and joined as, for
			// example, "3" or "3, 4" for the information message.
			var selectedInstances = alreadySelectedInstances.Intersect(selectedFeatureTrigger.Instances)
				.Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray();
			if (selectedInstances.Any())
			{
				var selectedInstancesString = string.Join(", ", selectedInstances);

				ShowTriggerLimitationMessage(dialogService, resourceAccessor, Constants.TriggerInstancesCouldNotBeAddedHeader, MessageBoxSymbol.Information,
					Constants.SomeTriggerInstancesCouldNotBeAddedMessage, selectedInstancesString);
			}
			return instancesToSelect;
		}

		/// <summary>
		/// Under limitation, an instanceless trigger is refused when any differently named trigger
		/// of the same module is already selected. Otherwise a single clone with the page's
		/// parameters is added and the config is marked changed.
		/// </summary>
		private void HandleInstancelessTrigger(IEnumerable<FeatureTriggerAdapter> otherTriggersThanSelectedOfSameModule, FeatureTriggerAdapter selectedFeatureTrigger)
		{
			if (triggerPageViewModel.IsTriggerLimitationActive && otherTriggersThanSelectedOfSameModule.Any())
			{
				ShowTriggerLimitationMessage(dialogService, resourceAccessor, Constants.TriggerCouldNotBeSelectedHeader,
					MessageBoxSymbol.Warning, Constants.TriggerCouldNotBeSelectedMessage, 
					selectedFeatureTrigger.Name, selectedFeatureTrigger.ModuleName);
			}
			else
			{
				var newTrigger = CloneTriggerAndSetParameters(triggerPageViewModel, cloner);
				TriggerPageCommandHelper.AddFeatureTriggerToGroupedSelectedTriggers(triggerPageViewModel, newTrigger);
				SetConfigChanged(triggerPageViewModel.Parent);
			}
		}

		#endregion
	}
}
