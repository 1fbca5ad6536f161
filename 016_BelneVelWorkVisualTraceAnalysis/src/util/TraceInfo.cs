using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class TraceInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the time stamp from file creation
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// Gets or sets the motion infos
        /// </summary>
        public List<TraceMotionInfo> MotionInfo { get; set; }
        
        /// <summary>
        /// Gets or sets the robot type
        /// </summary>
        public string RobotType { get; set; }

        /// <summary>
        /// Gets or sets the related recording directory.
        /// </summary>
        public string TraceDirectory { get; set; }

        /// <summary>
        /// Gets or sets the used record function name
        /// </summary>
        public string TraceHelperName { get; set; }

        /// <summary>
        /// Gets or sets the recording name entered in the file settings
        /// </summary>
        public string TraceName { get; set; }

        /// <summary>
        /// Gets or sets the recording id
        /// </summary>
        public int TriggerID { get; set; }

        #endregion
    }

    public class TraceMotionInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the acceleration
        /// </summary>
        public Axis Accelerations { get; set; }

        /// <summary>
        /// Gets or sets the base point information
        /// </summary>
        public Point Base { get; set; }

        /// <summary>
        /// Gets or sets if blending is actually turned on
        /// </summary>
        public string Blending { get; set; }

        /// <summary>
        /// Gets or sets the blending information
        /// </summary>
        public string BlendingParameter { get; set; }

        /// <summary>
        /// Gets or sets the trace file ending time within ms (milliseconds)
        /// </summary>
        public double EndTime { get; set; }

        /// <summary>
        /// Gets or sets the related numeric control instruction named function
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// Gets or sets IPOMode trigger information
        /// </summary>
        public string IpoMode { get; set; }

        /// <summary>
        /// Gets or sets the related code line index
        /// </summary>
        public int Line { get; set; }

        public Load Load { get; set; }

        public string RawData { get; set; }

        public bool HasEndTime { get; set; }
        
        public string Module { get; set; }

        public PointExt PointCoordinates { get; set; }

        public string PointName { get; set; }

        public string Signal { get; set; }

        public double Time { get; set; }

        public Point Tool { get; set; }

        public string Type { get; set; }

        public Axis Velocities { get; set; }

        #endregion
    }

    public class Point
    {
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// this method extracts point information from a string with a format like: "{x -3.01, y -656.4, z 1344.6, a -30.0 , b -4.0, c -122.8}
        /// where only numerical values are extracted where every one is preceded by identifier x, y, z, a, b, c
        /// (syntax of RoboterSprache, see: FUNKTIONEN.SRC)
        /// </summary>
        /// <param name="value"> the string to be analyzed </param>
        /// <returns> a point instance with the extraced numerical values </returns>
        public static Point Parse(string value, NumberFormatInfo nfi)
        {
            // Any coordinate missing from the text stays 0 and unknown names are skipped, so "{x
            // 1.5, y 2}" gives X 1.5, Y 2 and the rest 0.
            var result = new Point();
            // Each comma-separated term must be the name, one space and the value. Two spaces
            // leave an empty value and double.Parse throws, a name with no value throws
            // IndexOutOfRangeException, and an empty term is skipped. Braces are removed from
            // every term, so the outer braces may sit on the first and last term. value must not
            // be null.
            foreach (var part in value.Split(','))
            {
                string point = part;
                if (point.Contains("{"))
                {
                    point = point.Replace("{", string.Empty);
                }

                if (point.Contains("}"))
                {
                    point = point.Replace("}", string.Empty);
                }

                point = point.Trim();

                string[] elementValue = point.Split(' ');

                // Names are matched case-insensitively; a repeated name overwrites the earlier
                // value.
                switch (elementValue[0].ToLower())
                {
                    case "x":
                        result.X = double.Parse(elementValue[1], nfi);
                        break;
                    case "y":
                        result.Y = double.Parse(elementValue[1], nfi);
                        break;
                    case "z":
                        result.Z = double.Parse(elementValue[1], nfi);
                        break;
                    case "a":
                        result.A = double.Parse(elementValue[1], nfi);
                        break;
                    case "b":
                        result.B = double.Parse(elementValue[1], nfi);
                        break;
                    case "c":
                        result.C = double.Parse(elementValue[1], nfi);
                        break;
                    default:
                        continue;
                }
            }

            return result;
        }

        /// <summary>
        /// The to string method
        /// </summary>
        /// <returns> the string with the numeric values preceded by identifiers x, y, z, a, b, c </returns>
        public override string ToString()
        {
            string result;

            // Numbers use the current culture and are joined with "=", unlike the form Parse
            // reads.
            result = "Point { x = " + X + ", y = " + Y + ", z = " + Z + ", a = " + A + ", b = " + B + ", c = " +
                     C + " }";

            return result;
        }
    }

    public class Load
    {
        public double Mass { get; set; }
        public Point CenterOfMass { get; set; }
        public Force Inertia { get; set; }

        /// <summary>
        /// This method extracts load information from a string with a format like: "{m 12.5, cm {x -3.01, y -656.4, z 1344.6, a -30.0, b -4.0, c -122.8}, j {x 0.1, y 0.2, z 0.3}}"
        /// where the mass is preceded by identifier m, the center of mass by cm and the inertia by j
        /// (syntax of RoboterSprache, see: FUNKTIONEN.SRC)
        /// </summary>
        /// <param name="value"> the string to be analyzed </param>
        /// <returns> a load instance with the extraced numerical values </returns>
        public static Load Parse(string value, NumberFormatInfo nfi)
        {
            var result = new Load();
            // Null or empty input returns a Load with Mass 0 and null CenterOfMass and Inertia.
            // Otherwise the text is lowercased and only the outer opening brace and one closing
            // brace are cut off. So "{m 12.5, cm {x 1}, j {x 0.1}}" becomes "m 12.5, cm {x 1}, j
            // {x 0.1}", and the inner braces remain for the patterns below.
            if (String.IsNullOrEmpty(value))
                return result;

            // preprocess string
            value = value.ToLower();

            // trim start if needed
            if (value.StartsWith("{"))
                value = value.Substring(1).TrimStart();
            // trim end if needed
            if (value.EndsWith("}}") || value.EndsWith("} }"))
                value = value.Substring(0, value.Length - 1).TrimEnd();

            // parse via regex
            Match tempMatch = Regex.Match(value, @"(?<=^m ).*?(?=\,)", RegexOptions.IgnoreCase);
            // The mass is found only when the text begins with "m " and a comma follows. The lazy
            // match stops at the first comma, e.g. "12.5", so a load holding only a mass leaves
            // Mass at 0.
            if (tempMatch.Success)
                result.Mass = double.Parse(tempMatch.Value, nfi);

            // Exactly one space must separate cm from its brace. The lazy match ends at the first
            // closing brace, giving the terms Point.Parse reads.
            tempMatch = Regex.Match(value, @"(?<=cm \{).*?(?=\})", RegexOptions.IgnoreCase);
            if (tempMatch.Success)
                result.CenterOfMass = Point.Parse(tempMatch.Value, nfi);

            // Same for j; a missing part leaves CenterOfMass or Inertia null.
            tempMatch = Regex.Match(value, @"(?<=j \{).*?(?=\})", RegexOptions.IgnoreCase);
            if (tempMatch.Success)
                result.Inertia = Force.Parse(tempMatch.Value, nfi);

            return result;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // A fixed "." decimal separator keeps the output independent of the current culture.
            // CenterOfMass and Inertia must be set, or reading their values throws
            // NullReferenceException.
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            StringBuilder sb = new StringBuilder();
            sb.Append("LOAD: { m ");
            sb.Append(Mass.ToString(nfi));
            sb.Append(", cm { x ");
            sb.Append(CenterOfMass.X.ToString(nfi));
            sb.Append(", y ");
            sb.Append(CenterOfMass.Y.ToString(nfi));
            sb.Append(", z ");
            sb.Append(CenterOfMass.Z.ToString(nfi));
            sb.Append(", a ");
            sb.Append(CenterOfMass.A.ToString(nfi));
            sb.Append(", b ");
            sb.Append(CenterOfMass.B.ToString(nfi));
            sb.Append(", c ");
            sb.Append(CenterOfMass.C.ToString(nfi));
            sb.Append(" }, j { x ");
            sb.Append(Inertia.X.ToString(nfi));
            sb.Append(", y ");
            sb.Append(Inertia.Y.ToString(nfi));
            sb.Append(", z ");
            sb.Append(Inertia.Z.ToString(nfi));
            sb.Append(" } }");

            return sb.ToString();
        }
    }

    public class Force
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// this method extracts force information from a string with a format like: "{x -3.01, y -656.4, z 1344.6}
        /// where only numerical values are extracted where every one is preceded by identifiers x, y, z
        /// (syntax of RoboterSprache, see: FUNKTIONEN.SRC)
        /// </summary>
        /// <param name="value"> the string to be analyzed </param>
        /// <returns> a force instance with the extraced numerical values </returns>
        public static Force Parse(string value, NumberFormatInfo nfi)
        {
            // Same term rules as Point.Parse, reading only x, y and z; other names are skipped and
            // missing ones stay 0.
            var result = new Force();
            foreach (var part in value.Split(','))
            {
                string forceString = part;
                if (forceString.Contains("{"))
                {
                    forceString = forceString.Replace("{", string.Empty);
                }

                if (forceString.Contains("}"))
                {
                    forceString = forceString.Replace("}", string.Empty);
                }

                forceString = forceString.Trim();

                string[] elementValue = forceString.Split(' ');

                switch (elementValue[0].ToLower())
                {
                    case "x":
                        result.X = double.Parse(elementValue[1], nfi);
                        break;
                    case "y":
                        result.Y = double.Parse(elementValue[1], nfi);
                        break;
                    case "z":
                        result.Z = double.Parse(elementValue[1], nfi);
                        break;
                    default:
                        continue;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Formats with a "." separator in the same j-term form that Load.ToString writes for
            // the inertia.
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            StringBuilder sb = new StringBuilder();
            sb.Append("j { x ");
            sb.Append(X.ToString(nfi));
            sb.Append(", y ");
            sb.Append(Y.ToString(nfi));
            sb.Append(", z ");
            sb.Append(Z.ToString(nfi));
            sb.Append(" }");

            return sb.ToString();
        }
    }

    /// <summary>
    /// A equivalent extended point of the Point class to extract extended point information
    /// </summary>
    public class PointExt : Point
    {
        /// <summary>
        /// External axis values in the order their terms appear; null when the text has none.
        /// </summary>
        public List<double> E { get; set; }
        public int S { get; set; }
        public int T { get; set; }


        /// <summary>
        /// this method extracts extended point information from a string with a format like: "{x -3.01, y -656.4, z 1344.6, a -30.0, b -4.0, c -122.8, s 6, t 15}
        /// where only numerical values are extracted where every one is preceded by identifiers x, y, z, a, b, c
        /// (syntax of RoboterSprache, see: FUNKTIONEN.SRC)
        /// additionally external axis may be part of the pattern {x *, y *, z *, a *, b *, c *, s *, t *, e1 *, e2 *, ...} where * stands for a numerical value
        /// </summary>
        /// <param name="value"> the string to be analyzed </param>
        /// <param name="nfi"> the NumberFormatInfo structure supplying current language format </param>
        /// <returns> an extended point instance with the extraced numerical values </returns>
        public static PointExt Parse(string value, NumberFormatInfo nfi)
        {
            // Missing coordinates stay 0, S and T stay 0, and E stays null when no e-term is
            // present.
            var result = new PointExt();

            foreach (var part in value.Split(','))
            {
                string point = part;
                if (point.Contains("{"))
                {
                    point = part.Replace("{", string.Empty);
                }

                if (point.Contains("}"))
                {
                    point = point.Replace("}", string.Empty);
                }

                point = point.Trim();

                string[] pos = point.Split(' ');

                // Unlike Point.Parse, only the first letter of a name is checked. So "e1", "e2"
                // and any other name starting with e are appended to E in text order, the number
                // after e is not read, and "x1" counts as x. An empty term, such as after a
                // trailing comma, throws IndexOutOfRangeException.
                switch (pos[0].ToLower()[0])
                {
                    case 'x':
                        result.X = double.Parse(pos[1], nfi);
                        break;
                    case 'y':
                        result.Y = double.Parse(pos[1], nfi);
                        break;
                    case 'z':
                        result.Z = double.Parse(pos[1], nfi);
                        break;
                    case 'a':
                        result.A = double.Parse(pos[1], nfi);
                        break;
                    case 'b':
                        result.B = double.Parse(pos[1], nfi);
                        break;
                    case 'c':
                        result.C = double.Parse(pos[1], nfi);
                        break;
                    case 's':
                        // S and T must be plain integers; a value such as "6.0" makes int.Parse
                        // throw FormatException.
                        result.S = int.Parse(pos[1]);
                        break;
                    case 't':
                        result.T = int.Parse(pos[1]);
                        break;
                    case 'e':
                        if (result.E == null)
                        {
                            result.E = new List<double>();
                        }

                        result.E.Add(double.Parse(pos[1], nfi));
                        break;

                    default:
                        continue;
                }
            }

            return result;
        }

        /// <summary>
        /// The toString method
        /// </summary>
        /// <returns> the string with the numeric values preceded by identifiers x, y, z, a, b, c, s, t, e1, e2, e3, ... </returns>
        public override string ToString()
        {
            // Uses the current culture for the numbers and "=" between name and value, unlike the
            // form Parse reads. External axes are written as E1, E2, ... by list position.
            StringBuilder sb = new StringBuilder();
            sb.Append("Extended Point { x = ");
            sb.Append(X);
            sb.Append(", y = ");
            sb.Append(Y);
            sb.Append(", z = ");
            sb.Append(Z);
            sb.Append(", a = ");
            sb.Append(A);
            sb.Append(", b = ");
            sb.Append(B);
            sb.Append(", c = ");
            sb.Append(C);
            sb.Append(", s = ");
            sb.Append(S);
            sb.Append(", t = ");
            sb.Append(T);

            if (E != null && E.Count > 0)
            {
                for (int i = 0; i < E.Count; i++)
                {
                    sb.Append(", E" + (i + 1) + " = ");
                    sb.Append(E[i]);
                }
            }

            sb.Append(" }");

            return sb.ToString();
        }
    }

    public class Axis
    {
        /// <summary>
        /// Axis values (a-terms) and external axis values (e-terms) in text order; each stays null
        /// until a term of its kind is read.
        /// </summary>
        public List<double> A, E;

        /// <summary>
        /// this method extracts axis information from a string with a format like: "{a1 -3.01, a2 -656.4, a3 1344.6, a4 -30.0 , a5 -4.0, a6 -122.8, e1 1.0} 
        /// where only numerical values are extracted where every one is preceded by identifiers a1,... and e1,...
        /// (syntax of RoboterSprache, see: FUNKTIONEN.SRC)
        /// </summary>
        /// <param name="value"> the string to be analyzed </param>
        /// <param name="nfi"> the NumberFormatInfo structure supplying current language format </param>
        /// <returns> an axis instance with the extraced numerical values </returns>
        public static Axis Parse(string value, NumberFormatInfo nfi)
        {
            var result = new Axis();

            foreach (var part in value.Split(','))
            {
                string current = part;
                if (current.Contains("{"))
                {
                    current = part.Replace("{", string.Empty);
                }

                if (current.Contains("}"))
                {
                    current = current.Replace("}", string.Empty);
                }

                current = current.Trim();

                string[] pos = current.Split(' ');

                // Only the first letter decides, so "a2" before "a1" puts the a2 value at A[0];
                // the index is the position in the text, not the number in the name. An empty term
                // throws IndexOutOfRangeException.
                switch (pos[0].ToLower()[0])
                {
                    case 'a':
                        if (result.A == null) 
                            result.A = new List<double>();

                        result.A.Add(double.Parse(pos[1], nfi));
                        break;
                    case 'e':
                        if (result.E == null) 
                            result.E = new List<double>();

                        result.E.Add(double.Parse(pos[1], nfi));
                        break;
                    default:
                        continue;
                }
            }

            return result;
        }

        /// <summary>
        /// The to string method
        /// </summary>
        /// <returns> the string with the numeric values preceded by identifiers a1,... and e1,... </returns>
        public override string ToString()
        {
            // Names are rebuilt from list positions, e.g. A holding 1 and 2 gives "Axis { a1 = 1,
            // a2 = 2 }".
            StringBuilder sb = new StringBuilder();
            sb.Append("Axis {");
            if (A != null && A.Count > 0)
            {
                for (int i = 0; i < A.Count; i++)
                {
                    sb.Append(" a" + (i + 1) + " = ");
                    sb.Append(A[i]);
                    if (i < A.Count - 1)
                    {
                        sb.Append(",");
                    }
                }
            }

            if (E != null && E.Count > 0)
            {
                for (int i = 0; i < E.Count; i++)
                {
                    sb.Append(", e" + (i + 1) + " = ");
                    sb.Append(E[i]);
                }
            }

            sb.Append(" }");

            return sb.ToString();
        }
    }
}
