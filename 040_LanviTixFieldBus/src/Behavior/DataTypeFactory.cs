/*
 * Looks up a data type by its display text among all known types, ignoring case.
 */
using System;
using System.Linq;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Behavior
{
    public static class DataTypeFactory
    {
        public static IDataType GetType(string name)
        {
            // Returns null when no known type has that display text.
            return DataType.GetAllTypes().FirstOrDefault(x => x.DisplayText.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
