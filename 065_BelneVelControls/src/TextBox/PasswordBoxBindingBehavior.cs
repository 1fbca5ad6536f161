using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BelneVel.Controls.TextBox
{
  /// <summary>
  /// Binds a password box to the <c>Password</c> property of its data context (a password box offers no
  /// bindable password): a typed password is written to the data context, a changed data context password
  /// is reported through <see cref="Changed"/> so the view can show it.
  /// </summary>
  public class PasswordBoxBindingBehavior : Behavior<PasswordBox>
  {
    private INotifyPropertyChanged observed;

    /// <summary>
    /// Raised after the password was written to the data context and when the data context's password changed.
    /// </summary>
    public event EventHandler Changed;

    protected override void OnAttached()
    {
      base.OnAttached();
      AssociatedObject.PasswordChanged += OnPasswordChanged;
      AssociatedObject.DataContextChanged += OnDataContextChanged;
      Observe(AssociatedObject.DataContext);
    }

    protected override void OnDetaching()
    {
      AssociatedObject.PasswordChanged -= OnPasswordChanged;
      AssociatedObject.DataContextChanged -= OnDataContextChanged;
      Observe(null);
      base.OnDetaching();
    }

    private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) => Observe(e.NewValue);

    private void Observe(object dataContext)
    {
      if (observed != null)
      {
        observed.PropertyChanged -= OnDataContextPropertyChanged;
      }

      observed = dataContext as INotifyPropertyChanged;
      if (observed != null)
      {
        observed.PropertyChanged += OnDataContextPropertyChanged;
      }
    }

    private void OnDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Password" || string.IsNullOrEmpty(e.PropertyName))
      {
        Changed?.Invoke(this, EventArgs.Empty);
      }
    }

    private void OnPasswordChanged(object sender, System.Windows.RoutedEventArgs e)
    {
      var property = AssociatedObject.DataContext?.GetType().GetProperty("Password");
      if (property != null && property.CanWrite && property.PropertyType == typeof(string)
          && !Equals(property.GetValue(AssociatedObject.DataContext), AssociatedObject.Password))
      {
        property.SetValue(AssociatedObject.DataContext, AssociatedObject.Password);
      }

      Changed?.Invoke(this, EventArgs.Empty);
    }
  }
}
