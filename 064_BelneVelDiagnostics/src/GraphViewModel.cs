/*
 * Turns timestamped values into chart points, with the converted value as X and the timestamp as
 * Y, and keeps running minimum and maximum bounds on both axes that raise change notifications.
 * Each bound setter ignores a value that would narrow the range, so bounds only widen. Because all
 * bounds start at 0, the range always includes 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Contracts.DataAccess;
using BelneVel.Common.ViewModel;

namespace BelneVel.Diagnostics
{
    public class GraphViewModel : INotifyPropertyChanged
    {
        private string title;
        
        public string Title
        {
            get { return title; }
            internal set
            {
                if( title == value ) return;

                title = value;
                FirePropertyChanged( "Title" );
            }
        }

        private double yMin;
        private double xMin;

        private double yMax;
        private double xMax;

        private IList<DataPoint> dataPoints = new List<DataPoint>();

        public IList<DataPoint> DataPoints
        {
            // Returns a new copy on every read, so callers cannot change the stored points.
            get { return new List<DataPoint>(dataPoints); }
        }

        public double YMin
        {
            get { return yMin; }
            private set
            {
                // A value above the current minimum is ignored. Starting from 0.0, a first
                // timestamp near 6e13 leaves YMin at 0.
                if (yMin < value )
                {
                    return;
                }
                
                yMin = value;
                FirePropertyChanged("YMin");
            }
        }

        public double YMax
        {
            get { return yMax; }
            private set
            {
                if ( yMax > value)
                {
                    return;
                }

                yMax = value;
                FirePropertyChanged("YMax");
            }
        }

        public double XMin
        {
            get { return xMin; }
            private set
            {
                if (xMin < value)
                {
                    return;
                }

                xMin = value;
                FirePropertyChanged("XMin");
            }
        }

        public double XMax
        {
            get { return xMax; }
            private set
            {
                if (xMax > value )
                {
                    return;
                }

                xMax = value;
                FirePropertyChanged("XMax");
            }
        }

        internal void Add( TimestampedValue value )
        {
            var val = value.Value as IConvertible;

            if (val == null) return;

            double x;
            // Ticks count 100 ns units, so multiplying by 1E-4 gives milliseconds: one second is
            // 10,000,000 ticks, which becomes 1000.
            var y = value.Timestamp.Ticks * 1E-4;

            try
            {
                // A FormatException, for example from an unparsable string, plots the point at X =
                // 0, while an InvalidCastException drops the point entirely.
                x = val.ToDouble( CultureInfo.InvariantCulture );
            }
            catch( FormatException )
            {
                x = 0.0;
            }
            catch( InvalidCastException )
            {
                return;
            }

            // The bounds are widened before the point is stored and DataPoints is announced.
            YMin = Math.Min(y, yMin);
            YMax = Math.Max(y, yMax);

            XMin = Math.Min(x, xMin);
            XMax = Math.Max(x, xMax);
            
            Add( x, y );
        }

        private void Add( double x, double y )
        {
            dataPoints.Add(new DataPoint(x, y));
            FirePropertyChanged("DataPoints");
        }

        private void FirePropertyChanged( string propertyName )
        {
            // With no subscribers the notification is skipped.
            if( PropertyChanged == null ) return;

            PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
