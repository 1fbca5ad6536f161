/*
 * Wraps a framework command as a WPF ICommand for one toolbar item, passing a fixed context object
 * on every call. CanExecute asks the command for its state and, as a side effect, updates
 * IsChecked and Opacity, which raise change notifications for bound UI. Requery notifications come
 * from WPF's CommandManager, so these properties are refreshed whenever WPF re-evaluates commands.
 */
namespace BelneVel.AFApplicationCore.Commands
{
using System;
using System.Linq.Expressions;
using Syritia.Components;
using Syritia.UIFramework;
using Contracts;
using CoreUtil.Windows;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

public class CommandProxy : NotifyPropertyChanged, ICommand
{
    private readonly ToolbarItem item;

    /// <summary>
    /// Passed as the context argument to every Execute and GetCommandState call; null when the
    /// four-argument constructor is used.
    /// </summary>
    private readonly object context;

    private bool isChecked;

    public CommandProxy(CommandInfo commandInfo, ToolbarItem item, ImageSource imageSource, string toolTip)
        : this(commandInfo, item, imageSource, toolTip, null)
    {
    }

    /// <summary>
    /// Stays at full opacity until a CanExecute call finds the command neither checked nor enabled.
    /// </summary>
    private double opacity = 1.0;

    public CommandProxy(CommandInfo commandInfo, ToolbarItem item, ImageSource imageSource, string toolTip, object context)
    {
        this.CommandInfo = commandInfo;
        this.item = item;
        this.context = context;

        this.Image = imageSource;
        this.ToolTip = toolTip;
    }

    public ImageSource Image { get; private set; }

    public string ToolTip { get; set; }

    #region ICommand Members

    public void Execute(object parameter)
    {
        this.CommandInfo.Command.Execute(this.context, parameter);
    }

    public bool CanExecute(object parameter)
    {
        var commandState = this.CommandInfo.Command.GetCommandState(this.context, parameter);

        // The state is tested by flag, so a combined value such as Enabled|Visible
        // matches the Enabled branch.
        if (commandState.HasFlag(CommandStates.Checked))
        {
            this.IsChecked = true;
            this.Opacity = 1.0;
            return true;
        }

        if (commandState.HasFlag(CommandStates.Enabled))
        {
            this.IsChecked = false;
            this.Opacity = 1.0;
            return true;
        }

        // Neither checked nor enabled, so the item is dimmed to 0.4. IsChecked keeps whatever
        // value it had before.
        this.Opacity = 0.4;

        return false;
    }

    public event EventHandler CanExecuteChanged
    {
        // Handlers are forwarded to CommandManager.RequerySuggested, so WPF calls CanExecute again
        // on its general requery triggers; this proxy never raises the event itself.
        add { CommandManager.RequerySuggested += value; }
        remove { CommandManager.RequerySuggested -= value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is checked.
    /// </summary>
    public bool IsChecked 
    { 
        get => isChecked;
        set
        {
            // Skips the notification when nothing changed, since CanExecute sets this on every
            // query.
            if (value == this.isChecked)
            {
                return;
            }

            this.isChecked = value;
            this.FirePropertyChanged(() => this.IsChecked);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is opacity.
    /// </summary>
    public double Opacity 
    { 
        get => this.opacity;

        set
        {
            // Changes smaller than 0.01 are ignored; for example, 1.0 to 0.995 keeps 1.0 and
            // raises nothing, while the 1.0/0.4 switch always passes.
            if (Math.Abs(value - this.opacity) < 0.01)
            {
                return;
            }

            this.opacity = value;
            this.FirePropertyChanged(() => this.Opacity);
        }
    }


    public CommandInfo CommandInfo
    {
        get;
        set;
    }

    #endregion

    #region Extended Properties

    /// <summary>
    /// The type.
    /// </summary>
    public ToolbarItemType Type => this.item.Type;

    /// <summary>
    /// The merge order.
    /// </summary>
    public int MergeOrder => this.item.MergeOrder;

    #endregion
}
}
