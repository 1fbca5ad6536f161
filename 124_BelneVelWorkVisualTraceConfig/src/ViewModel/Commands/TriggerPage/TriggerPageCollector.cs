/*
 * Writes the page's selected triggers into a TraceConfiguration. Collect replaces the whole
 * Triggers list, adding one ConfigurationTrigger per adapter instance, or one per adapter that has
 * no instances. CreateConfigurationTrigger turns each adapter's parameter strings into typed
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
	public class TriggerPageCollector : ITraceConfigurationCollector
	{
		#region Fields

		private readonly ITriggerPageViewModel triggerPageViewModel;

		#endregion

		#region Constructors and Destructors

		public TriggerPageCollector([NotNull] ITriggerPageViewModel triggerPageViewModel)
		{
			if (triggerPageViewModel == null) throw new ArgumentNullException(nameof(triggerPageViewModel));
			this.triggerPageViewModel = triggerPageViewModel;
		}

		#endregion

		#region Public Methods and Operators

		public void Collect(DataContracts.Model.Configuration.TraceConfiguration traceConfiguration)
		{
			// An existing Triggers list is reused and emptied, so collecting twice never keeps old
			// entries.
			if (traceConfiguration == null) throw new ArgumentNullException(nameof(traceConfiguration));

			if (traceConfiguration.Triggers == null)
			{
				traceConfiguration.Triggers = new List<ConfigurationTrigger>();
			}

			traceConfiguration.Triggers.Clear();

			var featureTriggers = triggerPageViewModel.GroupedSelectedTriggers.SelectMany(g => g.FeatureTriggerAdapters).ToList();
			// With no selection, the result is an empty, non-null list.
			if (!featureTriggers.Any())
			{
				return;
			}

			foreach (var trigger in featureTriggers)
			{
				// Adapters without a FeatureTrigger have no ID to copy and are left out.
				if (trigger.FeatureTrigger == null)
				{
					continue;
				}

				if (trigger.Instances != null && trigger.Instances.Any())
				{
					foreach (var instance in trigger.Instances)
					{
						// Each instance becomes its own entry named module, "#", instance, so
						// module "M" with instances [1,2] yields "M#1" and "M#2", which share the
						// same ID and parameters.
						traceConfiguration.Triggers.Add(CreateConfigurationTrigger(trigger, string.Format("{0}{1}{2}", trigger.ModuleName, "#", instance)));
					}
				}
				else
				{
					traceConfiguration.Triggers.Add(CreateConfigurationTrigger(trigger, trigger.ModuleName));
				}
			}
		}

		private static ConfigurationTrigger CreateConfigurationTrigger(FeatureTriggerAdapter trigger, string moduleName)
		{
			var configurationTrigger = new ConfigurationTrigger
			{
				ID = trigger.FeatureTrigger.ID,
				ModuleName = moduleName
			};

			if (!string.IsNullOrEmpty(trigger.Param1Name) && !string.IsNullOrEmpty(trigger.Param1Value))
			{
				configurationTrigger.Param1 = Convert.ToInt32(trigger.Param1Value);
				configurationTrigger.Param1Specified = true;
			}

			if (!string.IsNullOrEmpty(trigger.Param2Name) && !string.IsNullOrEmpty(trigger.Param2Value))
			{
				configurationTrigger.Param2 = Convert.ToInt32(trigger.Param2Value);
				configurationTrigger.Param2Specified = true;
			}

			if (!string.IsNullOrEmpty(trigger.Param3Name) && !string.IsNullOrEmpty(trigger.Param3Value))
			{
				configurationTrigger.Param3 = Convert.ToDouble(trigger.Param3Value);
				configurationTrigger.Param3Specified = true;
			}

			if (!string.IsNullOrEmpty(trigger.Param4Name) && !string.IsNullOrEmpty(trigger.Param4Value))
			{
				configurationTrigger.Param4 = Convert.ToDouble(trigger.Param4Value);
				configurationTrigger.Param4Specified = true;
			}

			return configurationTrigger;
		}

		#endregion
	}
}
