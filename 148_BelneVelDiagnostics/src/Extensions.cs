/*
 * Helpers over monitoring descriptions: they build data identifiers and full paths from a
 * description's Path and Name, compare exceptions by content, and classify data points by their
 * limits and value types. GetDataPoints resolves a data source's full path and passes it to the
 * monitoring facade.
 */
using BelneVel.Contracts.Monitoring;
using BelneVel.OnlineServicesFacade;
using System.Collections.Generic;
using System.IO;
using BelneVel.Contracts.DataAccess;

namespace BelneVel.Diagnostics
{
    internal static class Extensions
    {
        public static DataIdentifier CreateIdentifier(this DataPointDescription dataPoint)
        {
            return new DataIdentifier { Path = dataPoint.Path, Name = dataPoint.Name };
        }

        /// <summary>
        /// Two exceptions count as equal when their type, stack trace and message match, even if
        /// they are different instances. The inner exceptions are then compared the same way, down
        /// the chain until both are null.
        /// </summary>
        public static bool Equals(System.Exception a, System.Exception b)
        {
            if (b == null)
                return a == null;
            if (a == null)
                return false;
            if (a.GetType() != b.GetType())
                return false;
            if (a.StackTrace != b.StackTrace)
                return false;
            if (a.Message != b.Message)
                return false;
            return Equals(a.InnerException, b.InnerException);
        }

        public static IList<DataPointDescription> GetDataPoints(this MonitoringFacade monitor, DataSourceDescription dataSource)
        {
            return monitor.GetDataPoints(GetFullPath(dataSource));
        }

        /// <summary>
        /// Path.Combine joins with the platform separator; for example, Path "a\b" and Name "c"
        /// give "a\b\c" on Windows.
        /// </summary>
        public static string GetFullPath(this DataSourceDescription dataSource)
        {
            return Path.Combine(dataSource.Path, dataSource.Name);
        }

        public static string GetFullPath(this DataPointDescription dataPoint)
        {
            return Path.Combine(dataPoint.Path, dataPoint.Name);
        }

        /// <summary>
        /// NaN marks a limit that is not set, so this is true as soon as any one of the four limits
        /// holds a number.
        /// </summary>
        public static bool HasLimits(this DataPointDescription description)
        {
            if (!double.IsNaN(description.MaximumErrorLimit))
                return true;
            if (!double.IsNaN(description.MinimumErrorLimit))
                return true;
            if (!double.IsNaN(description.MaximumWarningLimit))
                return true;
            return !double.IsNaN(description.MinimumWarningLimit);
        }

        public static bool IsMonitorable(this ValueType type)
        {
            // Only the listed value types are monitorable; any other value, including ones added
            // to the enum later, yields false.
            switch (type)
            {
                case ValueType.Reserved:
                case ValueType.BoolPoint:
                case ValueType.IntPoint:
                case ValueType.DIntPoint:
                case ValueType.RealPoint:
                case ValueType.LRealPoint:
                case ValueType.CharPoint:
                case ValueType.StringPoint:
                case ValueType.EnumPoint:
                case ValueType.EnumPoint2:
                    return true;
                default:
                    return false;
            }
        }
    }
}
