using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Input;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
	/// <summary>
	/// Represents one value in the frame. There are always six of them per item. 
	/// </summary>
	[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Reviewed. Suppression is OK here.")]
	public class FrameItem : NotifyPropertyChanged, IDataErrorInfo
	{
		/// <summary>
		/// A reference to the frame model (a robot tree node)
		/// </summary>
		private readonly IFrameParameterViewModel frameViewModel;
		/// <summary>
		/// The name of one of the six frame values (X, Y, Z, A, B, C)
		/// </summary>
		private readonly string name;
		/// <summary>
		/// The resolver to load resource strings, supplied by the parent that contains this item.
		/// </summary>
		private readonly Func<string, string> resolveResource;

		/// <summary>
		/// Holds the original value of the frame item, so that it can be reset to the original
		/// if the user changes the frame in some other way and discrads the changes.
		/// </summary>
		private double originalValue;
		/// <summary>
		/// Holds the copy command
		/// </summary>
		private ICommand copyToClipboard;
		/// <summary>
		/// The original value of the current value text
		/// </summary>
		private string originalValueText;
		/// <summary>
		/// Holds the read command
		/// </summary>
		private ICommand readFromClipboard;
		/// <summary>
		/// Stores the current value of the double as a string - used to identify incomplete user
		/// text input that cannot be interpreted as a double, but should still be retained to be able
		/// to reset (if the user changes other values of the robot and not reaches a valid input there)
		/// </summary>
		private string currentValueText;

		/// <summary>
		/// Initializes a new instance of the <see cref="FrameItem"/> class.
		/// </summary>
		[SuppressMessage("ReSharper", "NotNullMemberIsNotInitialized", Justification = "Fields are set at other points.")]
		public FrameItem(IFrameParameterViewModel frameViewModel, string name, Func<string, string> resolveResource)
		{
			this.frameViewModel = frameViewModel;
			this.name = name;
			this.resolveResource = resolveResource;
			// Captures the frame's current coordinate as the clean baseline, so a new item never
			// starts dirty. The name must already be set here, because GetValue switches on it.
			this.ResetDirtyState();
		}

		/// <summary>
		/// Raised when the IsDirty property changes
		/// </summary>
		public event EventHandler IsDirtyChanged;

		/// <summary>
		/// Returns validation errors
		/// </summary>
		public string this[string columnName]
		{
			// The same error is reported for every bound property, because the only input
			// validated is CurrentValueText.
			get { return this.Error; }
		}

		/// <summary>
		/// Returns an error string for validation, or null
		/// </summary>
		public string Error { get; private set; }

		/// <summary>
		/// Gets a command which copies the parent frame data to the clipboard
		/// </summary>
		public ICommand CopyToClipboard
		{
			get
			{
				return this.copyToClipboard ??
					(this.copyToClipboard = new RelayCommand(obj => { ClipboardHelper.CopyFrameDataToClipboard(this.frameViewModel.Value); }));
			}
		}

		/// <summary>
		/// Gets or sets the value of the frame value as a string (with invariant culture formatting).
		/// </summary>
		/// <remarks>
		/// This value is used to keep the current value of the double text field when the input
		/// cannot be interpreted as a double, but there is still unfinished (incorrect) input made
		/// by the user, that should not yet be changed back.
		/// </remarks>
		public string CurrentValueText
		{
			get
			{
				return this.currentValueText;
			}
			set
			{
				// Exact string comparison: re-entering identical text does no parsing and raises
				// no events.
				if (this.currentValueText == value)
				{
					return;
				}

				// The dirty state is sampled before the text changes, so IsDirtyChanged fires only
				// when the state actually flips.
				bool isDirty = this.IsDirty;
				this.currentValueText = value;
				this.FirePropertyChanged(() => this.CurrentValueText);

				double valueAsDouble;
				// Only a sign and a decimal point are accepted, with an invariant "." separator.
				// Exponent and thousands separators are rejected, so "1.28E-05" and "1,000" both
				// fail to parse and set Error.
				if (double.TryParse(this.currentValueText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out valueAsDouble))
				{
					this.Error = null;
					// SetValue returns early when the parsed value is close to the stored
					// coordinate. In that case the frame and the Error set just above are the only
					// state touched.
					this.SetValue(valueAsDouble);
					//// some numbers become non-parsable after they are rounded, so we
					//// allow direct input even after rounding (i. e. 1.28E-05),
					//// but cautiously
					if (Math.Abs(valueAsDouble) < 0.000001)
					{
						// Restores the user's exact text only for tiny values, so the field is not
						// replaced by a reformatted form. For example, "0.0000005" stays as typed.
						this.currentValueText = value;
					}

					if (isDirty != this.IsDirty)
					{
						this.RaiseIsDirtyChanged();
					}
				}
				else
				{
					// Unparseable text is kept in currentValueText while the frame value stays
					// unchanged. IsDirty still turns true, because the text no longer matches
					// originalValueText.
					this.Error = this.resolveResource("InvalidInput");
					if (isDirty != this.IsDirty)
					{
						this.RaiseIsDirtyChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets a reference to the frame in which this value resides
		/// </summary>
		public IFrameParameterViewModel FrameViewModel { get { return this.frameViewModel; } }

		/// <summary>
		/// Gets a value indicating whether this instance has changes.
		/// </summary>
		public bool IsDirty
		{
			get
			{
                // compare with tolerance => multiple values are divided by up to 1000 and have to be multiplied 
                //later => e. g. -0.000000000000002 * 1000 == -0.00000000000000200;
			    return !DoubleUtil.AreClose(this.Value, this.originalValue) ||
				       !this.originalValueText.Equals(this.currentValueText);
			}
		}

		/// <summary>
		/// Gets the name of the frame item (X, Y, Z, A, B or C)
		/// </summary>
		public string Name { get { return this.name; } }
       
		/// <summary>
		/// Gets the name of the frame parameter type.
		/// </summary>
		public string ParameterType { get { return "NumericFloat"; } }

		/// <summary>
		/// Gets a command which reads the parent frame data from the clipboard
		/// </summary>
		public ICommand ReadFromClipBoard
		{
			get
			{
				return this.readFromClipboard ??
					(this.readFromClipboard = new RelayCommand(this.FillFrameDataFromClipboard, obj => ClipboardHelper.ClipboardContainsFrameData()));
			}
		}

		/// <summary>
		/// Gets or sets the value of the frame item.
		/// </summary>
		public double Value
		{
			get
			{
				return GetValue();
			}

			set
			{
				this.SetValue(value);
				// Writing through Value overwrites pending invalid text with the invariant-culture
				// form of the number.
				this.currentValueText = value.ToString(CultureInfo.InvariantCulture);
				this.FirePropertyChanged(() => this.CurrentValueText);
			}
		}

		/// <summary>
		/// Raises the property changed event for the IsDirty property.
		/// </summary>
		[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Reviewed. Suppression is OK here.")]
		public void RaiseIsDirtyChanged()
		{
			EventHandler handler = this.IsDirtyChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Remembers the original value of the frame item
		/// </summary>
		[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Reviewed. Suppression is OK here.")]
		public void ResetDirtyState()
		{
			// The text baseline is derived from the value, so the two baselines always agree after
			// a reset.
			this.originalValue = this.GetValue();
			this.originalValueText = this.originalValue.ToString(CultureInfo.InvariantCulture);
			this.currentValueText = this.originalValueText;
			// Error is cleared after IsDirty is notified, and no change notification is raised for
			// Error itself.
			this.FirePropertyChanged(() => this.IsDirty);
			this.Error = null;
		}

		/// <summary>
		/// Nothing to save here
		/// </summary>
		public void Save()
		{            
		}

		/// <summary>
		/// Raises the <see cref="NotifyPropertyChanged.FirePropertyChanged{T}(Expression{System.Func{T}})" />, <see cref="IsDirty" />
		/// and <see cref="CurrentValueText" /> event for the <see cref="FrameItem.Value" /> field.
		/// </summary>
		[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Reviewed. Suppression is OK here.")]
		internal void FireValueChanged()
		{
			this.FirePropertyChanged(() => this.Value);
			this.FirePropertyChanged(() => this.IsDirty);
			this.FirePropertyChanged(() => this.CurrentValueText);
		}

		/// <summary>
		/// Fills all data from the clipboard into the frame
		/// </summary>
		[SuppressMessage("ReSharper", "UnusedParameter.Local")]
		private void FillFrameDataFromClipboard(object obj)
		{
			var readFrame = ClipboardHelper.GetFrameDataFromClipboard();
			if (readFrame != null)
			{
				// Replaces the whole frame, all six coordinates, not just this item's. Sibling
				// items learn of it only when FireValueChanged is called on them.
				this.frameViewModel.Value = readFrame.Value;
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2208: Property name should be used", Justification = "Name is passed to constructor and this is safer.")]
		private double GetValue()
		{
			switch (this.name)
			{
				case "X":
					return this.frameViewModel.Value.X;
				case "Y":
					return this.frameViewModel.Value.Y;
				case "Z":
					return this.frameViewModel.Value.Z;
				case "A":
					return this.frameViewModel.Value.A;
				case "B":
					return this.frameViewModel.Value.B;
				case "C":
					return this.frameViewModel.Value.C;
				default:
					// Any name other than X, Y, Z, A, B or C throws here. Since the constructor
					// calls ResetDirtyState, a bad name fails at construction.
					throw new InvalidDataException("Name must be X, Y, Z, A, B or C");
			}
		}

		/// <summary>
		/// Sets the value of the frame item.
		/// </summary>
		/// <param name="value">The new value.</param>
		[SuppressMessage("ReSharper", "ExplicitCallerInfoArgument", Justification = "Reviewed. Suppression is OK here.")]
		private void SetValue(double value)
		{
			bool isDirty = this.IsDirty;
			// The frame is read, modified and then written back as a whole through
			// frameViewModel.Value, so the view model's setter sees every change.
			var currentFrame = this.frameViewModel.Value;
            
            //=> DoubleUtil.AreClose handles the case where (value == 0.0) && (currentFrame.X = -2.47032822920623E-16)
			switch (this.name)
			{
				case "X":
					// The tolerant comparison skips writes of near-equal values, such as 0.0
					// against a value of about -2.5E-16, which avoids spurious change
					// notifications.
					if (DoubleUtil.AreClose(currentFrame.X, value))
					{
						return;
					}
					currentFrame.X = value;
					break;
				case "Y":
					if (DoubleUtil.AreClose(currentFrame.Y, value))
					{
						return;
					}
					currentFrame.Y = value;
					break;
				case "Z":
					if (DoubleUtil.AreClose(currentFrame.Z, value))
					{
						return;
					}
					currentFrame.Z = value;
					break;
				case "A":
					if (DoubleUtil.AreClose(currentFrame.A, value))
					{
						return;
					}
					currentFrame.A = value;
					break;
				case "B":
					if (DoubleUtil.AreClose(currentFrame.B, value))
					{
						return;
					}
					currentFrame.B = value;
					break;
				case "C":
					if (DoubleUtil.AreClose(currentFrame.C, value))
					{
						return;
					}
					currentFrame.C = value;
					break;
			}
			
			// An unknown name falls through the switch and writes the frame back unchanged.
			this.frameViewModel.Value = currentFrame;
			this.Error = null;

			this.FirePropertyChanged(() => this.Value);
			this.FirePropertyChanged(() => this.IsDirty);
            
			if (isDirty != this.IsDirty)
			{
				this.RaiseIsDirtyChanged();
			}
		}
	}
}
