/*
 * Holds the name entered in a physical object dialog and the OK command, which is enabled only
 * while the validation manager reports valid. Validation first rejects empty text and only then
 * applies the manager's name rules; the manager is set up with a minimum of 1 and a maximum of 24.
 */
namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
  using System;
  using System.ComponentModel;
  using System.Windows.Input;

  using BelneVel.Controls.OkCancelDialogBase;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.CoreUtil.Windows.Input;

  public class PhysicalObjectDialogViewModel : NotifyPropertyChanged, IOkCancelViewModel
  {
    private readonly ValidationManager validationManager =
      new ValidationManager { Max = 24, Min = 1 };

    private string displayName;
    private ICommand okCommand;
    
    public PhysicalObjectDialogViewModel(string header)
    {
      this.Header = header;
    }

    public event EventHandler<CancelEventArgs> RequestClose;

    public string DisplayName
    {
      get
      {
        return this.displayName;
      }

      set
      {
        if (this.displayName == value)
        {
          return;
        }

        this.displayName = value;
        this.FirePropertyChanged(() => this.DisplayName);
      }
    }

    public string Header { get; private set; }

    public virtual bool IsValid
    {
      get
      {
        return this.validationManager.IsValid;
      }
    }

    public ICommand OkCommand
    {
      get
      {
        // Created on first access and cached, so bindings always get the same command instance.
        return this.okCommand ?? (this.okCommand = new RelayCommand(
           o =>
           {
             Apply();
             return;
           },
           o => { return CanApply(); }));
      }
    }

    public string NameValidate(string text, string propertyName)
    {
      // A non-null result is an error message, so the empty-text check takes precedence over the
      // name rules.
      var validationResult = this.validationManager.EmptyTextValidate(text, propertyName);
      if (validationResult != null)
      {
        return validationResult;
      }

      return this.validationManager.NameValidate(text, propertyName);
    }
    
    private void Apply()
    {
    }

    private bool CanApply()
    {
      return this.IsValid;
    }
  }
}
