using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Properties.Editors.ProcessSequence.Models;
using LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers;
using LanviTix.Properties.Properties;
using LanviTix.Utils.Disposables;
using TelveVo.UX.Shared;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace LanviTix.Properties.Editors.ProcessSequence.PropertyResolvers
{
	/// <summary>
	/// Bundles a process sequence element's parameters of a stack into a property box that
	/// provides those parameters as properties, so that they can be shown in the property tab
	/// </summary>
	public class ActionPropertyBox : ProcessSequenceElementPropertyBox
	{
		public ActionPropertyBox(IAction action, bool noGrouping) :
			base(action, noGrouping)
		{
		}

		public override string GroupName => Resources.Action;
	}

	/// <summary>
	/// Resolver class for processsequence element parameters to be shown in the property tab
	/// </summary>
	[Export(typeof(IPropertyResolver))]
	public class ActionPropertyResolver : IPropertyResolver
	{
		#region Properties
		/// <summary>
		/// Never assigned, so every resolver here keeps the default priority of zero.
		/// </summary>
		public int Priority { get; }
		#endregion

		#region Methods

		public bool CanHandle(object selectedObject)
		{
			// Only ActionWrapper is handled; a raw IAction is not, which is why the editors wrap
			// what they select.
			return selectedObject is ActionWrapper;
		}

		public IPropertyBox GetProperties(object selectedObject)
		{
			return new ActionPropertyBox((selectedObject as ActionWrapper).Model, false);
		}
		#endregion
	}


	/// <summary>
	/// Bundles a process sequence element's parameters of a stack into a property box that
	/// provides those parameters as properties, so that they can be shown in the property tab
	/// </summary>
	public class ConditionPropertyBox : ProcessSequenceElementPropertyBox
	{
		public ConditionPropertyBox(ICondition condition, bool noGrouping) :
			base(condition, noGrouping)
		{
		}

		public override string GroupName => Resources.Condition;
	}

	/// <summary>
	/// Resolver class for processsequence element parameters to be shown in the property tab
	/// </summary>
	[Export(typeof(IPropertyResolver))]
	public class ConditionPropertyResolver : IPropertyResolver
	{
		#region Properties
		public int Priority { get; }
		#endregion

		#region Methods

		public bool CanHandle(object selectedObject)
		{
			return selectedObject is ConditionWrapper;
		}

		public IPropertyBox GetProperties(object selectedObject)
		{
			return new ConditionPropertyBox((selectedObject as ConditionWrapper).Model, false);
		}
		#endregion
	}

	/// <summary>
	/// Bundles a process sequence element's parameters of a stack into a property box that
	/// provides those parameters as properties, so that they can be shown in the property tab
	/// </summary>
	public class ProcessPropertyBox : ProcessSequenceElementPropertyBox
	{
		public ProcessPropertyBox(IProcess process, bool noGrouping) :
			base(process, noGrouping)
		{
		}

		public override string GroupName => Resources.Process;
	}

	/// <summary>
	/// Resolver class for processsequence element parameters to be shown in the property tab
	/// </summary>
	[Export(typeof(IPropertyResolver))]
	public class ProcessPropertyResolver : IPropertyResolver
	{
		#region Properties
		public int Priority { get; }
		#endregion

		#region Methods

		public bool CanHandle(object selectedObject)
		{
			return selectedObject is ProcessWrapper;
		}

		public IPropertyBox GetProperties(object selectedObject)
		{
			return new ProcessPropertyBox((selectedObject as ProcessWrapper).Model, false);
		}
		#endregion
	}

	/// <summary>
	/// Bundles a process sequence element's parameters of a stack into a property box that
	/// provides those parameters as properties, so that they can be shown in the property tab
	/// </summary>
	public class ProcessSequenceElementPropertyBox : Disposable, IPropertyBox
	{
		public static readonly string ProcessSequenceElementDisplayNameKey = "ProcessSequenceElementDisplayName";
		public static readonly string ProcessSequenceElementUidKey = "ProcessSequenceElementUid";

		private readonly bool noGrouping;
		private readonly IProcessSequenceElementWithParameters processSequenceElement;
		private readonly IList<PropertyDescriptor> properties;

		protected ProcessSequenceElementPropertyBox(IProcessSequenceElementWithParameters processSequenceElement, bool noGrouping)
		{
			// A null element leaves every field unset and subscribes to nothing.
			if (processSequenceElement == null)
				return;

			this.processSequenceElement = processSequenceElement;
			this.noGrouping = noGrouping;
			// Filled on each GetProperties call and used afterwards to push model changes back to
			// the matching descriptors.
			properties = new List<PropertyDescriptor>();

			processSequenceElement.PropertyChanged += OnModelProcessSequenceElementChanged;
			foreach (PropertyDescriptor modelParameter in processSequenceElement.Parameters)
			{
				// Listens to the model's own parameters so changes made elsewhere reach the shown
				// descriptors.
				modelParameter.PropertyChanged += OnModelParameterPropertyChanged;
			}
		}

		public event EventHandler PropertyCollectionChanged;

		public IEnumerable<IPropertyDescriptor> GetProperties()
		{
			// Handlers from an earlier call are removed before the list is rebuilt, so a
			// descriptor never ends up with two handlers.
			UnregisterProperties();
			properties.Clear();

			// Create the ProcessSequenceElement property
			var processSequenceElementDisplayName = new PropertyDescriptor(ProcessSequenceElementDisplayNameKey, typeof(string))
			{
				DisplayName = Resources.Name,
				Value = processSequenceElement.DisplayName,
				Group = !noGrouping ? GroupName : null,
				IsReadOnly = !processSequenceElement.IsDisplayNameEditable,
				IsVisible = processSequenceElement.IsDisplayNameVisible,
				Description = processSequenceElement.Description
			};
			processSequenceElementDisplayName.PropertyChanged += OnPropertyDisplayNameChanged;
			properties.Add(processSequenceElementDisplayName);

			// Create the Uid property
			var processSequenceElementUid = new PropertyDescriptor(ProcessSequenceElementUidKey, typeof(string))
			{
				DisplayName = Resources.Id,
				Value = processSequenceElement.Id,
				Group = !noGrouping ? GroupName : null,
				IsReadOnly = true,
				IsVisible = false
			};
			// Kept in the list, though hidden, so that an Id change on the model has a descriptor
			// to update.
			properties.Add(processSequenceElementUid);


			// Create the ProcessSequenceElement properties
			foreach (PropertyDescriptor modelParameter in processSequenceElement.Parameters)
			{
				// The model's parameter descriptors are handed out as they are, not copied, with
				// group and category set on them in place.
				properties.Add((PropertyDescriptor)AdaptParameterProperty(modelParameter));
			}

			return properties;
		}

		public virtual string GroupName { get; set; }

		protected override void DisposeUnmanagedResources()
		{
			processSequenceElement.PropertyChanged -= OnModelProcessSequenceElementChanged;
			foreach (PropertyDescriptor modelParameter in processSequenceElement.Parameters)
			{
				modelParameter.PropertyChanged -= OnModelParameterPropertyChanged;
			}

			UnregisterProperties();

			base.DisposeUnmanagedResources();
		}

		private AdaptablePropertyDescriptor AdaptParameterProperty(AdaptablePropertyDescriptor parameter)
		{
			parameter.Group = !noGrouping ? GroupName : null;
			parameter.Category = Resources.Parameter;
			// Carries edits made in the property tab back to the model parameter with the same
			// Name.
			parameter.PropertyChanged += OnParameterPropertyChanged;
			return parameter;
		}

		private void OnModelParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyDescriptor modelParameter = sender as PropertyDescriptor;
			if (modelParameter == null || e == null)
			{
				return;
			}

			// Only Value changes are passed on; changes to other descriptor properties are
			// ignored.
			if (e.PropertyName == nameof(modelParameter.Value))
			{
				SetPropertyAfterModelChange(properties.FirstOrDefault(x => x.Name == modelParameter.Name), modelParameter.Value);
			}
		}

		private void OnModelProcessSequenceElementChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is IProcessSequenceElementWithParameters modelElement) || e == null)
			{
				return;
			}

			if (e.PropertyName == nameof(modelElement.DisplayName))
			{
				SetPropertyAfterModelChange(
					properties.FirstOrDefault(x => x.Name == ProcessSequenceElementDisplayNameKey),
					modelElement.DisplayName);
			}

			if (e.PropertyName == nameof(modelElement.Id))
			{
				SetPropertyAfterModelChange(
					properties.FirstOrDefault(x => x.Name == ProcessSequenceElementUidKey),
					modelElement.Id);
			}

		}

		private void OnParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyDescriptor prop = sender as PropertyDescriptor;
			if (prop == null || e.PropertyName != nameof(prop.Value))
			{
				return;
			}

			// Set value in model
			PropertyDescriptor modelParameter = processSequenceElement.Parameters.FirstOrDefault(x => x.Name == prop.Name);
			// The inequality check breaks the loop between this handler and
			// OnModelParameterPropertyChanged, each of which would otherwise set the other's value
			// again.
			if (modelParameter != null && prop.Value != modelParameter.Value)
			{
				modelParameter.Value = prop.Value;
			}
		}

		private void OnPropertyDisplayNameChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyDescriptor prop = sender as PropertyDescriptor;
			if (prop == null || e == null || e.PropertyName != nameof(prop.Value))
			{
				return;
			}
			// A cleared name field becomes an empty string, so the model never gets a null display
			// name from here.
			string newVal = (string) prop.Value ?? string.Empty;

			if (newVal != processSequenceElement.DisplayName)
			{
				processSequenceElement.DisplayName = newVal;
			}
		}

		private void SetPropertyAfterModelChange(IPropertyDescriptor property, object modelValue)
		{
			// The inequality check stops a value that came from the property tab from being
			// written back to its own source.
			if (property != null && property.Value != modelValue)
			{
				property.Value = modelValue;
			}
		}

		private void UnregisterProperties()
		{
			properties.ForEach(x => x.PropertyChanged -= OnParameterPropertyChanged);
			if (properties.Any(x => x.Name == ProcessSequenceElementDisplayNameKey))
			{
				properties.FirstOrDefault(x => x.Name == ProcessSequenceElementDisplayNameKey).PropertyChanged -= OnPropertyDisplayNameChanged;
			}

		}
	}

	/// <summary>
	/// Bundles a process sequence element's parameters of a stack into a property box that
	/// provides those parameters as properties, so that they can be shown in the property tab
	/// </summary>
	public class StepPropertyBox : ProcessSequenceElementPropertyBox
	{
		public StepPropertyBox(IStep step, bool noGrouping) :
			base(step, noGrouping)
		{
		}

		public override string GroupName => Resources.ProcessStep;
	}

	/// <summary>
	/// Resolver class for processsequence element parameters to be shown in the property tab
	/// </summary>
	[Export(typeof(IPropertyResolver))]
	public class StepPropertyResolver : IPropertyResolver
	{
		#region Properties
		public int Priority { get; }
		#endregion

		#region Methods

		public bool CanHandle(object selectedObject)
		{
			return selectedObject is StepWrapper;
		}

		public IPropertyBox GetProperties(object selectedObject)
		{
			return new StepPropertyBox((selectedObject as StepWrapper).Model, false);
		}
		#endregion
	}
}
