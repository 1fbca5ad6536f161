/*
 * A ComboBox subclass that adds no behavior beyond looking up its own default style.
 */
namespace BelneVel.Controls.ComboBox {
    
    
    public class ClearComboBox : System.Windows.Controls.ComboBox {
        
        static ClearComboBox() {
            // Keys the default style by this type, so WPF looks for a style defined for
            // ClearComboBox instead of reusing the ComboBox one.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ClearComboBox), new System.Windows.FrameworkPropertyMetadata(typeof(ClearComboBox)));
        }
    }
}
