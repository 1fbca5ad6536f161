/*
 * Keeps an ordered list of points and converts it to and from text of the form "x,y;x,y" with
 * invariant-culture numbers, so ToString output can be passed back to FromString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods.StringBuilderExtensions;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    public class Route
    {
        public Route()
        {
            Points = new List<Point>();
        }

        public Route(IList<Point> points)
        {
            Points = points;
        }

        private IList<Point> Points { get; set; }

        /// <summary>
        /// Null or empty text gives a route with no points. Otherwise each ';'-separated part is
        /// split on ',' and its first two fields are parsed, so "1.5,2;3,4" gives (1.5,2) and
        /// (3,4). Extra fields are ignored, a part without a comma throws, and non-numeric text
        /// throws from double.Parse.
        /// </summary>
        public static Route FromString(string routeSerialized)
        {
            if ( string.IsNullOrEmpty( routeSerialized ) )
            {
                return new Route();
            }
            var pointsTexts = routeSerialized.Split( ';' );
            var points = new List<Point>( pointsTexts.Length );
            foreach ( var pointText in pointsTexts )
            {
                var coordinatesTexts = pointText.Split( ',' );
                var x = double.Parse( coordinatesTexts[ 0 ], CultureInfo.InvariantCulture );
                var y = double.Parse( coordinatesTexts[ 1 ], CultureInfo.InvariantCulture );
                points.Add( new Point( x, y ) );
            }
            return new Route( points );
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes change this route; the list passed
        /// to the constructor is also kept rather than copied.
        /// </summary>
        public IList<Point> GetPoints()
        {
            return Points;
        }

        /// <summary>
        /// Points are joined with ';' and no separator follows the last one, so two points give
        /// "1.5,2;3,4" and an empty route gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            for ( var i = 0; i < Points.Count; i++ )
            {
                builder.AppendFormatInvariant(Points[i].X.ToString(CultureInfo.InvariantCulture) + "," + Points[i].Y.ToString(CultureInfo.InvariantCulture));
                if ( i < Points.Count - 1 )
                {
                    builder.Append( ";" );
                }
            }
            return builder.ToString();
        }
    }
}
