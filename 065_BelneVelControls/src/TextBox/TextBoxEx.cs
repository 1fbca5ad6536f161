/*
 * A TextBox that attaches five editing behaviors to itself when initialization ends, while keeping
 * the standard TextBox look.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.Windows.Interactivity;


namespace BelneVel.Controls.TextBox
{
    /// <summary>
    ///     TextBox with a set of default editing behaviors
    /// </summary>
    public class TextBoxEx : System.Windows.Controls.TextBox
    {
        static TextBoxEx()
        {
            // Pointing the style key at TextBox makes this control use the theme and implicit
            // TextBox styles, so it needs no style of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxEx),
                new FrameworkPropertyMetadata(typeof(System.Windows.Controls.TextBox)));
        }

        public override void EndInit()
        {
            // EndInit runs after XAML loading has set this control's properties, so the behaviors
            // attach to a fully configured TextBox.
            Interaction.GetBehaviorCollection(this).Add(new SelectAllOnDoubleClickBehavior());
            Interaction.GetBehaviorCollection(this).Add(new UpdateSourceOnReturnBehavior());
            Interaction.GetBehaviorCollection(this).Add(new ResetLastValidValueOnEscBehavior());
            Interaction.GetBehaviorCollection(this).Add(new ResetLastValidValueOnLostFocusBehavior());
            Interaction.GetBehaviorCollection(this).Add(new ErrorTemplateBehavior());

            base.EndInit();
        }
    }
}
