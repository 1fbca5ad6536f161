/*
 * Pushes a TextBox's Text binding to its source a set time after the last key release, so typing
 * updates the source before focus is lost. Each key release replaces the pending one-shot timer.
 * Its callback updates the source on the UI thread. Return or a validation error drops any pending
 * update.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  public class UpdateSourceDelayedBehavior: Behavior<System.Windows.Controls.TextBox>
  {
    private Timer timer;

    public int Delay { get; set; }

    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.KeyUp += OnKeyUp;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.KeyUp -= OnKeyUp;
      base.OnDetaching();
    }

    private bool BindingCanProceed(BindingExpression bindingExpression)
    {
      var result = false;

      // A binding that already updates on PropertyChanged needs no delayed push, and one without a
      // data item or not active has nowhere to write.
      if(bindingExpression != null && 
        bindingExpression.DataItem != null && 
        bindingExpression.Status == BindingStatus.Active && 
        bindingExpression.ParentBinding != null && 
        bindingExpression.ParentBinding.UpdateSourceTrigger != UpdateSourceTrigger.PropertyChanged)
      {
        result = true;
      }

      return result;
    }

    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return || 
          e.Key == Key.Enter ||
          System.Windows.Controls.Validation.GetHasError(AssociatedObject))
      {
        DisposeTimer();
        return;
      }

      var bindingExpression = AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
      if (!BindingCanProceed(bindingExpression))
        return;

      DisposeTimer();
      // The one-argument Timer constructor passes the timer itself as state o. Delay with an
      // infinite period makes it fire once.
      timer = new Timer(o =>
      {
        UpdateAsync(bindingExpression);
        Dispatcher.Invoke((System.Action)(() => DisposeTimer((Timer)o)));
      });
      timer.Change(Delay, Timeout.Infinite);
    }

    /// <summary>
    /// The field is cleared only if it still refers to this timer, so a timer started by a later
    /// key release is kept.
    /// </summary>
    private void DisposeTimer(Timer firedTimer)
    {
      firedTimer.Dispose();
      if (timer == firedTimer)
        timer = null;
    }

    private void DisposeTimer()
    {
      if(timer != null)
      {
        timer.Dispose();
        timer = null;
      }
    }

    private void UpdateAsync(BindingExpression bindingExpression)
    {
      if (BindingCanProceed(bindingExpression))
        Dispatcher.Invoke((System.Action)bindingExpression.UpdateSource);
    }
  }
}
