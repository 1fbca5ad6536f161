using System;
using System.Globalization;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This class holds a position for a robot with six axes
	/// </summary>
	public class E6Pos
	{
		/// <summary>
		/// X
		/// </summary>
		public readonly float X;
		/// <summary>
		/// Y
		/// </summary>
		public readonly float Y;
		/// <summary>
		/// Z
		/// </summary>
		public readonly float Z;
		/// <summary>
		/// Rz
		/// </summary>
		public readonly float A;
		/// <summary>
		/// Ry
		/// </summary>
		public readonly float B;
		/// <summary>
		/// Rx
		/// </summary>
		public readonly float C;
		/// <summary>
		/// Axis configuration bit
		/// </summary>
		public readonly int S;
		/// <summary>
		/// Axis configuration index
		/// </summary>
		public readonly int T;

        /// <summary>
        /// True if the external axes are available,
        /// false otherwise
        /// </summary>
        public readonly bool ExternalAxesIncluded;
		/// <summary>
		/// Drive axis 1
		/// </summary>
		public readonly float E1;
		/// <summary>
		/// Drive axis 2
		/// </summary>
		public readonly float E2;
		/// <summary>
		/// Drive axis 3
		/// </summary>
		public readonly float E3;
		/// <summary>
		/// Drive axis 4
		/// </summary>
		public readonly float E4;
		/// <summary>
		/// Drive axis 5
		/// </summary>
		public readonly float E5;
		/// <summary>
		/// Drive axis 6
		/// </summary>
		public readonly float E6;

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="theX">Cartesian X coordinate</param>
        /// <param name="theY">Cartesian Y coordinate</param>
        /// <param name="theZ">Cartesian Z coordinate</param>
        /// <param name="theA">Angle Rz</param>
        /// <param name="theB">Angle Ry</param>
        /// <param name="theC">Angle Rx</param>
        /// <param name="theS">Axis configuration bit</param>
        /// <param name="theT">Axis configuration index</param>
        public E6Pos
            (
            float theX,
            float theY,
            float theZ,
            float theA,
            float theB,
            float theC,
            int theS,
            int theT
            )
        {
            // Assign values
            X = theX;
            // The first constructor leaves E1 to E6 at 0, so always check ExternalAxesIncluded
            // before reading them.
            Y = theY;
            Z = theZ;
            A = theA;
            B = theB;
            C = theC;
            S = theS;
            T = theT;
            // Without this flag, ToString would print the default zeros as if they were real axis
            // values.
            ExternalAxesIncluded = false;
        }
        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="theX">Cartesian X coordinate</param>
        /// <param name="theY">Cartesian Y coordinate</param>
        /// <param name="theZ">Cartesian Z coordinate</param>
        /// <param name="theA">Angle Rz</param>
        /// <param name="theB">Angle Ry</param>
        /// <param name="theC">Angle Rx</param>
        /// <param name="theS">Axis configuration bit</param>
        /// <param name="theT">Axis configuration index</param>
        /// <param name="theE1">Drive axis 1</param>
        /// <param name="theE2">Drive axis 2</param>
        /// <param name="theE3">Drive axis 3</param>
        /// <param name="theE4">Drive axis 4</param>
        /// <param name="theE5">Drive axis 5</param>
        /// <param name="theE6">Drive axis 6</param>
        public E6Pos
			(
			float theX,
			float theY,
			float theZ,
			float theA,
			float theB,
			float theC,
			int theS,
			int theT,
            float theE1,
			float theE2,
			float theE3,
			float theE4,
			float theE5,
			float theE6
			)
		{
			// Assign values
			X=theX;
            // The same order as the six-axis constructor, plus the external axes.
            Y=theY;
            Z=theZ;
            A=theA;
            B=theB;
            C=theC;
            S=theS;
            T=theT;
            E1=theE1;
			E2=theE2;
			E3=theE3;
			E4=theE4;
			E5=theE5;
			E6=theE6;
			// Set only by this constructor; it decides whether ToString appends the E values.
			ExternalAxesIncluded=true;

			return;
		}

		/// <summary>
		/// Returns a string representation of the object
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
            // Stays empty without external axes, so the {8} slot below prints nothing.
            String ExternalAxes = String.Empty;
            // The invariant format keeps '.' as the decimal separator on every machine culture.
            // Example: 12.5 prints as "12.5" and 3 prints as "3.0", with at least one decimal
            // digit and trailing zeros dropped.
            if ( ExternalAxesIncluded )
                ExternalAxes= String.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                        ", E1 {0:########0.0########}, E2 {1:########0.0########}, E3 {2:########0.0########}, E4 {3:########0.0########}, E5 {4:########0.0########}, E6 {5:########0.0########}"
                         ,E1,E2,E3,E4,E5,E6);

			// Doubled braces print literal braces. Example: "{X 1.0, Y 2.0, Z 3.0, A 0.0, B 0.0, C
			// 0.0, S 2, T 10 }". When external axes are present, the extra text follows the space
			// after T.
			string theString
				=String.Format
				 ( System.Globalization.NumberFormatInfo.InvariantInfo
				  ,"{{X {0:########0.0########}, Y {1:########0.0########}, Z {2:########0.0########}, A {3:########0.0########}, B {4:########0.0########}, C {5:########0.0########}, S {6}, T {7} {8}}}"
                  ,X,Y,Z,A,B,C,S,T,ExternalAxes
                 );
 
            // S and T are printed as integers, without the float format.
            return theString;
		}
	}
}
