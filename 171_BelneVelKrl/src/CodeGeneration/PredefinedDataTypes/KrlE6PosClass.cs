/*
 * KRL E6POS: a POS extended by six double external-axis values E1 to E6. All values travel in one
 * flat double array of 14 entries. Entries 0–5 hold the frame, 6–7 hold S and T, and 8–13 hold
 * E1–E6. Each level of SetInternalValues fills its own slice after calling the base. GetProperties
 * lists the inherited properties first and then this class's own, and caches the result in a
 * static array shared by all instances.
 */
using System;
using System.Reflection;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
	public class KrlE6PosClass : KrlPosClass, IKrlE6Pos
	{
		private double e1;
		private double e2;
		private double e3;
		private double e4;
		private double e5;
		private double e6;
		private static readonly KrlE6PosClass type = new KrlE6PosClass();

		private static PropertyInfo[] sortedProperties;

	    public KrlE6PosClass() : base(string.Empty)
	    {
	        TypeName = "E6POS";
	    }

	    public KrlE6PosClass(string variableName) : base(variableName)
		{
			TypeName = "E6POS";
		}

		public static KrlE6PosClass Type
		{
			get { return type; }
		}

		public double E1
		{
			get { return e1; }
			set
			{
				if (value != e1)
				{
					// HasChanged is set only when the value differs and is not cleared here, but
					// ValueChanged is raised on every assignment.
					HasChanged = true;
				}
				e1 = value;
				FireValueChanged();
			}
		}

		public double E2
		{
			get { return e2; }
			set
			{
				if (value != e2)
				{
					HasChanged = true;
				}
				e2 = value;
				FireValueChanged();
			}
		}

		public double E3
		{
			get { return e3; }
			set
			{
				if (value != e3)
				{
					HasChanged = true;
				}
				e3 = value;
				FireValueChanged();
			}
		}

		public double E4
		{
			get { return e4; }
			set
			{
				if (value != e4)
				{
					HasChanged = true;
				}
				e4 = value;
				FireValueChanged();
			}
		}

		public double E5
		{
			get { return e5; }
			set
			{
				if (value != e5)
				{
					HasChanged = true;
				}
				e5 = value;
				FireValueChanged();
			}
		}

		public double E6
		{
			get { return e6; }
			set
			{
				if (value != e6)
				{
					HasChanged = true;
				}
				e6 = value;
				FireValueChanged();
			}
		}

        public override void Reset()
		{
			// All 14 slots are set to zero: frame, S, T and the six axis values.
			SetValues(new double[14]);
		}

		public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
		{
			// Any KrlE6PosClass, including subclasses, counts as the same type.
			var otherStruct = otherVariable as KrlE6PosClass;
			if (otherStruct == null)
			{
				return false;
			}
			return true;
		}

		public override PropertyInfo[] GetProperties()
		{
			if (sortedProperties != null)
			{
				return sortedProperties;
			}
			// The base call fills and caches KrlPosClass's own static list, which is separate from
			// this class's cache.
			var basePropertyInfos = base.GetProperties();
			var derivedPropertyInfos = typeof(KrlE6PosClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
			sortedProperties = new PropertyInfo[basePropertyInfos.Length + derivedPropertyInfos.Length];
			// The inherited properties occupy the first slots and this class's E1 to E6 follow
			// them.
			derivedPropertyInfos.CopyTo(sortedProperties, basePropertyInfos.Length);
			basePropertyInfos.CopyTo(sortedProperties, 0);
			return sortedProperties;
		}

		protected override void SetInternalValues(double[] e6Pos)
		{
			base.SetInternalValues(e6Pos);
			// The input needs at least 14 entries. A shorter array throws here after the frame, S
			// and T have already been applied.
			E1 = e6Pos[8];
			E2 = e6Pos[9];
			E3 = e6Pos[10];
            E4 = e6Pos[11];
            E5 = e6Pos[12];
            E6 = e6Pos[13];
        }
	}
}
