/*
 * Turns a dictionary of value data into plain IConvertible values once, in the constructor, and
 * then answers lookups from that copy. Uint, int and double entries are unwrapped, string entries
 * are dropped, and any other kind makes the constructor throw NotSupportedException.
 */
using BelneVel.Interfaces.Safety;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader
{
    public class AllValueDataReader : IDataReader<IConvertible>
    {
        private readonly Dictionary<string, IConvertible> allTypedValue = new Dictionary<string, IConvertible>();

        public AllValueDataReader(Dictionary<string, IValueData> allValueData)
        {
            if (allValueData == null)
            {
                throw new ArgumentNullException("allValueData");
            }

            InitTypedValueDictionary(allValueData);
        }

        public IConvertible Read(string dataId)
        {
            // An id that was missing from the source, or that held a string, throws
            // KeyNotFoundException.
            return allTypedValue[dataId];
        }

        public Dictionary<string, IConvertible> ReadAll()
        {
            // Returns the internal dictionary itself, so a caller's changes show up in later Read
            // calls.
            return allTypedValue;
        }

        private IConvertible ConvertValueToTypedValue(IValueData value)
        {
            // The checks run in the order uint, int, double, and the first match wins.
            if (value is ITypedValueData<uint> typed_value_uint)
            {
                return typed_value_uint.Value;
            }

            if (value is ITypedValueData<int> typed_value_int)
            {
                return typed_value_int.Value;
            }

            if (value is ITypedValueData<double> typed_value_double)
            {
                return typed_value_double.Value;
            }

            throw new NotSupportedException("Type of value data is not supported!");
        }

        private void InitTypedValueDictionary(Dictionary<string, IValueData> allValueData)
        {
            foreach (var value in allValueData)
            {
                if (!(value.Value is ITypedValueData<string>))
                {
                    allTypedValue[value.Key] = ConvertValueToTypedValue(value.Value);
                }
            }
        }
    }
}
