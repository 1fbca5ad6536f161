/*
 * Wraps a slider with increment and decrement repeat buttons, shows its value as text, and pushes
 * the slider's Value binding to its source at a chosen moment. UpdateSourceValueTrigger picks that
 * moment: on each value change, when the mouse is released on the slider or a button, or never.
 * Each handler first checks e.Source, so it reacts only to its own element. It then passes its
 * moment to UpdateSource, which writes through the cached binding expression only when the moment
 * matches. Step sizes come from the SliderModel in the DataContext.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;

using BelneVel.Common.ControlsModel.SliderModel;
using BelneVel.Common.Controls;


namespace BelneVel.Technology.Controls
{
    /// <summary>
    /// Moments at which the Value binding is pushed. UpdateSource is only ever called with
    /// ValueChanged or EndOfUserAction, so None means the control itself never pushes.
    /// </summary>
    public enum UpdateSourceValueType
    {
        None,
        ValueChanged,
        EndOfUserAction
    }

    /// <summary>
    /// Interaction logic for SliderView.xaml
    /// </summary>
    public partial class SliderControl : ReflectableUserControl, INotifyPropertyChanged
    {
        #region Data fields

        /// <summary>
        /// Read from DataContext on first use and then kept.
        /// </summary>
        private SliderModel sliderModel;
        /// <summary>
        /// Binding expression of the slider's Value, fetched the first time a push is needed.
        /// </summary>
        private BindingExpression sliderValueBindingExpression;

        #endregion Data fields

        #region Constructors

        public SliderControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Dependency Properties

        public static readonly DependencyProperty UpdateSourceValueTriggerProperty =
            DependencyProperty.Register("UpdateSourceValueTrigger", typeof(UpdateSourceValueType), typeof(SliderControl));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(SliderControl));

        /// <summary>
        /// Decimal places shown by FormattedSliderValue. The default of 0 gives whole numbers.
        /// </summary>
        public static readonly DependencyProperty NumberOfDigitsProperty =
            DependencyProperty.Register("NumberOfDigits", typeof(int), typeof(SliderControl));

        #endregion Dependency Properties

        #region PropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion PropertyChanged event

        #region Properties

        public UpdateSourceValueType UpdateSourceValueTrigger
        {
            get { return (UpdateSourceValueType)GetValue(UpdateSourceValueTriggerProperty); }
            set { SetValue(UpdateSourceValueTriggerProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public int NumberOfDigits
        {
            get { return (int)GetValue(NumberOfDigitsProperty); }
            set { SetValue(NumberOfDigitsProperty, value); }
        }

        public string FormattedSliderValue
        {
            get
            {
                // Falls back to zero while the slider part does not exist yet.
                double value = slider?.Value ?? 0;
                // For example, NumberOfDigits 2 and Value 3.14159 give format "F2" and the text
                // "3.14". The invariant culture always uses a dot as the separator.
                return value.ToString("F" + NumberOfDigits, CultureInfo.InvariantCulture);
            }
        }

        private SliderModel SliderModel
        {
            get
            {
                if (sliderModel == null)
                {
                    // A DataContext of another type makes this cast throw. A null DataContext
                    // leaves the field null, and it is read again on the next access.
                    sliderModel = (SliderModel)DataContext;
                }
                return sliderModel;
            }
        }

        private BindingExpression SliderValueBindingExpression
        {
            get
            {
                if (sliderValueBindingExpression == null)
                {
                    // The slider's Value must be bound whenever the trigger is not None. Otherwise
                    // this is null and UpdateSource cannot use it.
                    sliderValueBindingExpression =
                        slider.GetBindingExpression(RangeBase.ValueProperty);
                }
                return sliderValueBindingExpression;
            }
        }

        #endregion Properties

        #region Event Handlers

        private void OnIncrementButtonClicked(object sender, RoutedEventArgs e)
        {
            if (e.Source == repeatButtonInc)
            {
                // The model picks the next step from the current value. Setting Value raises
                // ValueChanged, so OnSliderValueChanged runs as well.
                slider.Value = SliderModel.GetNextValue(slider.Value);
                UpdateSource(UpdateSourceValueType.ValueChanged);
            }
        }

        private void OnIncrementButtonPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source == repeatButtonInc)
            {
                // Releasing the mouse on the repeat button ends the repeated clicks, so this
                // counts as the end of the user action.
                UpdateSource(UpdateSourceValueType.EndOfUserAction);
            }
        }

        private void OnDecrementButtonClicked(object sender, RoutedEventArgs e)
        {
            if (e.Source == repeatButtonDec)
            {
                slider.Value = SliderModel.GetPreviousValue(slider.Value);
                UpdateSource(UpdateSourceValueType.ValueChanged);
            }
        }

        private void OnDecrementButtonPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source == repeatButtonDec)
            {
                UpdateSource(UpdateSourceValueType.EndOfUserAction);
            }
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.Source == slider)
            {
                // FormattedSliderValue is computed from slider.Value, so bindings on it are told
                // to re-read it here.
                FirePropertyChanged("FormattedSliderValue");
                UpdateSource(UpdateSourceValueType.ValueChanged);
            }
        }

        private void OnSliderPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source == slider)
            {
                UpdateSource(UpdateSourceValueType.EndOfUserAction);
            }
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Updates the source of the binding if the <see cref="UpdateSourceValueTrigger">UpdateSourceValueTrigger</see>
        /// matches the given condition.
        /// </summary>
        private void UpdateSource(UpdateSourceValueType condition)
        {
            // For example, with the trigger set to EndOfUserAction, dragging calls this with
            // ValueChanged and nothing is written. The mouse-up call matches and writes the final
            // value once.
            if (UpdateSourceValueTrigger == condition)
            {
                SliderValueBindingExpression.UpdateSource();
            }
        }

        #endregion Private Methods
    }
}
