namespace BelneVel.KRCModel.Robot
{
	using System;
	using System.Globalization;
	using BelneVel.KRLDom;

	public partial class Frame
	{
		public Frame()
		{
		}

		/// <summary>
		/// A frame from a KRL FRAME/POS value read from the controller; components the value does
		/// not hold stay 0, and no value gives the zero frame.
		/// </summary>
		public Frame(StructValue value)
		{
			if (value == null)
			{
				return;
			}

			this.X = Component(value, "X");
			this.Y = Component(value, "Y");
			this.Z = Component(value, "Z");
			this.A = Component(value, "A");
			this.B = Component(value, "B");
			this.C = Component(value, "C");
		}

		private static double Component(StructValue value, string name)
		{
			foreach (ADSVariable field in value.Fields)
			{
				if (string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase) && field.Value != null)
				{
					return Convert.ToDouble(field.Value.Value, CultureInfo.InvariantCulture);
				}
			}

			return 0.0;
		}
	}
}
