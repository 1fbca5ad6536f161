/*
 * KRL POS: a FRAME plus the integer values S and T, carried in entries 6 and 7 of the flat double
 * array. GetProperties appends S and T after the frame properties and caches the result in its own
 * static list.
 */
using System;
using System.Reflection;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
	public class KrlPosClass : KrlFrameClass, IKrlPos
	{
		private static readonly KrlPosClass type = new KrlPosClass();

		private static PropertyInfo[] sortedProperties;

		private int s;
		private int t;

		public KrlPosClass() : this(string.Empty)
		{
			TypeName = "POS";
		}

		public KrlPosClass(string variableName) : base(variableName)
		{
			TypeName = "POS";
		}

		public static KrlPosClass Type
		{
			get { return type; }
		}

		public int S
		{
			get { return s; }
			set
			{
				if (value != s)
				{
					HasChanged = true;
				}
				s = value;
				FireValueChanged();
			}
		}

		public int T
		{
			get { return t; }
			set
			{
				if (value != t)
				{
					HasChanged = true;
				}
				t = value;
				FireValueChanged();
			}
		}

		public override void Reset()
		{
			// Eight zeros cover the frame plus S and T; E6POS overrides this with 14.
			SetValues(new double[8]);
		}

		public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
		{
			var otherStruct = otherVariable as KrlPosClass;
			return otherStruct != null;
		}

		public override PropertyInfo[] GetProperties()
		{
			if (sortedProperties != null)
			{
				return sortedProperties;
			}

			var basePropertyInfos = base.GetProperties();
            var derivedPropertyInfos = typeof(KrlPosClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
			sortedProperties = new PropertyInfo[basePropertyInfos.Length + derivedPropertyInfos.Length];
			// The frame properties come first and S and T follow them.
			derivedPropertyInfos.CopyTo(sortedProperties, basePropertyInfos.Length);
			basePropertyInfos.CopyTo(sortedProperties, 0);
			return sortedProperties;
		}

		protected override void SetInternalValues(double[] frame)
		{
			base.SetInternalValues(frame);
			// Casting the double to int drops the fractional part toward zero, so 2.9 becomes 2
			// and -1.5 becomes -1.
			S = (int) frame[6];
			T = (int) frame[7];
		}
	}
}
