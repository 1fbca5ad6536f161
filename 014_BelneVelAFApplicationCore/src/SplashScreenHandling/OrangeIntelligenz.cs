/*
 * Draws a progress value as a pie wedge and switches the template's visual states from two style
 * settings. Minimum, Maximum and Value are dependency properties kept in order by coercion:
 * Maximum never falls below Minimum, and Value is clamped between them. A change to one of them
 * re-coerces the properties that depend on it, then redraws the wedge. OnApplyTemplate fetches the
 * wedge part and replays the current styles and progress, because changes made before a template
 * is applied have no wedge to draw.
 */
using System.Windows;
using BelneVel.Controls.Brand;
using System.Windows.Controls;

namespace BelneVel.AFApplicationCore.SplashScreenHandling
{
    public class OrangeIntelligenz : Control
    {
        public static readonly DependencyProperty OrangeStyleProperty;
        public static readonly DependencyProperty PinkStyleProperty;
        public static readonly DependencyProperty MinimumProperty;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty ValueProperty;

        static OrangeIntelligenz()
        {
            OrangeStyleProperty = DependencyProperty.Register("OrangeStyle", typeof(OrangeStyle), typeof(OrangeIntelligenz), new PropertyMetadata(OrangeStyle.Inactive, OnOrangeStyleChanged));
            PinkStyleProperty = DependencyProperty.Register("PinkStyle", typeof(bool), typeof(OrangeIntelligenz), new PropertyMetadata(false, OnPinkStyleChanged));
            // Minimum defaults to 0 and Maximum to 1, so an unconfigured control treats Value as a
            // fraction from 0 to 1. IsValidDoubleValue validates all three numeric properties.
            MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(OrangeIntelligenz), new FrameworkPropertyMetadata(0.0, OnMinimumChanged), IsValidDoubleValue);
            // CoerceMaximum runs on every set or re-coercion of Maximum, so a Maximum below
            // Minimum is stored as Minimum.
            MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(OrangeIntelligenz), new FrameworkPropertyMetadata(1.0, OnMaximumChanged, CoerceMaximum), IsValidDoubleValue);
            // Value binds two-way unless a binding says otherwise, is journaled, and is clamped by
            // ConstrainToRange whenever it is set or re-coerced.
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(OrangeIntelligenz), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, OnValueChanged, ConstrainToRange), IsValidDoubleValue);
            // Points the default style key at this type, so the style keyed by OrangeIntelligenz
            // in the theme resources supplies the template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(OrangeIntelligenz), new FrameworkPropertyMetadata(typeof(OrangeIntelligenz)));
        }

        public bool PinkStyle
        {
            get { return (bool)GetValue(PinkStyleProperty); }
            set { SetValue(PinkStyleProperty, value); }
        }

        public OrangeStyle OrangeStyle
        {
            get { return (OrangeStyle)GetValue(OrangeStyleProperty); }
            set { SetValue(OrangeStyleProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }


        // GUI stuff


        PiePiece userProgressPie;

        public override void OnApplyTemplate()
        {
            // The "as" cast leaves the field null if the template has no PiePiece named
            // userProgressPie. UpdateUserProgress then skips drawing the wedge.
            userProgressPie = GetTemplateChild("userProgressPie") as PiePiece;

            UpdateOrangeStyle();
            UpdatePinkStyle();
            UpdateUserProgress();
        }

        /// <summary>
        /// Clamps Value to the current range. With Minimum 0 and Maximum 1, 1.5 becomes 1, -0.2
        /// becomes 0, and 0.4 passes through unchanged.
        /// </summary>
        private static object ConstrainToRange(DependencyObject d, object value)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            double constrainedValue = (double)value;
            // Enforce to make sure value is within bounds
            if (constrainedValue < control.Minimum)
            {
                return control.Minimum;
            }
            else if (constrainedValue > control.Maximum)
            {
                return control.Maximum;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Rejects NaN and both infinities. When validation fails, SetValue throws an
        /// ArgumentException and leaves the stored value unchanged.
        /// </summary>
        private static bool IsValidDoubleValue(object value)
        {
            double doubleValue = (double)value;
            return !double.IsNaN(doubleValue) && !double.IsInfinity(doubleValue);
        }

        private static void OnPinkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            control.UpdatePinkStyle();
        }

        private static void OnOrangeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            control.UpdateOrangeStyle();
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            // Maximum is coerced before Value, so Value is clamped against the corrected Maximum.
            // Example: Maximum 3 and Value 2, then Minimum set to 5. Maximum becomes 5, and then
            // Value becomes 5.
            control.CoerceValue(MaximumProperty);
            control.CoerceValue(ValueProperty);
            control.UpdateUserProgress();
        }

        private static object CoerceMaximum(DependencyObject d, object value)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            double maximum = (double)value;

            // Example: with Minimum 5, setting Maximum to 3 stores 5. Setting it to 8 stores 8.
            return maximum < control.Minimum ? control.Minimum : value;
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            control.CoerceValue(ValueProperty);
            control.UpdateUserProgress();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OrangeIntelligenz control = (OrangeIntelligenz)d;
            control.CoerceValue(ValueProperty);
            control.UpdateUserProgress();
        }

        private void UpdatePinkStyle()
        {
            // The template must define visual states named "Pink" and "NotPink". Passing true
            // makes GoToState use the template's transitions.
            VisualStateManager.GoToState(this, PinkStyle ? "Pink" : "NotPink", true);
        }

        private void UpdateOrangeStyle()
        {
            var newOrangeStyle = OrangeStyle;
            // The enum member name is the state name, so the default OrangeStyle.Inactive selects
            // a state named "Inactive". Each enum member needs a matching state in the template.
            VisualStateManager.GoToState(this, newOrangeStyle.ToString(), true);
        }

        void UpdateUserProgress()
        {
            // Maps Value to a fraction of the range. With Minimum 0, Maximum 1 and Value 0.25, the
            // ratio is 0.25 and the wedge angle is 359 × 0.25 = 89.75 degrees.
            var ratio = (this.Value - this.Minimum) / (this.Maximum - this.Minimum);
            
            if (userProgressPie != null)
            {
                userProgressPie.WedgeAngle = 359 * ratio;
            }
        }
    }
}
