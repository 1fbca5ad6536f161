/*
 * Holds an inclusive range of a convertible, comparable value type, with the bounds checked at
 * construction, a count of its values and a membership test.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    
    public struct Area<TSubType> where TSubType : IConvertible, IComparable<TSubType>
    {
        public readonly TSubType Max;
        public readonly TSubType Min;

        public Area(TSubType min, TSubType max)
        {
            if(max.CompareTo(min) < 0) throw new ArgumentException("max < min");
            Min = min;
            Max = max;
        }

        /* Size = Max - Min + 1 */
        public Int64 Size
        {
            get
            {
                // Both bounds are widened to Int64 first; for Min 3 and Max 7 this gives 7 - 3 + 1
                // = 5.
                return (Max.ToInt64(CultureInfo.InvariantCulture) - Min.ToInt64(CultureInfo.InvariantCulture) + 1);
            }
        }

        /* Contains(value) = (Max >= value) && (value >= Min) */
        public bool Contains(TSubType value)
        {
            return (Max.CompareTo(value) >= 0 && Min.CompareTo(value) <= 0);
        }
    }
}
