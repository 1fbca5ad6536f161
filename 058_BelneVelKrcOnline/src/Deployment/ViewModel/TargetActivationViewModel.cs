/*
 * Represents one target in an activation list: it starts activation of the target's configuration
 * on a worker task, tracks progress, state and error text, and offers deletion. The target is cast
 * to ICanActivateConfiguration for activation and to ICanDeleteConfiguration for deletion.
 * Activate chains the work, then UpdateState, then the ActivationFinished event, and Cancel
 * signals the token from the latest Activate. The progress setters move to the dispatcher thread,
 * so the activation, which receives this object as its progress sink, can report from the worker
 * thread.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ViewModel
{
  public class TargetActivationViewModel : NotifyPropertyChanged, ITargetActivationViewModel, ITargetProgress
  {
    private readonly IDispatcher dispatcher;

    private readonly ITargetInfo target;

    private ICommand activateCommand;

    private ICommand deleteCommand;

    private bool hasErrors;

    private string progressText;

    private double progressValue;

    private TargetState state;

    /// <summary>
    /// Null until the first Activate; each Activate replaces it, so Cancel affects only the latest
    /// activation.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;

    public TargetActivationViewModel([NotNull] ITargetInfo target, [NotNull] IDispatcher dispatcher)
    {
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      if (dispatcher == null)
      {
        throw new ArgumentNullException(nameof(dispatcher));
      }

      this.target = target;
      this.dispatcher = dispatcher;
    }

    public event EventHandler ActivationFinished;

    public string Name => this.target.LocalName;

    public object Image => this.target.LocalImage;

    public string ProgressText
    {
      get => this.progressText;

      set
      {
        // Off the dispatcher thread, the setter re-posts itself with BeginInvoke, so the value is
        // applied later and the equality check runs only then.
        if (this.dispatcher.CheckAccess())
        {
          if (value == this.progressText)
          {
            return;
          }

          this.progressText = value;
          this.FirePropertyChanged(() => this.ProgressText);
        }
        else
        {
          this.dispatcher.BeginInvoke((Action)(() => this.ProgressText = value));
        }
      }
    }

    public double ProgressValue
    {
      get => this.progressValue;

      set
      {
        if (this.dispatcher.CheckAccess())
        {
          // Exact double equality: any change, however small, raises a notification.
          if (value.Equals(this.progressValue))
          {
            return;
          }

          this.progressValue = value;
          this.FirePropertyChanged(() => this.ProgressValue);
        }
        else
        {
          this.dispatcher.BeginInvoke((Action)(() => this.ProgressValue = value));
        }
      }
    }

    /// <summary>
    /// Created only when the target implements ICanDeleteConfiguration; otherwise every read
    /// returns null and repeats the cast.
    /// </summary>
    public ICommand DeleteCommand
    {
      get
      {
        if (this.deleteCommand == null)
        {
          var configDelete = this.GetDelete();
          if (configDelete != null)
          {
            this.deleteCommand = new RelayCommand(
              o => this.Delete(configDelete),
              o => this.CanDelete());
          }
        }

        return this.deleteCommand;
      }
    }

    /// <summary>
    /// Created once on first read and reused afterwards.
    /// </summary>
    public ICommand ActivateCommand => this.activateCommand
                                       ?? (this.activateCommand = new RelayCommand(o => this.Activate(), o => this.CanActivate()));

    public TargetState State
    {
      get => this.state;

      set
      {
        if (value == this.state)
        {
          return;
        }

        this.state = value;
        this.FirePropertyChanged(() => this.State);
      }
    }

    public void Cancel()
    {
      if (this.cancellationTokenSource == null || this.cancellationTokenSource.IsCancellationRequested)
      {
        // no activation in progress or already canceled
        return;
      }

      this.cancellationTokenSource.Cancel();
    }

    public void Activate()
    {
      this.cancellationTokenSource = new CancellationTokenSource();
      // Sets progress to 0, empty text and Busy before work starts.
      this.ResetProperties();

      var activationCommand = this.GetActivationFunction();
      // The token is also passed to Task.Run, so a cancel before the task starts ends it as
      // Canceled without calling Activate. Both continuations run whatever the outcome, so
      // UpdateState sees canceled, faulted or completed tasks, and ActivationFinished fires after
      // the state has been set.
      Task.Run(() => activationCommand.Activate(this, this.cancellationTokenSource.Token), this.cancellationTokenSource.Token)
        .ContinueWith(this.UpdateState)
        .ContinueWith(this.RaiseFinishedEvent);
    }

    private ICanActivateConfiguration GetActivationFunction()
    {
      // Returns null when the target does not implement ICanActivateConfiguration.
      return this.target as ICanActivateConfiguration;
    }

    public bool CanActivate()
    {
      return this.GetActivationFunction().CanActivate();
    }

    private bool CanDelete()
    {
      var deleteConfig = this.GetDelete();
      return deleteConfig != null && deleteConfig.CanDelete();
    }
    /// <summary>
    /// Sets error text only when the delete task faulted; a successful delete keeps the empty text
    /// from ResetProperties.
    /// </summary>
    private void CheckDeleteErrors(Task deleteTask)
    {
      if (!deleteTask.IsFaulted)
      {
        return;
      }

      this.ProgressText = this.GetErrorMessage(deleteTask.Exception, Resources.TargetDeletionFailed);
    }

    private void Delete(ICanDeleteConfiguration command)
    {
      this.ResetProperties();
      Task.Run(() => command.Delete())
        .ContinueWith(this.CheckDeleteErrors);
    }

    private ICanDeleteConfiguration GetDelete()
    {
      return this.target as ICanDeleteConfiguration;
    }

    /// <summary>
    /// Returns null when there is no exception. Otherwise it takes the innermost exception: an
    /// AggregateException wrapping a LocalizedException gives that exception's message, and any
    /// other cause gives defaultError.
    /// </summary>
    private string GetErrorMessage(AggregateException exception, string defaultError)
    {
      if (exception == null)
      {
        return null;
      }

      if (exception.GetBaseException() is LocalizedException localizedException)
      {
        return localizedException.Message;
      }

      return defaultError;
    }

    private void RaiseFinishedEvent(Task task)
    {
      this.ActivationFinished?.Invoke(this, EventArgs.Empty);
    }

    private void ResetProperties()
    {
      this.ProgressValue = 0;
      this.ProgressText = string.Empty;
      this.State = TargetState.Busy;
    }

    /// <summary>
    /// Progress goes to 100 for every outcome. Cancellation is checked before faults, and only a
    /// run that is neither canceled nor faulted ends in Ok, with its text left as the activation
    /// set it.
    /// </summary>
    private void UpdateState([NotNull] Task task)
    {
      this.ProgressValue = 100;
      if (task.IsCanceled)
      {
        this.State = TargetState.Canceled;
        this.ProgressText = Resources.TargetActivationCanceled;
        return;
      }

      if (task.IsFaulted)
      {
        this.State = TargetState.Error;
        this.ProgressText = this.GetErrorMessage(task.Exception, Resources.TargetActivationFailed);
        return;
      }

      this.State = TargetState.Ok;
    }
  }
}
