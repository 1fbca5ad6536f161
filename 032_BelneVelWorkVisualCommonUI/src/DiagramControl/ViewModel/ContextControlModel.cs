/*
 * A view model for the context control that holds two observable lists of button models, one for
 * plain commands and one for toggle commands, ready for binding. Each Add method wraps a Command
 * in a WPFCommand adapter and pairs it with the icon and a tooltip string. The tooltip is resolved
 * through the common resource service, which the constructor fetches from the object store.
 * WPFCommand implements the WPF ICommand interface by calling the wrapped command's Execute with
 * itself and its stored parameters, ignoring the parameter WPF supplies. It always reports that it
 * can execute. MoveKinematikMachineCommand adds an Executed event, raised after the base
 * execution.
 */
using System.Windows.Input;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
  using System;
  using System.Collections.ObjectModel;
  using System.Drawing;

  using Syritia.UIFramework;

  public class ContextControlModel : EntityModel
  {
    #region Fields

    #region Services

    /// <summary>
    /// Fetched from the object store once, in the constructor. Both Add methods use it to turn
    /// ToolTipText into a display string.
    /// </summary>
    private readonly ICommonResourceService2 commonResourceService;

    #endregion Services

    /// <summary>
    /// Exposed directly through Commands. ObservableCollection raises change notifications, so
    /// bound item lists update on each Add and Clear.
    /// </summary>
    private readonly ObservableCollection<WPFCommandButtonModel> commands = new ObservableCollection<WPFCommandButtonModel>();
    private readonly ObservableCollection<WPFCommandToggleButtonModel> toggleCommands = new ObservableCollection<WPFCommandToggleButtonModel>();

    #endregion Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="ContextControlModel" /> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="diagram">The diagram.</param>
    /// <param name="objectStore">The object store.</param>
    public ContextControlModel(IViewModel parent, DiagramViewModelBaseClass diagram, IObjectStore objectStore)
      : base(parent)
    {
      this.commonResourceService = objectStore.GetService<ICommonResourceService2>();
    }

    #region Properties

    public ObservableCollection<WPFCommandButtonModel> Commands
    {
      get
      {
        return this.commands;
      }
    }

    public ObservableCollection<WPFCommandToggleButtonModel> ToggleCommands
    {
      get
      {
        return this.toggleCommands;
      }
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// The params array is stored on the WPFCommand and handed to the wrapped command on every
    /// execution. commandInfo must not be null here, whereas AddToggleCommand skips a null one.
    /// </summary>
    public void AddCommand(Command command, CommandInfo commandInfo, params object[] parameters)
    {
      var wpfCommand = new WPFCommand()
      {
        WrappedCommand = command,
        Parameters = parameters
      };

      var commandModel = new WPFCommandButtonModel()
      {
        Command = wpfCommand,
        ButtonIcon = commandInfo.Icon,
        ToolTip = this.commonResourceService.GetString(commandInfo.ToolTipText)
      };

      this.commands.Add(commandModel);
    }

    public void AddStandardCommands()
    {
      var moveKinematikMachineCommand = new MoveKinematikMachineCommand();
    }

    /// <summary>
    /// A null commandInfo makes this a no-op. Toggle commands get no Parameters, so the wrapped
    /// command receives a null parameter array when executed.
    /// </summary>
    public void AddToggleCommand(Command command, CommandInfo commandInfo)
    {
      if (commandInfo != null)
      {
        var wpfCommand = new WPFCommand()
        {
          WrappedCommand = command,
        };

        var commandModel = new WPFCommandToggleButtonModel()
        {
          Command = wpfCommand,
          ButtonIcon = commandInfo.Icon,
          ToolTip = this.commonResourceService.GetString(commandInfo.ToolTipText)
        };

        this.toggleCommands.Add(commandModel);
      }
    }

    /// <summary>
    /// Clears all commands of the context control.
    /// </summary>
    public void ClearAllCommands()
    {
      // Empties both lists; each Clear raises a Reset notification on its collection.
      this.ClearToggleCommands();
      this.ClearCommands();
    }

    /// <summary>
    /// Clears all commands of the context control.
    /// </summary>
    public void ClearCommands()
    {
      this.commands.Clear();
    }

    /// <summary>
    /// Clears all toggle-commands of the context control.
    /// </summary>
    public void ClearToggleCommands()
    {
      this.toggleCommands.Clear();
    }

    #endregion Public methods
  }

  #region Model classes

  /// <summary>
  /// Shared shape of both button kinds: the icon, the WPF command and the already resolved tooltip
  /// text.
  /// </summary>
  public class WPFCommandButtonBaseModel
  {
    #region Properties

    /// <summary>
    /// Icon resolves to System.Drawing.Icon through the using directive inside the namespace.
    /// </summary>
    public Icon ButtonIcon { get; set; }

    public System.Windows.Input.ICommand Command { get; set; }

    public string ToolTip { get; set; }

    #endregion Properties
  }

  public class WPFCommandButtonModel : WPFCommandButtonBaseModel
  {
  }

  public class WPFCommandToggleButtonModel : WPFCommandButtonBaseModel
  {
  }

  #endregion Model classes

  #region Command classes

  // a possibility to generate Commands for the context control
  // because actually the commands can be defined in the ViewModel, because of the ContextControl is defined in the VM

  public class WPFCommand : System.Windows.Input.ICommand
  {
    #region Events

    public event EventHandler CanExecuteChanged;

    #endregion Events

    #region Properties

    public object[] Parameters { get; set; }

    public Command WrappedCommand { get; set; }

    #endregion Properties

    /// <summary>
    /// The parameter WPF passes is ignored. The wrapped command gets this adapter as sender and the
    /// Parameters set at creation. Without a wrapped command, nothing happens.
    /// </summary>
    public virtual void Execute(object parameter)
    {
      if (this.WrappedCommand != null)
      {
        this.WrappedCommand.Execute(this, this.Parameters);
      }
    }

    public bool CanExecute(object parameter)
    {
      // Always true, so buttons bound to this command stay enabled.
      return true;
    }
  }

  public class MoveKinematikMachineCommand : WPFCommand
  {
    #region Events

    public event EventHandler Executed;

    #endregion Events

    #region Public methods

    /// <summary>
    /// Executed fires only after the base call returns, so handlers run after the wrapped command.
    /// They receive null event args.
    /// </summary>
    public override void Execute(object parameter)
    {
      base.Execute(parameter);

      if (this.Executed != null)
      {
        this.Executed.Invoke(this, null);
      }
    }

    #endregion Public methods
  }

  #endregion Command classes
}
