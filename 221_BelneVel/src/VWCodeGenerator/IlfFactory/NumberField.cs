using System;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
	/// <summary>
	/// Integer input field bounded by Min and Max with a step size; the stored text is clamped
	/// whenever it is read or written.
	/// </summary>
	class NumberField : BaseIlfElement
	{
        private int min = int.MinValue;
        private int max = int.MaxValue;
        private int step = 1;

		public NumberField() : base()
		{
		}

		public NumberField(string value) : base(value)
		{
		}

        public NumberField(string value, IInlineForm parent) : base(value, parent)
		{
		}
        
		public NumberField(string value, int min, int max, int step) : base (value)
		{
			this.min = min;
			this.max = max;
			this.step = step;
		}

        public NumberField(string value, int min, int max, int step, IInlineForm parent) : base(value, parent)
		{
			this.min = min;
			this.max = max;
			this.step = step;
		}

		public NumberField(string value, bool enable, string softkeyBar, bool visible, string key, string fileName) : base(value, enable, softkeyBar, visible, key, fileName)
		{
		}

        public NumberField(string value, bool enable, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent) : base(value, enable, softkeyBar, visible, key, fileName, parent)
		{
		}

        public NumberField(string value, int min, int max, int step, bool enable, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent) : base(value, enable, softkeyBar, visible, key, fileName,parent)
		{
			this.min = min;
			this.max = max;
			this.step = step;
		}

        public NumberField(string value, int min, int max, int step, bool enable, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent, VisualGroupModifier visualGroup) : base(value, enable, softkeyBar, visible, key, fileName, parent, visualGroup)
        {
            this.min = min;
            this.max = max;
            this.step = step;
        }

		/// <summary>
		/// Gets or Sets the min value of this instance
		/// </summary>
		public int Min
		{
			get
			{
				return min;
			}
			set
			{
				min = value;
			}
		}

		/// <summary>
		/// Gets or Sets the max value of this instance
		/// </summary>
		public int Max
		{
			get
			{
				return max;
			}
			set
			{
				max = value;
			}
		}

		/// <summary>
		/// Gets or Sets the step value of this instance
		/// </summary>
		public int Step
		{
			get
			{
				return step;
			}
			set
			{
				step = value;
			}
		}

		/// <summary>
		/// Gets or Sets the value of this instance
		/// </summary>
		public override string Value
		{
			get
			{
				// Clamping on read also catches Min or Max changed after the value was set.
				CheckMinMaxLimit();
				return base.Value;
			}
			set
			{
				base.Value = value;
				CheckMinMaxLimit();
			}
		}

		/// <summary>
		/// Gets the XML string representation for this object
		/// </summary>
		public override string XMLString
		{
			get
			{
				return string.Format("<Number Value=\"{0}\" Visible=\"{1}\" EnableInput=\"{2}\" Min=\"{3}\" Max=\"{4}\" Step=\"{5}\"/>{6}",
					ValidateXMLString(Value),
					Visible.ToString().ToLower(),
					Enable.ToString().ToLower(),
					Min,
					Max,
					Step,
					Environment.NewLine);
			}
		}

        public override object Clone()
        {
            return new NumberField(Value, Min, Max, Step, Enable, SoftkeyBar, Visible, Key, FileName, Parent, VisualGroup);
        }

		/// <summary>
		/// Checks if the value is larger than the max value and 
		/// sets the value to max if needed.
		/// Checks if the value is smaller than the min value and 
		/// sets the value to min if needed.
		/// </summary>
		private void CheckMinMaxLimit()
		{
			// Text that does not parse counts as 1, so it stays unchanged when 1 lies within the
			// range and is otherwise replaced by the nearer limit; with Min 5 it becomes "5".
			int meValue = ValueToInt (base.Value);
			// Min is not checked against Max; if Min is greater than Max, any value above Max
			// becomes Max.
			if (meValue > max)
			{
				base.Value = max.ToString();
			}
			else if (meValue < min)
			{
				base.Value = min.ToString();
			}
		}

		/// <summary>
		/// Converts the string value to integer
		/// </summary>
		/// <remarks>
		/// In case of an error it just sets 1 as return value
		/// </remarks>
		/// <param name="sValue">It is the string value</param>
		/// <returns>The converted integer value</returns>
		private int ValueToInt (string sValue)
		{
			try
			{
				return int.Parse(sValue);
			}
			catch
			{
				// Falls back to 1 for null, non-numeric or out-of-int-range text.
				return 1;
			}
		}
	}
}
