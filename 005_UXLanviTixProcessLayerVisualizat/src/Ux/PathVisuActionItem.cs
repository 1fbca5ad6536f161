/*
 * A ribbon menu tool whose toggle items mirror the visible properties in the path visualizer
 * manipulator's settings. MenuItems builds the items lazily, and each item reads and writes the
 * matching property by name. While teaching or a simulation is active, the items are moved into
 * _itemsCache, leaving the menu empty and showing the disabled tooltip. They are moved back only
 * when both have ended. Teaching state arrives through event-aggregator messages, and simulation
 * state arrives through the simulation's started and reset events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using UX.LanviTix.ProcessLayer.Visualization3D.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;


namespace UX.LanviTix.ProcessLayer.Visualization3D.Ux
{
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
	public partial class PathVisuActionItem : ActionItem, IMenuToolCommand, IRibbonToolCommand, IHandle<ActionItemExecutedMessage>, IHandle<TeachingStartedMessage>, IHandle<TeachingStoppedMessage>
	{
		public static readonly string actionID = "PathSettingsActionItem";

		/// <summary>
		/// Holds the menu items while the menu is disabled; it is emptied again when they are
		/// restored.
		/// </summary>
		private readonly List<MenuItemBase> _itemsCache = new List<MenuItemBase>();

		private bool _isChecked;
		private ObservableCollection<MenuItemBase> _items;
		/// <summary>
		/// Together with _teachingIsActive, this decides whether the menu may be shown. Each flag
		/// is changed only by its own start and stop handlers.
		/// </summary>
		private bool _simulationIsRunning;
		private bool _teachingIsActive;
		/// <summary>
		/// Filled by PathVisualizerManipulator on its first successful lookup; while it is null,
		/// every read queries the container again.
		/// </summary>
		private IPathVisualizer         pathVisualizerManipulator;

		public PathVisuActionItem() : base(
			actionId:              actionID,
			text:                  Properties.Resources.PathVisualization,
			description:           null,
			executedUserAction:    null,
			cssClass:              nameof(ButtonType.MenuTool),
		                     requiresConfiguration: true,
		                     requiresLicense: true)
		{
			canExecute = () => true;
			AttachTo   = "Execute";

			// Tooltip
			ToolTipVisibility          = Visibility.Visible;
			ToolTipHeader              = Properties.Resources.PathVisualization;
			ToolTipContent             = Properties.Resources.PathVisuKindTooltipContent;
			ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
			ToolTipFooterSeparatorVisibility = Visibility.Collapsed;

			ToolSize = ToolSizingMode.Big;

			// The subscription is what delivers the teaching and executed messages to the Handle
			// methods below.
			EventMng.Subscribe(this);

			var simulation = IoC.Get<IApplication>().Simulation;
			simulation.SimulationStarted += SimulationStarted;
			simulation.SimulationReset   += SimulationReset;
		}

		public void Handle(ActionItemExecutedMessage message) => EvaluateCanExecute();

		public void Handle(TeachingStartedMessage message)
		{
			if (_teachingIsActive == false)
			{
				_teachingIsActive = true;
				DisableMenu();
				// Turns every settings property off, hidden ones included, each time teaching
				// starts while it was inactive.
				PathVisualizerManipulator.Settings.Properties.ForEach(x => { x.Value = false; });
			}
		}

		public void Handle(TeachingStoppedMessage message)
		{
			if (_teachingIsActive)
			{
				_teachingIsActive = false;
				ReEnableMenu();
			}
		}

#region IMenuToolCommand Members

		public MenuItemBase SelectedMenuItem { get; set; }

		public ObservableCollection<MenuItemBase> MenuItems
		{
			get
			{
				// Built once, on the first read. Properties that become visible later are not
				// added.
				if (_items == null)
				{
					_items = new System.Collections.ObjectModel.ObservableCollection<MenuItemBase>();
					PathVisualizerManipulator.Settings.Properties.ForEach(x =>
					{
						if (x.IsVisible)
						{
							// Only spaces are replaced: a property named "Tool Path" gives the id
							// "PathVisuTool_PathItem".
							var item = CreateMenuItemBase("PathVisu" + x.Name.Replace(' ', '_') + "Item", x.Name, x);
							_items.Add(item);
						}
					});
				}

				return _items;
			}
		}

		public ButtonType MenuToolButtonType => ButtonType.MenuTool;

		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				EventMng.Publish(new ActionItemExecutingMessage(this));
				_isChecked = value;
				NotifyOfPropertyChange(nameof(IsChecked));
				EventMng.Publish(new ActionItemExecutedMessage(this));
			}
		}

#endregion IMenuToolCommand Members

		// get a pathVisualizerManipulator
		public IPathVisualizer PathVisualizerManipulator =>
			pathVisualizerManipulator ??= IoC.GetAll<TelveVo.Create3D.IManipulator>()
					.FirstOrDefault(x => x is PathVisualizerManipulator) as IPathVisualizer;

		/// <summary>
		/// The item keeps only the property's name. Each toggle looks up the current settings
		/// property by that name, and First requires that such a property exists.
		/// </summary>
		private MenuItemBase CreateMenuItemBase(string id, string translatedText, IProperty property)
		{
			var menuItemBase = new MenuItemBase(id, translatedText, null, this);


			if (String.IsNullOrEmpty(property.Description) == false)
			{
				menuItemBase.ToolTipHeader  = property.Name;
				menuItemBase.ToolTipContent = property.Description;
			}

			// Writes are wrapped in executing and executed messages; this class also handles the
			// executed message and so re-evaluates CanExecute.
			menuItemBase.SetToggleState = value =>
			{
				EventMng.Publish(new ActionItemExecutingMessage(this));

				SelectedMenuItem = menuItemBase;
				PathVisualizerManipulator.Settings.Properties.First(x => x.Name == property.Name)
					.Value = value;

				EventMng.Publish(new ActionItemExecutedMessage(this));
			};

			// The cast requires the property's Value to hold a bool.
			menuItemBase.GetToggleState = () => (bool)PathVisualizerManipulator.Settings.Properties
					.First(x => x.Name == property.Name).Value;
			menuItemBase.IsToggleButton = true;

			return menuItemBase;
		}

		private void DisableMenu()
		{
			// When both flags are set, the first of them has already emptied the menu. Caching
			// again now would copy the empty _items over the cache and lose the items. Example: a
			// simulation starts and caches the items; then teaching starts and returns here.
			if (_teachingIsActive && _simulationIsRunning)
			{
				return;
			}

			_itemsCache.Clear();
			_items.ForEach(x => _itemsCache.Add(x));
			_items.Clear();
			ToolTipContent = Resources.PathVisuKindTooltipContentDisabed;
			// Refresh raises change notification for all properties, so bindings pick up the
			// emptied menu and the new tooltip.
			Refresh();
		}

		/// <summary>
		/// Restores the items in their cached order and the normal tooltip. The menu stays
		/// disabled while either teaching or simulation is still active.
		/// </summary>
		private void ReEnableMenu()
		{
			if (_teachingIsActive || _simulationIsRunning)
			{
				return;
			}

			_items.Clear();
			_itemsCache.ForEach(x => _items.Add(x));
			_itemsCache.Clear();
			ToolTipContent = Resources.PathVisuKindTooltipContent;
			Refresh();
		}

		private void SimulationStarted(object sender, EventArgs e)
		{
			// The guard ignores repeated start events, so DisableMenu runs once for each
			// simulation run.
			if (_simulationIsRunning == false)
			{
				_simulationIsRunning = true;
				DisableMenu();
			}
		}

		private void SimulationReset(object sender, EventArgs e)
		{
			// The menu comes back on reset, not merely when the simulation stops, and only if
			// teaching is not active.
			if (_simulationIsRunning)
			{
				_simulationIsRunning = false;
				ReEnableMenu();
			}
		}
	}
}
