/*
 * View model for one data point. It turns raw readings into a display value in the selected unit,
 * tracks running Min and Max, colors the value against warning and error limits, and samples
 * History for monitorable types. The owning module calls Update with each reading. IConvertible
 * values that are not strings or bit fields take a numeric path: scaling, unit conversion, limit
 * checks and history. Every other value is stored as it comes. The view model subscribes to its
 * own PropertyChanged so that a Unit change converts Value, Min and Max from lastUnit into the new
 * unit. The module's subscription recomputes the module color.
 */
namespace BelneVel.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;
    using System.Windows.Media;

    using BelneVel.Contracts;
    using BelneVel.Contracts.DataAccess;
    using BelneVel.Contracts.Monitoring;
    using BelneVel.Diagnostics.Configuration;

    using ValueType = BelneVel.Contracts.Monitoring.ValueType;

    [CLSCompliant(false)]
    public class VariableDiagnosticsViewModel : DiagnosticsMonitor.DiagnosticsViewModelBase
    {
        /// <summary>
        /// Taken from the data point, with NaN or infinity replaced by 1.
        /// </summary>
        private readonly double scaleFactor;
        private readonly UnitConverter unitConverter;
        private IEnumerable<Unit> availableUnits;
        private double errorMax;
        private double errorMin;
        private DataIdentifier identifier;
        /// <summary>
        /// Timestamp of the last History sample. It starts at 0, so a reading later than 10 seconds
        /// after tick zero is sampled at once.
        /// </summary>
        private long lastTicks;
        /// <summary>
        /// The unit in effect before the latest Unit change. It is set only by the Unit setter and
        /// cleared after the Unit case has converted the values.
        /// </summary>
        private Unit lastUnit;
        private IComparable max;
        private IComparable min;
        private Color selectedColor;
        private Unit unit;
        /// <summary>
        /// True while values are being converted after a Unit change; the handler ignores every
        /// notification during that time.
        /// </summary>
        private bool updateUnit;
        private object value;
        private double warningMax;
        private double warningMin;
        /// <summary>
        /// NaN until a double value arrives.
        /// </summary>
        private double valueAsDouble = double.NaN;

        /// <summary>
        /// The default unit comes from the converter for the data point's quantity and the owner's
        /// unit system. Both handlers are attached last, so the initial limit and value assignments
        /// reach neither of them.
        /// </summary>
        internal VariableDiagnosticsViewModel(ModuleDiagnosticsViewModel owner, DataPointDescription dataPoint)
        {
            if (dataPoint == null)
            {
                throw new ArgumentNullException(nameof (dataPoint));
            }

            this.DataPointDescription = dataPoint;
            this.scaleFactor = double.IsInfinity(dataPoint.ScaleFactor) || double.IsNaN(dataPoint.ScaleFactor)
                                   ? 1
                                   : dataPoint.ScaleFactor;
            this.Name = dataPoint.Name;
            this.unitConverter = owner.Converter;
            this.unit = owner.Converter.GetDefaultUnit(dataPoint.Quantity, owner.UnitSystem);

            this.InitializeCultureDependentStrings();
            this.IsMonitorable = dataPoint.Type.IsMonitorable();
            this.WarningMin = dataPoint.MinimumWarningLimit;
            this.WarningMax = dataPoint.MaximumWarningLimit;
            this.ErrorMin = dataPoint.MinimumErrorLimit;
            this.ErrorMax = dataPoint.MaximumErrorLimit;
            this.ValueAsDouble = double.NaN;
            this.selectedColor = Colors.Transparent;

            this.PropertyChanged += this.OnVariableDiagnosticsViewModelPropertyChanged;
            this.PropertyChanged += owner.OnVariablePropertyChanged;
        }

        public IEnumerable<Unit> AvailableUnits
        {
            get
            {
                // Fetched once from the converter and cached.
                return this.availableUnits
                       ?? (this.availableUnits = this.unitConverter.GetUnits(this.DataPointDescription.Quantity));
            }
        }

        /// <summary>
        /// True if any available unit has a quantity other than None; false when there are no
        /// units.
        /// </summary>
        public bool UnitsAvailable
        {
            get
            {
                foreach (Unit unit in this.AvailableUnits)
                {
                    if (unit.Quantity != PhysicalQuantity.None)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public double ErrorMax
        {
            get
            {
                return this.errorMax;
            }

            set
            {
                if (this.errorMax == value)
                {
                    return;
                }

                this.errorMax = value;
                this.FirePropertyChanged("ErrorMax");
            }
        }

        public double ErrorMin
        {
            get
            {
                return this.errorMin;
            }

            set
            {
                if (this.errorMin == value)
                {
                    return;
                }

                this.errorMin = value;
                this.FirePropertyChanged("ErrorMin");
            }
        }

        public DataSet History { get; private set; }

        public bool IsMonitorable { get; private set; }

        public IComparable Max
        {
            get
            {
                // A double is returned as its current-culture string; any other value is returned
                // unchanged.
                if (this.max is double)
                {
                    return this.max.ToString();
                }

                return this.max;
            }

            private set
            {
                // Skips the update when the stored value compares equal or is the same reference,
                // which covers null to null.
                if (((this.max != null) && (this.max.CompareTo(value) == 0)) || ReferenceEquals(this.max, value))
                {
                    return;
                }

                this.max = value;
                this.FirePropertyChanged("Max");
            }
        }

        public IComparable Min
        {
            get
            {
                if (this.min is double)
                {
                    return this.min.ToString();
                }

                return this.min;
            }

            private set
            {
                if (((this.min != null) && (this.min.CompareTo(value) == 0)) || ReferenceEquals(this.min, value))
                {
                    return;
                }

                this.min = value;
                this.FirePropertyChanged("Min");
            }
        }

        public Color SelectedColor
        {
            get
            {
                return this.selectedColor;
            }

            set
            {
                if (this.SelectedColor == value)
                {
                    return;
                }

                this.selectedColor = value;
                this.FirePropertyChanged("SelectedColor");
            }
        }

        public Unit Unit
        {
            get
            {
                return this.unit;
            }

            set
            {
                if (this.unit == value)
                {
                    return;
                }

                this.lastUnit = this.unit;
                this.unit = value;
                this.FirePropertyChanged("Unit");
            }
        }

        /// <summary>
        /// Stores Enum values as their name and BitField values as the bit's name. Integer types
        /// are compared as doubles, so 5.0 replacing 5.0 raises nothing. Other types are compared
        /// with Equals.
        /// </summary>
        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                // Recomputed before any early return, so ValueAsDouble can change even when Value
                // does not.
                this.ValueAsDouble = value is double ? (double) value : double.NaN;

                if ((this.value == null) && (value == null))
                {
                    return;
                }

                switch (this.DataPointDescription.Type)
                {
                    case ValueType.Enum:
                        // Enum readings arrive as a double, which is truncated to an int index.
                        var index = (double) value;
                        string valueString = ((EnumDataPointDescription) this.DataPointDescription).GetValueString(
                            (int) index);
                        if (valueString.Equals(this.value))
                        {
                            return;
                        }

                        this.value = valueString;
                        break;

                    case ValueType.BitField:
                        string name = ((BitFieldDataPointDescription) this.DataPointDescription).GetBitIndexName(
                            (int) value);
                        if (name.Equals(this.value))
                        {
                            return;
                        }

                        this.value = name;
                        break;

                    case ValueType.Byte:
                    case ValueType.Word:
                    case ValueType.Dword:
                    case ValueType.Lword:
                    case ValueType.SByte:
                    case ValueType.Short:
                    case ValueType.Int:
                    case ValueType.Long:
                        if (this.value != null)
                        {
                            double asDouble = (double) value;
                            if (Math.Abs((double) this.value - asDouble) <= double.Epsilon)
                            {
                                return;
                            }
                        }

                        this.value = value;
                        break;

                    default:
                        if (value.Equals(this.value))
                        {
                            return;
                        }

                        this.value = value;
                        break;
                }

                this.FirePropertyChanged("Value");
            }
        }

        public double ValueAsDouble
        {
            get
            {
                return this.valueAsDouble;
            }

            private set
            {
                if (this.valueAsDouble == value)
                {
                    return;
                }

                this.valueAsDouble = value;
                this.FirePropertyChanged("ValueAsDouble");
            }
        }

        public double WarningMax
        {
            get
            {
                return this.warningMax;
            }

            set
            {
                if (this.warningMax == value)
                {
                    return;
                }

                this.warningMax = value;
                this.FirePropertyChanged("WarningMax");
            }
        }

        public Func<string, object> ThresholdValidationAction
        {
            get
            {
                return this.ThresholdValidation;
            }
        }

        /// <summary>
        /// Returns null when the text is valid, null or "NaN". It returns the localized
        /// EnterValidThreshold text when the text contains "." or does not parse as a double: "42"
        /// passes, while "3.5" and "abc" fail.
        /// </summary>
        private object ThresholdValidation(string arg)
        {
            var rm = new ResourceManager("BelneVel.Diagnostics.Resources.ViewModelResources", this.GetType().Assembly);

            string error = rm.GetString("EnterValidThreshold", CultureInfo.CurrentUICulture);
            if ((arg == null) || arg.CompareTo("NaN") == 0)
            {
                return null;
            }

            if (arg.Contains("."))
            {
                return error;
            }

            double value;
            if (double.TryParse(arg, out value) == false)
            {
                return error;
            }


            return null;
        }

        public double WarningMin
        {
            get
            {
                return this.warningMin;
            }

            set
            {
                if (this.warningMin == value)
                {
                    return;
                }

                this.warningMin = value;
                this.FirePropertyChanged("WarningMin");
            }
        }

        internal DataPointDescription DataPointDescription { get; private set; }

        internal DataIdentifier Identifier
        {
            get
            {
                // Created once from the data point and then reused.
                return this.identifier ?? (this.identifier = this.DataPointDescription.CreateIdentifier());
            }
        }

        internal string Name { get; private set; }

        /// <summary>
        /// Clearing both makes the next Update start Min and Max again from that reading.
        /// </summary>
        public void ResetMinMax()
        {
            this.Min = null;
            this.Max = null;
        }

        internal void InitializeCultureDependentStrings()
        {
            string displayName = this.DataPointDescription.DisplayName;
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = this.DataPointDescription.Name;
            }

            this.DisplayName = displayName;
            this.Description = this.DataPointDescription.Description;
        }

        /// <summary>
        /// Numeric path example: a raw 250 with scale factor 0.1 becomes 25, which is then
        /// converted for the data point's quantity into Unit. A conversion exception gives NaN.
        /// </summary>
        internal void Update(TimestampedValue timestampedValue)
        {
            object value = timestampedValue.Value;
            var convertible = value as IConvertible;
            if ((convertible != null) && !(convertible is string) && (this.DataPointDescription.Type != ValueType.BitField))
            {
                double doubleValue;
                try
                {
                    doubleValue = UnitConverter.Convert(
                        convertible.ToDouble(CultureInfo.InstalledUICulture) * this.scaleFactor,
                        this.DataPointDescription.Quantity,
                        this.Unit);
                }
                catch (Exception)
                {
                    doubleValue = double.NaN;
                }

                this.Value = doubleValue;

                // The first non-NaN reading sets both Min and Max; later readings only widen the
                // range.
                if (!double.IsNaN(doubleValue))
                {
                    if (this.min == null)
                    {
                        this.Min = doubleValue;
                        this.Max = doubleValue;
                    }
                    else
                    {
                        if (this.min.CompareTo(doubleValue) > 0)
                        {
                            this.Min = doubleValue;
                        }

                        if (this.max.CompareTo(doubleValue) < 0)
                        {
                            this.Max = doubleValue;
                        }
                    }
                }

                // Green inside the limits, gold outside a warning limit, red outside an error
                // limit. Red overrides gold, and NaN shows black. With WarningMax 80 and ErrorMax
                // 100, a reading of 90 is gold and 120 is red.
                Color color = Colors.Green;
                if (double.IsNaN(doubleValue))
                {
                    color = Colors.Black;
                }
                else
                {
                    if (IsGreater(this.WarningMin, doubleValue) || IsGreater(doubleValue, this.WarningMax))
                    {
                        color = Colors.Gold;
                    }

                    if (IsGreater(this.ErrorMin, doubleValue) || IsGreater(doubleValue, this.ErrorMax))
                    {
                        color = Colors.Red;
                    }
                }

                this.Color = color;

                // 100000000 ticks is 10 seconds, so History gets at most one sample every 10
                // seconds. The time is stored in seconds (ticks × 1e-7).
                if (this.IsMonitorable)
                {
                    long ticks = timestampedValue.Timestamp.Ticks;
                    if (ticks - this.lastTicks > 100000000)
                    {
                        if (this.History == null)
                        {
                            this.History = new DataSet(720);
                        }

                        this.lastTicks = ticks;
                        this.History.Add(ticks * 1e-7, doubleValue);
                        this.FirePropertyChanged("History");
                    }
                }
            }
            else
            {
                // Non-numeric path covering strings, bit fields and other values. Min and Max
                // track comparable values that are not strings. If CompareTo throws
                // ArgumentException, that bound stays as it is. Values that are not comparable set
                // both bounds to "--" once, while Min is still null.
                this.Value = value;
                var comparable = value as IComparable;
                if ((comparable != null) && !(comparable is string))
                {
                    bool firePropertyForMin = this.min == null;
                    if (!firePropertyForMin)
                    {
                        try
                        {
                            firePropertyForMin = comparable.CompareTo(this.min) < 0;
                        }
                        catch (ArgumentException)
                        {
                            // Maybe implemented incorrectly
                        }
                    }

                    if (firePropertyForMin)
                    {
                        this.Min = comparable;
                    }

                    bool firePropertyForMax = this.max == null;
                    if (!firePropertyForMax)
                    {
                        try
                        {
                            firePropertyForMax = comparable.CompareTo(this.max) > 0;
                        }
                        catch (ArgumentException)
                        {
                            // Maybe implemented incorrectly
                        }
                    }

                    if (firePropertyForMax)
                    {
                        this.Max = comparable;
                    }
                }
                else if (this.min == null)
                {
                    this.Min = "--";
                    this.Max = "--";
                }
            }
        }

        protected sealed override void InternalFirePropertyChanged(string propertyName)
        {
            base.InternalFirePropertyChanged(propertyName);
        }

        /// <summary>
        /// A NaN on either side gives false, so a NaN limit turns that check off.
        /// </summary>
        private static bool IsGreater(double v1, double v2)
        {
            if (double.IsNaN(v1))
            {
                return false;
            }

            if (double.IsNaN(v2))
            {
                return false;
            }

            return v1 > v2;
        }

        private void OnVariableDiagnosticsViewModelPropertyChanged(object theSender, PropertyChangedEventArgs e)
        {
            if (this.updateUnit)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "Value":
                    this.UpdateDisplayValue();
                    break;

                // Converts Value, Min and Max from lastUnit to the new Unit. The guard keeps the
                // notifications this raises from converting a second time.
                case "Unit":
                    this.updateUnit = true;
                    this.UpdateDisplayValue();
                    this.UpdateDisplayMin();
                    this.UpdateDisplayMax();
                    this.lastUnit = null;
                    this.updateUnit = false;
                    break;

                case "Min":
                    this.UpdateDisplayMin();
                    break;

                case "Max":
                    this.UpdateDisplayMax();
                    break;
            }
        }

        /// <summary>
        /// Acts only on a double Max and only while lastUnit is set, that is, within the Unit case.
        /// </summary>
        private void UpdateDisplayMax()
        {
            if (!(this.max is double))
            {
                return;
            }

            if (this.lastUnit == null)
            {
                return;
            }

            this.Max = UnitConverter.Convert((double) this.max, this.lastUnit, this.Unit);
        }

        /// <summary>
        /// Same rules as UpdateDisplayMax, applied to Min.
        /// </summary>
        private void UpdateDisplayMin()
        {
            if (!(this.min is double))
            {
                return;
            }

            if (this.lastUnit == null)
            {
                return;
            }

            this.Min = UnitConverter.Convert((double) this.min, this.lastUnit, this.Unit);
        }

        /// <summary>
        /// Same rules as UpdateDisplayMax, applied to Value; the Value setter then also updates
        /// ValueAsDouble.
        /// </summary>
        private void UpdateDisplayValue()
        {
            if (!(this.value is double))
            {
                return;
            }

            if (this.lastUnit == null)
            {
                return;
            }

            this.Value = UnitConverter.Convert((double) this.value, this.lastUnit, this.Unit);
        }
    }
}
