/*
 * Walks the user through each entry of the invocation interface's SelectedSetupRequiringItems, one
 * item per page, so that a DTM proxy can be chosen for each. When the step is entered at index 0
 * with a non-empty list, it builds an item-to-device-type-id table, an item-to-ConfigurationState
 * table and a grouping of items that share a device type id under the first item carrying it.
 * ExecuteNext and ExecuteGoBack move currentProcessedItemIndex with SetSuccessor or SetPredecessor
 * and re-enter the step. Each entry shows the current item through ExecuteWizardStep. A choice in
 * the selection control raises an event whose handler, UpdateSelection, stores the proxy, updates
 * the item's state and copies or clears the proxy on the grouped items.
 */
namespace Syritia.Internal.Tci.UI
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Resources;
	using System.Windows.Forms;

	using Syritia.Fdt.Container;
	using Syritia.Tci.FdtConnector;
	using Syritia.Tci.FdtConnector.XmlWrapper;
	using Syritia.Tci.UI;
	using Syritia.Tci.UI.Controls;
	using System.Linq;

	/// <summary>
	/// Dtm selection wizard step class.
	/// </summary>
	public class DtmSelectionWizardStep : AbstractWizardStep, IAbstractWizardStep
	{
		#region Fields

		/// <summary>
		/// Initial capacity of the two readonly lookup tables built in the constructor.
		/// </summary>
		private const int CollectionDefaultSize = 10;

		private readonly ProjectViewControl projectViewControl;
		private readonly DtmSelectionControl dtmSelectionControl;
		private readonly IInvocationInterface invocationInterface;
		private readonly ISyritiaTciFdtConnector syritiaTciFdtConnector;

		/// <summary>
		/// Created on first use by InitializeCombinedDeviceTypeIds and also filled by
		/// UpdateSelection; entries are only added, never replaced, so an item keeps the first
		/// device type id recorded for it.
		/// </summary>
		private IDictionary<IAbstractItem, string> itemToCombinedDeviceTypeIdTable;
		/// <summary>
		/// Created on first use by InitializeConfigurationStateTable; it drives both which page is
		/// shown and which items SetSuccessor and SetPredecessor skip.
		/// </summary>
		private IDictionary<IAbstractItem, ConfigurationState> itemsToConfiguredStateTable;

		/// <summary>
		/// <para>Key:   combined device type id.</para>
		/// <para>Value: the first element in the selection tree the combined device type id occurs in.</para>
		/// </summary>
		private readonly IDictionary<string, IAbstractItem> combinedDeviceTypeIdToFirstElementTable;
		/// <summary>
		/// Key: an item that is a value in combinedDeviceTypeIdToFirstElementTable. Value: the
		/// later items that share one of its device type ids, which receive or lose its proxy in
		/// UpdateAllFollwingElements.
		/// </summary>
		private readonly IDictionary<IAbstractItem, IList<IAbstractItem>> firstElementToFollowingElementsTable;

		private EventAttachStatus dtmSelectionControlEventsAttachStatus;
		/// <summary>
		/// Position in SelectedSetupRequiringItems; it ranges from 0 up to Count, and reaches Count
		/// when SetSuccessor runs past the last item.
		/// </summary>
		private int currentProcessedItemIndex;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the project view control.
		/// </summary>
		public Control LeftControl
		{
			get { return this.projectViewControl; }
		}

		/// <summary>
		/// Gets the DTM selection control.
		/// </summary>
		public Control RightControl
		{
			get { return this.dtmSelectionControl; }
		}

		#endregion Properties

		#region Contructor / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DtmSelectionWizardStep"/> class.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="projectViewControl">The project view control.</param>
		/// <param name="invocationInterface">The invocation interface.</param>
		public DtmSelectionWizardStep(ResourceManager resourceManager, ProjectViewControl projectViewControl, IInvocationInterface invocationInterface, ISyritiaTciFdtConnector syritiaTciFdtConnector)
			: base(resourceManager)
		{
			this.canExecuteNextStep = false;
			this.canExecutePreviousStep = true;
			this.currentProcessedItemIndex = 0;
			this.dtmSelectionControl = new DtmSelectionControl();
			this.combinedDeviceTypeIdToFirstElementTable = new Dictionary<string, IAbstractItem>(CollectionDefaultSize);
			this.firstElementToFollowingElementsTable = new Dictionary<IAbstractItem, IList<IAbstractItem>>(CollectionDefaultSize);

			this.projectViewControl = projectViewControl;
			if (this.projectViewControl == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ProjectViewControl", TraceEventType.Error);
				throw new ArgumentNullException("projectViewControl");
			}

			this.invocationInterface = invocationInterface;
			if (this.invocationInterface == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", TraceEventType.Error);
				throw new ArgumentNullException("invocationInterface");
			}

			this.syritiaTciFdtConnector = syritiaTciFdtConnector;
			if (this.syritiaTciFdtConnector == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SyritiaTciFdtConnector", TraceEventType.Error);
				throw new ArgumentNullException("syritiaTciFdtConnector");
			}

			string descriptionTitle = resourceManager.GetString("DtmSelectionWizardStep_DescriptionTitle");
			string descriptionText = resourceManager.GetString("DtmSelectionWizardStep_DescriptionText");
			this.Initialize(descriptionTitle, descriptionText);
			
			this.AttachDtmSelectionControlEvents();
		}

		#endregion Contructor / Destructor

		#region Methods

		/// <summary>
		/// Performs actions that are required if the wizard step is entered.
		/// </summary>
		/// <param name="isGoBackExecution">Indicates if the new step is entered due to a step back execution</param>
		public override void EnterWizardStep(bool isGoBackExecution)
		{
			// The tables are rebuilt whenever the first item is shown, including when the user
			// returns to it; existing states and ids survive because both initializers only add
			// missing keys.
			if (this.currentProcessedItemIndex == 0)
			{
				// first call and the list is not empty
				if (this.invocationInterface.SelectedSetupRequiringItems.Count > 0)
				{
					this.InitializeCombinedDeviceTypeIds();
					this.InitializeConfigurationStateTable();
					this.InitializeListOfFirstElements();
				}
			}

			// Normal case: the index points at an item, so that item's page is shown.
			if (this.currentProcessedItemIndex < this.invocationInterface.SelectedSetupRequiringItems.Count)
			{
				this.ExecuteWizardStep();
			}
			else
			{
				if (isGoBackExecution)
				{
					// The index equals Count only after SetSuccessor skipped every remaining item;
					// going back then steps to the last item that should be shown. Example: with 3
					// items, index 3 after skipping, SetPredecessor walks back to the nearest item
					// that is a first element, single-selected or in the default state.
					if (this.currentProcessedItemIndex == this.invocationInterface.SelectedSetupRequiringItems.Count && this.invocationInterface.SelectedSetupRequiringItems.Count > 0)
					{
						this.SetPredecessor();
						this.ExecuteWizardStep();
					}
					else
					{
						// An empty list also lands here, so going back with nothing to select
						// leaves this step at once.
						this.OnGoingToPreviousWizardStep();
					}
				}
				else
				{
					// Forward entry with the index at or past Count, including an empty list,
					// finishes the step without showing a page.
					this.OnWizardStepCompleted();
				}
			}
		}

		/// <summary>
		/// Performs execution of the next step.
		/// </summary>
		public override void ExecuteNext()
		{
			// Stays on this step while items remain after the current one; with an empty list
			// Count - 1 is -1, so the step completes.
			if (this.currentProcessedItemIndex < this.invocationInterface.SelectedSetupRequiringItems.Count - 1)
			{
				this.SetSuccessor();
				this.EnterWizardStep();
			}
			else
			{
				this.OnWizardStepCompleted();
			}
		}

		/// <summary>
		/// Performs execution of the previous step.
		/// </summary>
		public override void ExecuteGoBack()
		{
			// Moves within the list until index 0, then hands control to the previous wizard step.
			if (this.currentProcessedItemIndex > 0)
			{
				this.SetPredecessor();
				this.EnterWizardStep();
			}
			else
			{
				this.OnGoingToPreviousWizardStep();
			}
		}

		/// <summary>
		/// Initializes the configuration state table.
		/// </summary>
		private void InitializeConfigurationStateTable()
		{
			IList<IAbstractItem> items = this.invocationInterface.SelectedSetupRequiringItems;
			if (items != null)
			{
				if (this.itemsToConfiguredStateTable == null)
				{
					// Capacity is the item count because every item gets one entry.
					this.itemsToConfiguredStateTable = new Dictionary<IAbstractItem, ConfigurationState>(items.Count);
				}

				foreach (IAbstractItem item in items)
				{
					// add entry to collection if not already available
					if (this.itemsToConfiguredStateTable.ContainsKey(item) == false)
					{
						// New items start unconfigured; items already present keep the state set
						// by earlier selections.
						this.itemsToConfiguredStateTable.Add(item, ConfigurationState.NotConfigured);
					}
				}
			}
		}

		/// <summary>
		/// Initializes the combined device type ids.
		/// </summary>
		private void InitializeCombinedDeviceTypeIds()
		{
			IList<IAbstractItem> items = this.invocationInterface.SelectedSetupRequiringItems;
			if (this.itemToCombinedDeviceTypeIdTable == null)
			{
				// The table is created once and reused, so entries added by UpdateSelection stay
				// across re-initialization.
				this.itemToCombinedDeviceTypeIdTable = new Dictionary<IAbstractItem, string>(items.Count);
			}

			foreach (IAbstractItem item in items)
			{
				IDtmProxy dtmProxy = null;
				IList<string> dtmProxyProductTypes = null;
				// The already selected proxy wins over the first usable one, so a prior choice
				// decides the item's device type id.
				if (item != null && item.SelectedDtmProxy != null)
				{
					dtmProxy = item.SelectedDtmProxy;
				}
				else if (item != null && item.UsableDtmProxies != null && item.UsableDtmProxies.Count > 0)
				{
					dtmProxy = item.UsableDtmProxies[0];
				}

				if (dtmProxy != null)
				{
					// The connector maps a proxy's HashKey to its list of device type ids; only
					// the first id of that list is stored for the item.
					dtmProxyProductTypes = this.syritiaTciFdtConnector.HashKeyToDeviceTypeIdsTable[dtmProxy.HashKey];
				}

				// add entry to collection if not already available
				if (item != null
					&& dtmProxyProductTypes != null
					&& dtmProxyProductTypes.Count > 0
					&& this.itemToCombinedDeviceTypeIdTable.ContainsKey(item) == false)
				{
					this.itemToCombinedDeviceTypeIdTable.Add(item, dtmProxyProductTypes[0]);
				}
			}
		}

		/// <summary>
		/// Initializes the list of first elements.
		/// </summary>
		public void InitializeListOfFirstElements()
		{
			// Both grouping tables are cleared together because they are always filled together
			// below.
			if (this.combinedDeviceTypeIdToFirstElementTable.Count > 0)
			{
				this.combinedDeviceTypeIdToFirstElementTable.Clear();
				this.firstElementToFollowingElementsTable.Clear();
			}

			foreach (IAbstractItem selectedItem in this.invocationInterface.SelectedSetupRequiringItems)
			{
				// Grouping uses the item's first usable proxy, not its selected proxy. For each of
				// its ids, the first id not yet seen makes this item a group head and stops the
				// loop; ids already seen add the item to that head's follower list. Example: A
				// with ids [x] and B with [x] give x to A and A to [B].
				foreach (string combinedDeviceTypeId in this.syritiaTciFdtConnector.HashKeyToDeviceTypeIdsTable[selectedItem.UsableDtmProxies[0].HashKey])
				{
					// check whether the following dtm is the first element in the tree
					if (this.combinedDeviceTypeIdToFirstElementTable.ContainsKey(combinedDeviceTypeId) == false)
					{
						this.combinedDeviceTypeIdToFirstElementTable.Add(combinedDeviceTypeId, selectedItem);
						// The new group head starts with an empty follower list with room for
						// three items.
						this.firstElementToFollowingElementsTable.Add(selectedItem, new List<IAbstractItem>(3));
						break;
					}
					else
					{
						IAbstractItem firstItem = this.combinedDeviceTypeIdToFirstElementTable[combinedDeviceTypeId];
						if (firstItem != null)
						{
							IList<IAbstractItem> equalDtmProxies = this.firstElementToFollowingElementsTable[firstItem];
							if (!equalDtmProxies.Contains(selectedItem))
							{
								equalDtmProxies.Add(selectedItem);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Advances at least once and keeps going past items whose state is none of the three
		/// listed below, for example ConfiguredMultiSelectFollowingElement. If every later item is
		/// skipped, the loop ends with the index equal to Count, which EnterWizardStep treats as
		/// the end.
		/// </summary>
		private void SetSuccessor()
		{
			int progNr = this.invocationInterface.SelectedSetupRequiringItems.Count;
			while (this.currentProcessedItemIndex < progNr)
			{
				this.currentProcessedItemIndex++;
				// The check prevents reading the list at index Count on the last increment.
				if (this.currentProcessedItemIndex < progNr)
				{
					IAbstractItem item = this.invocationInterface.SelectedSetupRequiringItems[this.currentProcessedItemIndex];
					ConfigurationState tmpState;
					// Null items and items without a state entry are skipped as well.
					if (item != null && this.itemsToConfiguredStateTable.TryGetValue(item, out tmpState))
					{
						if (tmpState == ConfigurationState.ConfiguredMultiSelectFirstElement
							|| tmpState == ConfigurationState.ConfiguredSingleSelect
							|| tmpState == default(ConfigurationState))
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirror of SetSuccessor, moving backward; it stops at index 0 even when that item would
		/// be skipped, so index 0 is always shown.
		/// </summary>
		private void SetPredecessor()
		{
			while (this.currentProcessedItemIndex > 0)
			{
				this.currentProcessedItemIndex--;
				IAbstractItem item = this.invocationInterface.SelectedSetupRequiringItems[this.currentProcessedItemIndex];

				ConfigurationState tmpState;
				if (item != null && this.itemsToConfiguredStateTable.TryGetValue(item, out tmpState))
				{
					if (tmpState == ConfigurationState.ConfiguredMultiSelectFirstElement
						|| tmpState == ConfigurationState.ConfiguredSingleSelect
						|| tmpState == default(ConfigurationState))
					{
						break;
					}
				}
			}
		}

		private void ExecuteWizardStep()
		{
			// Completes the step instead of indexing past the list.
			if (this.currentProcessedItemIndex >= this.invocationInterface.SelectedSetupRequiringItems.Count)
			{
				this.OnWizardStepCompleted();
				return;
			}

			IAbstractItem currentItem = this.invocationInterface.SelectedSetupRequiringItems[this.currentProcessedItemIndex];
			ConfigurationState state = this.itemsToConfiguredStateTable[currentItem];
			bool enableNextStepControl;
			bool isForAllInstanceSelectionEnabled;
			// The state decides the two flags passed to the selection control: whether the
			// all-instances choice is offered and whether the next button starts enabled.
			switch (state)
			{
				case ConfigurationState.ConfiguredMultiSelectFirstElement:
					isForAllInstanceSelectionEnabled = false;
					enableNextStepControl = true;
					break;
				case ConfigurationState.NotConfigured:
					isForAllInstanceSelectionEnabled = false;
					enableNextStepControl = true;
					string dtmSignature;
					IAbstractItem firstElement;
					ConfigurationState existingDtmState;
					// An unconfigured item whose group head was chosen for this item alone offers
					// the all-instances option and starts with next disabled.
					if (this.itemToCombinedDeviceTypeIdTable.TryGetValue(currentItem, out dtmSignature)
						&& this.combinedDeviceTypeIdToFirstElementTable.TryGetValue(dtmSignature, out firstElement)
						&& this.itemsToConfiguredStateTable.TryGetValue(firstElement, out existingDtmState)
						&& existingDtmState == ConfigurationState.ConfiguredSingleSelect)
					{
						isForAllInstanceSelectionEnabled = true;
						enableNextStepControl = false;
					}
					break;
				case ConfigurationState.ConfiguredSingleSelect:
					isForAllInstanceSelectionEnabled = true;
					enableNextStepControl = false;
					string dtmProxysignature;
					IAbstractItem firstOccurenceElement;
					// A single-selected item also offers the all-instances option; next starts
					// enabled only when this item is the head of its device type group.
					if (this.itemToCombinedDeviceTypeIdTable.TryGetValue(currentItem, out dtmProxysignature)
						&& this.combinedDeviceTypeIdToFirstElementTable.TryGetValue(dtmProxysignature, out firstOccurenceElement)
						&& currentItem == firstOccurenceElement)
					{
						isForAllInstanceSelectionEnabled = true;
						enableNextStepControl = true;
					}
					break;
				// Followers that got their proxy from a multi-select head offer neither option;
				// SetSuccessor and SetPredecessor skip them anyway.
				case ConfigurationState.ConfiguredMultiSelectFollowingElement:
					isForAllInstanceSelectionEnabled = false;
					enableNextStepControl = false;
					break;
				default:
					isForAllInstanceSelectionEnabled = false;
					enableNextStepControl = true;
					break;
			}

			// The flags are passed to the selection control before both panels are enabled and
			// brought to the front.
			this.dtmSelectionControl.Initialize(currentItem, isForAllInstanceSelectionEnabled, enableNextStepControl);

			this.EnableControl(this.projectViewControl);
			this.EnableControl(this.dtmSelectionControl);
			this.projectViewControl.BringToFront();
			this.dtmSelectionControl.BringToFront();
		}

		/// <summary>
		/// Updates the selection.
		/// </summary>
		/// <param name="selectedDtmProxy">The selected Dtm Proxy.</param>
		private void UpdateSelection(IDtmProxy selectedDtmProxy, bool selectDtmForAllInstances)
		{
			IAbstractItem selectedItem;
			IList<string> dtmSignature = null;
			IList<IAbstractItem> followingItems = null;
			bool enableNextStepControl = false;

			if (selectedDtmProxy != null)
			{
				// The device type ids of the newly chosen proxy; without a proxy the list stays
				// null and nothing below changes except the tree and button state.
				dtmSignature = this.syritiaTciFdtConnector.HashKeyToDeviceTypeIdsTable[selectedDtmProxy.HashKey];
			}
			selectedItem = this.invocationInterface.SelectedSetupRequiringItems[this.currentProcessedItemIndex];
			if (selectedItem != null && dtmSignature != null && dtmSignature.Count > 0)
			{
				// An existing mapping is kept even if the new proxy has a different first id.
				if (!this.itemToCombinedDeviceTypeIdTable.ContainsKey(selectedItem))
				{
					this.itemToCombinedDeviceTypeIdTable.Add(selectedItem, dtmSignature[0]);
				}

				// The proxy must be set before UpdateElement, which derives the state from it, and
				// UpdateAllFollwingElements then copies it from the item to its followers.
				selectedItem.SelectedDtmProxy = selectedDtmProxy;
				this.UpdateElement(selectedItem, selectDtmForAllInstances);
				followingItems = this.UpdateAllFollwingElements(selectedItem);
				enableNextStepControl = true;
			}

			// followingItems is null when nothing was applied, so the tree is updated for the
			// current item only; the next button is enabled only when a proxy with device type ids
			// was stored.
			this.projectViewControl.UpdateTree(selectedItem, followingItems);
			this.OnNextStepButtonStatusChanging(enableNextStepControl);
		}

		/// <summary>
		/// Updates the state of the configuration.
		/// </summary>
		/// <param name="item">The updating item.</param>
		/// <param name="selectDtmForAllInstances">Indicates if the selection shall be applied for all inststances of a device type</param>
		private void UpdateElement(IAbstractItem item, bool selectDtmForAllInstances)
		{
			// Mapping: proxy set with all-instances gives ConfiguredMultiSelectFirstElement, proxy
			// set without it gives ConfiguredSingleSelect, no proxy gives NotConfigured.
			ConfigurationState newState;
			if (item.SelectedDtmProxy != null)
			{
				if (selectDtmForAllInstances)
				{
					newState = ConfigurationState.ConfiguredMultiSelectFirstElement;
				}
				else
				{
					newState = ConfigurationState.ConfiguredSingleSelect;
				}
			}
			else
			{
				newState = ConfigurationState.NotConfigured;
			}

			this.itemsToConfiguredStateTable[item] = newState;
		}

		/// <summary>
		/// updates the state of the  remaining items, which are equal concerning to the dtm
		/// </summary>
		/// <param name="selectedItem">selected item</param>
		/// <returns>list of all  remaining items, which are equal concerning to the dtm</returns>
		private IList<IAbstractItem> UpdateAllFollwingElements(IAbstractItem selectedItem)
		{
			IList<IAbstractItem> followingItems;
			IList<IAbstractItem> returningItems = new List<IAbstractItem>(5);

			// Only group heads have followers; for any other item the returned list is empty.
			if (this.firstElementToFollowingElementsTable.TryGetValue(selectedItem, out followingItems))
			{
				ConfigurationState currentConfiguredState = this.itemsToConfiguredStateTable[selectedItem];

				foreach (IAbstractItem followingElement in followingItems)
				{
					ConfigurationState followingElementConfiguredState = this.itemsToConfiguredStateTable[followingElement];
					switch (currentConfiguredState)
					{
						// Multi-select copies the head's proxy to every follower and marks it as a
						// follower, so navigation skips it; these followers are returned for the
						// tree update.
						case ConfigurationState.ConfiguredMultiSelectFirstElement:
							followingElementConfiguredState = ConfigurationState.ConfiguredMultiSelectFollowingElement;
							followingElement.SelectedDtmProxy = selectedItem.SelectedDtmProxy;
							returningItems.Add(followingElement);
							break;
						case ConfigurationState.ConfiguredSingleSelect:
							// Switching the head to single select or no selection undoes earlier
							// copies: followers are reset and cleared unless they were
							// single-selected on their own.
							if (followingElementConfiguredState != ConfigurationState.ConfiguredSingleSelect)
							{
								followingElementConfiguredState = ConfigurationState.NotConfigured;
								followingElement.SelectedDtmProxy = null;
							}
							break;
						case ConfigurationState.NotConfigured:
							if (followingElementConfiguredState != ConfigurationState.ConfiguredSingleSelect)
							{
								followingElementConfiguredState = ConfigurationState.NotConfigured;
								followingElement.SelectedDtmProxy = null;
							}
							break;
						// A group head is never stored in the follower state, so reaching this
						// case is treated as an invalid argument.
						case ConfigurationState.ConfiguredMultiSelectFollowingElement:
							// must not be first 
							throw new ArgumentException();
					}

					// The switch changes only the local copy, so the new state must be written
					// back here.
					this.itemsToConfiguredStateTable[followingElement] = followingElementConfiguredState;
				}
			}

			return returningItems;
		}

		#region Events

		private void AttachDtmSelectionControlEvents()
		{
			// The status flag keeps the handler from being attached more than once.
			if (this.dtmSelectionControlEventsAttachStatus == EventAttachStatus.NoEventsAttached)
			{
				this.dtmSelectionControl.SelectionInformationChanged += new EventHandler<SelectionInformationChangedEventArgs>(this.dtmSelectionControl_SelectionInformationChanged);
				this.dtmSelectionControlEventsAttachStatus = EventAttachStatus.EventsAttached;
			}
		}

		private void DetachDtmSelectionControlEvents()
		{
			if (this.dtmSelectionControlEventsAttachStatus == EventAttachStatus.EventsAttached)
			{
				this.dtmSelectionControl.SelectionInformationChanged -= new EventHandler<SelectionInformationChangedEventArgs>(this.dtmSelectionControl_SelectionInformationChanged);

				this.dtmSelectionControlEventsAttachStatus = EventAttachStatus.NoEventsAttached;
			}
		}

		private void dtmSelectionControl_SelectionInformationChanged(object sender, SelectionInformationChangedEventArgs e)
		{
			// Passes the chosen proxy and the all-instances flag from the control's event
			// arguments.
			UpdateSelection(e.SelectedDtmProxy, e.SelectDtmForAllInstances);
		}

		#endregion Events

		#endregion Methods
	}
}
