/*
 * Re-runs validation whenever the associated control's IsEnabled flag changes, in addition to
 * whatever triggers the base ValidationBehavior already uses; the handler is attached in
 * OnAttached and removed in OnDetaching, so it lives only as long as the behavior is attached.
 */
namespace BelneVel.UpdateManager.BundleManagement.View.Controls
{
    using BelneVel.Controls.TextBox;
    using UpdateManager.Utils;

    public class ValidationBehaviorOnEnabled : ValidationBehavior
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.IsEnabledChanged += this.OnEnabledChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.IsEnabledChanged -= this.OnEnabledChanged;
        }

        [SonarSuppression("S1309", "S1172")]
        private void OnEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            this.OnValidate();
        }
    }
}
