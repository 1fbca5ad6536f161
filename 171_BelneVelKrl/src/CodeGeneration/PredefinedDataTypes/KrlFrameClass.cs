/*
 * KRL FRAME with six double fields X, Y, Z, A, B and C. Each setter marks HasChanged when the
 * value differs and always raises ValueChanged. SetInternalValues reads the first six entries of a
 * flat double array in that order; POS and E6POS extend the same array with further entries. The
 * static Type instance serves as a shared type template.
 */
using System;
using System.Reflection;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
	public class KrlFrameClass : KrlPredefinedMovementTypeClass, IKrlFrame
	{
		private double x;
		private double y;
		private double z;
		private double a;
		private double b;
		private double c;

		private static readonly KrlFrameClass type = new KrlFrameClass();

		private static PropertyInfo[] sortedProperties;

	    /// <summary>
	    /// This chains to the named constructor, which already sets the type name.
	    /// </summary>
	    public KrlFrameClass() : this(string.Empty)
	    {
	        TypeName = "FRAME";
	    }

	    public KrlFrameClass(string variableName) : base(variableName)
	    {
	        TypeName = "FRAME";
	    }


	    public static KrlFrameClass Type
		{
			get { return type; }
		}

		public double X
		{
			get { return x; }
			set
			{
				// The comparison is exact on doubles, so a NaN value always counts as a change.
				if (value != x)
				{
					HasChanged = true;
				}
				x = value;
				FireValueChanged();
			}
		}

		public double Y
		{
			get { return y; }
			set
			{
				if (value != y)
				{
					HasChanged = true;
				}
				y = value;
				FireValueChanged();
			}
		}

		public double Z
		{
			get { return z; }
			set
			{
				if (value != z)
				{
					HasChanged = true;
				}
				z = value;
				FireValueChanged();
			}
		}

		public double A
		{
			get { return a; }
			set
			{
				if (value != a)
				{
					HasChanged = true;
				}
				a = value;
				FireValueChanged();
			}
		}

		public double B
		{
			get { return b; }
			set
			{
				if (value != b)
				{
					HasChanged = true;
				}
				b = value;
				FireValueChanged();
			}
		}

		public double C
		{
			get { return c; }
			set
			{
				if (value != c)
				{
					HasChanged = true;
				}
				c = value;
				FireValueChanged();
			}
		}

	    public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
	    {
	        var otherStruct = otherVariable as KrlFrameClass;
	        return otherStruct != null;
	    }

	    public override void Reset()
	    {
	        // Six zeros reset the frame; the POS and E6POS overrides pass longer arrays.
	        SetValues(new double[6]);
	    }

		public override PropertyInfo[] GetProperties()
		{
			if (sortedProperties != null)
			{
				return sortedProperties;
			}

			// DeclaredOnly keeps this to the six properties declared here. The list is built once
			// and shared by all instances.
			sortedProperties = typeof(KrlFrameClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);

			return sortedProperties;
		}

		/// <summary>
		/// The array needs at least six entries. Each assignment goes through its property setter.
		/// </summary>
		protected override void SetInternalValues(double[] frame)
		{
			X = frame[0];
			Y = frame[1];
			Z = frame[2];
			A = frame[3];
			B = frame[4];
			C = frame[5];
		}
	}
}
