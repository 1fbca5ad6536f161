/*
 * Tracks the deployment of a project to one target and shows its progress, state and error text.
 * The constructor requires the target to implement ICanDeployConfiguration and throws
 * ArgumentException otherwise. Deploy runs on the calling thread, passes this object to the
 * handler as its progress sink, and sets State to Busy and then to Ok or Error. On failure it
 * stores a readable message in ProgressText and rethrows.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.CoreUtil.Windows;
using BelneVel.KrcOnline.Deployment.View;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ViewModel
{
  public class TargetDeploymentViewModel : NotifyPropertyChanged, ITargetDeploymentViewModel, ITargetProgress
  {
    private readonly ICanDeployConfiguration deploymentHandler;

    private string progressText;

    private double progressValue;

    private TargetState state;

    public TargetDeploymentViewModel(ITargetInfo target)
    {
      this.Target = target;
      this.deploymentHandler = target as ICanDeployConfiguration;
      if (this.deploymentHandler == null)
      {
        throw new ArgumentException("The given target must implement the " + typeof(ICanDeployConfiguration).Name + " interface");
      }

      // Initial text, shown until the handler reports its own progress.
      this.ProgressText = Resources.DeployingProject;
    }

    public string TargetName => this.Target.OnlineName;

    public string TargetAddress => this.Target.Address;

    public object TargetImage => this.Target.OnlineImage;

    public string ProgressText
    {
      get => this.progressText;

      set
      {
        if (this.progressText == value)
        {
          return;
        }

        this.progressText = value;
        this.FirePropertyChanged(() => this.ProgressText);
      }
    }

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

    public double ProgressValue
    {
      get => this.progressValue;

      set
      {
        // Changes below 0.01 are ignored: with 50 stored, setting 50.004 raises nothing, but 50.02
        // does.
        if (Math.Abs(this.progressValue - value) < 0.01)
        {
          return;
        }

        this.progressValue = value;
        this.FirePropertyChanged(() => this.ProgressValue);
      }
    }

    public string LastError { get; set; }

    internal ITargetInfo Target { get; }

    public void Deploy(CancellationToken cancellationToken)
    {
      this.State = TargetState.Busy;
      try
      {
        // The handler receives this object and can update ProgressText and ProgressValue through
        // it while deploying.
        this.deploymentHandler.Deploy(this, cancellationToken);
        this.State = TargetState.Ok;
      }
      catch (Exception e)
      {
        this.State = TargetState.Error;
        this.ProgressText = this.GetMessage(e);
        // Rethrows after recording the error, so the caller also sees the failure; LastError is
        // not set here.
        throw;
      }
      finally
      {
        // Runs on success and on failure, so the bar always ends full.
        this.ProgressValue = 100d;
      }
    }

    /// <summary>
    /// A LocalizedException gives its own message. An AggregateException is unwrapped to its
    /// innermost exception and checked again, so an aggregate wrapping a LocalizedException yields
    /// that message. The ReferenceEquals check ends the recursion when the base is the aggregate
    /// itself, and any other case gives TargetDeploymentFailed.
    /// </summary>
    private string GetMessage(Exception exception)
    {
      if (exception is LocalizedException)
      {
        return exception.Message;
      }

      if (exception is AggregateException aggregateException)
      {
        var baseException = aggregateException.GetBaseException();
        if (!ReferenceEquals(baseException, aggregateException))
        {
          return this.GetMessage(baseException);
        }
      }

      return Resources.TargetDeploymentFailed;
    }
  }
}
