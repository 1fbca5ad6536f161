/*
 * A templated control that shows progress as a pie wedge and switches visual states for two style
 * settings. Minimum, Maximum and Value follow range rules through coercion. Maximum is kept at or
 * above Minimum, and Value is kept between the two. Each change re-coerces whatever depends on it
 * and then redraws the wedge. OnApplyTemplate looks up the wedge part and applies all states once,
 * because the wedge is null and the template absent before that call.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.Brand
{
    public class OrangeIntelligenz : Control
    {
        /// <summary>
        /// The enum value's name is used directly as the visual state name, so each value maps to a
        /// template state with that name.
        /// </summary>
        public static readonly DependencyProperty OrangeStyleProperty = DependencyProperty.Register("OrangeStyle", typeof(OrangeStyle), typeof(OrangeIntelligenz), new PropertyMetadata(OrangeStyle.Inactive, OnOrangeStyleChanged));
        public static readonly DependencyProperty PinkStyleProperty = DependencyProperty.Register("PinkStyle", typeof(bool), typeof(OrangeIntelligenz), new PropertyMetadata(false, OnPinkStyleChanged));

        /// <summary>
        /// IsValidDoubleValue rejects NaN and infinities for all three range properties, so such
        /// values fail validation when set.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(OrangeIntelligenz),
            new FrameworkPropertyMetadata(0.0, OnMinimumChanged), IsValidDoubleValue);

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(OrangeIntelligenz),
            new FrameworkPropertyMetadata(1.0, OnMaximumChanged, CoerceMaximum), IsValidDoubleValue);

        /// <summary>
        /// Binds two-way by default and is journaled. ConstrainToRange clamps it into the Minimum
        /// to Maximum range whenever it is set or re-coerced.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(OrangeIntelligenz),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, OnValueChanged,
                ConstrainToRange), IsValidDoubleValue);

        /// <summary>
        /// Null until OnApplyTemplate finds a PiePiece part named userProgressPie, and it stays
        /// null if the template has no such part. Progress updates are skipped while it is null.
        /// </summary>
        private PiePiece userProgressPie;
        
        static OrangeIntelligenz()
        {
            // Points default style lookup at this type so that its theme style and template are
            // used.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrangeIntelligenz), new FrameworkPropertyMetadata(typeof(OrangeIntelligenz)));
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

        [System.ComponentModel.Bindable(true), System.ComponentModel.Category("Behavior")]
        public double Minimum
        {
            get
            {
                return (double)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true), System.ComponentModel.Category("Behavior")]
        public double Maximum
        {
            get
            {
                return (double)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true), System.ComponentModel.Category("Behavior")]
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            userProgressPie = GetTemplateChild("userProgressPie") as PiePiece;

            UpdateOrangeStyle();
            UpdatePinkStyle();
            UpdateUserProgress();
        }

        private static object ConstrainToRange(DependencyObject d, object value)
        {
            var source = (OrangeIntelligenz)d;
            var convertedValue = (double)value;

            // Clamps to the bounds: with Minimum 0 and Maximum 1, a value of 1.4 becomes 1 and
            // -0.2 becomes 0.
            if (convertedValue < source.Minimum)
            {
                return source.Minimum;
            }
            if (convertedValue > source.Maximum)
            {
                return source.Maximum;
            }
            return value;
        }

        private static bool IsValidDoubleValue(object value)
        {
            var number = (double)value;
            return (!double.IsNaN(number) && !double.IsInfinity(number));
        }

        private static void OnPinkStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (OrangeIntelligenz)d;
            source.UpdatePinkStyle();
        }

        private static void OnOrangeStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (OrangeIntelligenz)d;
            source.UpdateOrangeStyle();
        }

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (OrangeIntelligenz)d;

            // If the minimum value is changed, we need to make sure the maximum and value are still valid.
            source.CoerceValue(MaximumProperty);
            // Maximum is re-coerced before Value, so Value is clamped against the updated Maximum.
            // With Minimum 0, Maximum 1 and Value 0.5, setting Minimum to 2 lifts Maximum to 2 and
            // then Value to 2.
            source.CoerceValue(ValueProperty);

            source.UpdateUserProgress();
        }

        private static object CoerceMaximum(DependencyObject d, object value)
        {
            var source = (OrangeIntelligenz)d;
            var convertedValue = (double)value;

            // Only the lower bound is enforced here. The base value is kept, so a later, lower
            // Minimum lets Maximum return to what was set.
            if (convertedValue < source.Minimum)
            {
                return source.Minimum;
            }

            return value;
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (OrangeIntelligenz)d;
            // Value is re-coerced against the new Maximum before the wedge is redrawn.
            source.CoerceValue(ValueProperty);
            source.UpdateUserProgress();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (OrangeIntelligenz)d;

            //Coerce the value again, just in case Maximum of minimum were off.
            source.CoerceValue(ValueProperty);
            source.UpdateUserProgress();
        }

        private void UpdatePinkStyle()
        {
            // Chooses between the Pink and NotPink states, with transitions.
            VisualStateManager.GoToState(this, PinkStyle ? "Pink" : "NotPink", true);
        }

        private void UpdateOrangeStyle()
        {
            var style = OrangeStyle;
            VisualStateManager.GoToState(this, style.ToString(), true);
        }

        private void UpdateUserProgress()
        {
            // Gives the fraction of the range covered, which is 0 to 1 after clamping. The wedge
            // gets 359 degrees times that fraction, so Minimum 0, Maximum 10 and Value 5 give
            // 179.5. When Maximum equals Minimum this is 0 divided by 0, which is NaN.
            var offset = (Value - Minimum)/(Maximum - Minimum);
            if (userProgressPie != null)
                userProgressPie.WedgeAngle = 359*offset;
        }
    }
}
