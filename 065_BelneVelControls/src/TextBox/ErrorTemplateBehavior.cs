using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Controls.TextBox
{
  /// <summary>
  /// Gives the text box the application's error template (resource "ErrorTemplate2", when there
  /// is one) and shows the first validation error as its tooltip while the value is invalid.
  /// </summary>
  public class ErrorTemplateBehavior : Behavior<System.Windows.Controls.TextBox>
  {
    private static readonly DependencyPropertyDescriptor HasErrorDescriptor =
      DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.Validation.HasErrorProperty, typeof(System.Windows.Controls.TextBox));

    protected override void OnAttached()
    {
      base.OnAttached();

      if (Application.Current?.TryFindResource("ErrorTemplate2") is ControlTemplate errorTemplate)
        System.Windows.Controls.Validation.SetErrorTemplate(AssociatedObject, errorTemplate);

      HasErrorDescriptor.AddValueChanged(AssociatedObject, OnHasErrorChanged);
    }

    protected override void OnDetaching()
    {
      HasErrorDescriptor.RemoveValueChanged(AssociatedObject, OnHasErrorChanged);
      base.OnDetaching();
    }

    private void OnHasErrorChanged(object sender, EventArgs e)
    {
      var error = System.Windows.Controls.Validation.GetErrors(AssociatedObject).FirstOrDefault();
      if (error != null)
        AssociatedObject.ToolTip = error.ErrorContent;
      else
        AssociatedObject.ClearValue(FrameworkElement.ToolTipProperty);
    }
  }
}
