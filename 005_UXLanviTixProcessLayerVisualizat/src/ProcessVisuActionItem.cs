/*
 * A shared ribbon action for process visualization. It is exported both as IActionItem and as
 * IProcessVisuActionItem, so the command registry and the view models that fetch
 * IProcessVisuActionItem from the container get one and the same instance. Its custom content menu
 * holds a single ProcessVisuViewModel created in the constructor. The view models set IsOpen so
 * the dropdown stays open while the user changes options. IsChecked wraps each change in executing
 * and executed messages.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Visualization3D.Ux;
using UX.LanviTix.ProcessLayer.Visualization3D.Properties;
using UX.LanviTix.ProcessLayer.Visualization3D.ViewModels;
using TelveVo.UX.Shared;

[Export(typeof(IActionItem))]
[Export(typeof(IProcessVisuActionItem))]
[PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
partial class ProcessVisuActionItem : ActionItem, IMenuToolCommand, IRibbonToolCommand, IProcessVisuActionItem, Caliburn.Micro.IHandle<ActionItemExecutedMessage>
{
	public static readonly string actionID = "ProcessVisuActionItem";
	private readonly ObservableCollection<ProcessVisuViewModel> _customContentMenuItems;

	private bool _isChecked;
	private bool _isOpen;


	[ImportingConstructor]
	public ProcessVisuActionItem() : base(
		actionId:              actionID,
		text:                  Resources.ProcessVisualization,
		description:           null,
		executedUserAction:    null,
		cssClass:              nameof(ButtonType.CustomContentMenuTool),
	                     requiresConfiguration: true,
	                     requiresLicense: true)
	{
		canExecute = () => true;
		AttachTo   = "Execute";

		// The collection is created once and returned by CustomContentMenuItems, so the view
		// always binds to this one instance.
		_customContentMenuItems = new ObservableCollection<ProcessVisuViewModel>();
		var menu                = new ProcessVisuViewModel();
		if (menu != null)
		{
			_customContentMenuItems.Add(menu);
		}
	}

	/// <summary>
	/// Any delivered ActionItemExecutedMessage, from this or another action, re-evaluates whether
	/// the command can run.
	/// </summary>
	public void Handle(ActionItemExecutedMessage message) => EvaluateCanExecute();

#region IMenuToolCommand  Members
	public ButtonType MenuToolButtonType                   => ButtonType.MenuTool;
	/// <summary>
	/// Each read returns a new, empty collection, so anything added to it is not kept.
	/// </summary>
	public ObservableCollection<MenuItemBase> MenuItems    => new ObservableCollection<MenuItemBase>();
	public MenuItemBase SelectedMenuItem { get; set; }

	public bool IsChecked
	{
		get => _isChecked;
		// Publishes and notifies even when the value is unchanged, unlike IsOpen.
		set
		{
			EventMng.Publish(new ActionItemExecutingMessage(this));
			_isChecked = value;
			NotifyOfPropertyChange(nameof(IsChecked));
			EventMng.Publish(new ActionItemExecutedMessage(this));
		}
	}

	public bool IsOpen
	{
		get => _isOpen;

		set
		{
			// Notifies only on a real change, so the repeated IsOpen = true writes from the view
			// models raise no extra events.
			if (_isOpen != value)
			{
				_isOpen = value;
				NotifyOfPropertyChange(nameof(IsOpen));
			}
		}
	}

	public ObservableCollection<ProcessVisuViewModel> CustomContentMenuItems => _customContentMenuItems;

#endregion
}
