/*
 * Compares data types by their IecType alone, ignoring width and name, so GetCompatibleTypes can
 * keep one entry per IEC type; any argument that is not a DataType, null included, throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Implementation
{
    internal class EcTypeComparer : IEqualityComparer<IDataType>
    {
        public bool Equals(IDataType x, IDataType y)
        {
            if (!(x is DataType typeX))
            {
                throw new ArgumentException("The given IDataType was no DataType.");
            }

            if (!(y is DataType typeY))
            {
                throw new ArgumentException("The given IDataType was no DataType.");
            }

            return typeX.Type == typeY.Type;
        }

        public int GetHashCode(IDataType obj)
        {
            if (!(obj is DataType type))
            {
                throw new ArgumentException("The given IDataType was no DataType.");
            }

            return type.Type.GetHashCode();
        }
    }
}
