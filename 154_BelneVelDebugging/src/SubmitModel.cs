/*
 * Wraps one interpreter for the submit list, exposing its type, its program file name, its state,
 * a status icon, and select, start, stop, reset and deselect commands. Each command's can-execute
 * check reads the interpreter live and is gated by CanModifiy, which is fixed at construction from
 * the parent's submit host. The owning SubmitsViewModel calls Refresh when the interpreter
 * changes; this re-raises every derived property and asks WPF to check the commands again.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Debugging.Resources;


namespace BelneVel.Debugging
{


/// <summary>
/// The model of a sub program.
/// </summary>
public class SubmitModel : NotifyPropertyChanged
{
   private readonly RelayCommand selectCommand;
   private readonly RelayCommand startCommand;
   private readonly RelayCommand stopCommand;
   private readonly RelayCommand resetCommand;
   private readonly RelayCommand deselectCommand;


   public SubmitModel(SubmitsViewModel parent, IInterpreter interpreter)
   {
        this.Parent = parent;
        // Reads Parent, so parent must not be null; with no submit host, or one without selection
        // support, every Can* value is false and all commands stay disabled.
        this.CanModifiy = Parent.SubmitHost != null && Parent.SubmitHost.SupportsSubmitSelection;
        this.Interpreter = interpreter;
        this.selectCommand = new RelayCommand(this.Select, o => CanSelect);
        this.startCommand = new RelayCommand(this.Start, o => CanStart);
        this.stopCommand = new RelayCommand(this.Stop, o => CanStop);
        this.resetCommand = new RelayCommand(this.Reset, o => CanReset);
        this.deselectCommand = new RelayCommand(this.Deselect, o => CanDeselect);
    }

    public bool CanModifiy { get; }
       /// <summary>
       /// The parent model of submit and defines a model for the submit UI
       /// </summary>
       public SubmitsViewModel Parent
    {
        get;
    }
    public IInterpreter Interpreter
    {
        get;
    }


    public string SubmitType => Interpreter.Type.GetText();


    /// <summary>
    /// Only the file name is returned, and SubmitsViewModel compares it with its .sub files to work
    /// out which are unselected.
    /// </summary>
    public string Program => this.Interpreter.SelectedProgram == null ? string.Empty : Path.GetFileName(this.Interpreter.SelectedProgram.Path);


    public string SubmitState => this.Interpreter.State.GetText();


    public BitmapImage Image
    {
        get
        {
            // Having no program selected takes priority over the state; for example, a Stop state
            // with no program still shows the not-selected icon.
            if (Interpreter.SelectedProgram == null)
                return Icons.OverlayNotSelected;


            switch (Interpreter.State)
            {
                case InterpreterState.Stop:
                    return Icons.OverlaySelectedRed;
                case InterpreterState.Reset:
                    return Icons.OverlaySelectedYellow;
                case InterpreterState.Active:
                    return Icons.OverlaySelectedGreen;
                case InterpreterState.End:
                    return Icons.OverlaySelectedBlack;
                default:
                    return Icons.OverlayNotSelected;
            }
        }
    }


    public ICommand SelectCommand => this.selectCommand;


    public ICommand StartCommand => this.startCommand;


    public ICommand StopCommand => this.stopCommand;


    public ICommand ResetCommand => this.resetCommand;


    public ICommand DeselectCommand => this.deselectCommand;


    /// <summary>
    /// Select works only while nothing is selected, Start unless the interpreter is running or
    /// ended, Reset only after Stop or End, Deselect unless running, and Stop only while Active.
    /// </summary>
    public bool CanSelect => this.CanModifiy && this.Interpreter.SelectedProgram == null;

    public bool CanStart => CanModifiy && Interpreter.SelectedProgram != null && Interpreter.State != InterpreterState.Active && Interpreter.State != InterpreterState.End;


    public bool CanReset => CanModifiy && Interpreter.SelectedProgram != null && (Interpreter.State == InterpreterState.Stop || Interpreter.State == InterpreterState.End);

    public bool CanDeselect => CanModifiy && Interpreter.SelectedProgram != null && Interpreter.State != InterpreterState.Active;

    public bool CanStop => CanModifiy && Interpreter.SelectedProgram != null && Interpreter.State == InterpreterState.Active;


    /// <summary>
    /// The strings must match the property names; InvalidateRequerySuggested makes WPF evaluate the
    /// commands' can-execute checks again.
    /// </summary>
    public void Refresh()
    {
        this.FirePropertyChanged("SubmitType");
        this.FirePropertyChanged("Program");
        this.FirePropertyChanged("SubmitState");
        this.FirePropertyChanged("Image");
        this.FirePropertyChanged("CanStart");
        this.FirePropertyChanged("CanStop");
        this.FirePropertyChanged("CanSelect");
        this.FirePropertyChanged("CanDeselect");
        this.FirePropertyChanged("CanReset");
        CommandManager.InvalidateRequerySuggested();
    }


    private void Select(object obj)
    {
        // The parameter is the file path that SubmitsView puts on the menu item; a non-string
        // parameter is ignored, and nothing happens without a submit host.
        var path = obj as string;
        if (path != null)
            this.Parent.SubmitHost?.Select(this.Interpreter.Type, path);
    }


    private void Start(object obj)
    {
        this.Interpreter.Start();
    }


    private void Stop(object obj)
    {
        this.Interpreter.Stop();
    }


    private void Reset(object obj)
    {
        this.Interpreter.Reset();
    }
       

    private void Deselect(object obj)
    {
       this.Interpreter.Deselect();
    }
  }
}
