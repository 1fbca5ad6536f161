using BelneVel.Contracts.Monitoring;
using BelneVel.Diagnostics.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     The class <c>UnitConverter</c> provides for converting values from one unit into another.
    /// </summary>
    public class UnitConverter
    {
        /// <summary>
        /// Returns the fields of enum T that have exactly one bit set and are fully contained in
        /// value. Combined fields such as All, and a zero field, are skipped because they do not
        /// have exactly one bit. Example: value 6 with fields 1, 2, 4 and 6 yields 2 and 4.
        /// </summary>
        private static IEnumerable<T> GetFlagMembers<T>(T value)
        {
            var members = new List<T>();
            var valueAsNumber = ((IConvertible)value).ToUInt64(CultureInfo.InvariantCulture);
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var fieldValue = (T)field.GetValue(null);
                var fieldValueAsNumber = ((IConvertible)fieldValue).ToUInt64(CultureInfo.InvariantCulture);
                if (((fieldValueAsNumber & valueAsNumber) != fieldValueAsNumber)) continue;    // check if fieldValue belongs to value
                ulong numberOfBits = 0;
                // Counts set bits, stopping as soon as a second one is found.
                for (; fieldValueAsNumber != 0; fieldValueAsNumber >>= 1)
                {
                    numberOfBits += fieldValueAsNumber & 1;
                    if (numberOfBits > 1)
                        break;
                }
                if (numberOfBits == 1)      // take only flags that have a single bit set
                    members.Add(fieldValue);
            }
            return members;
        }

        private IDictionary<UnitSystems, IDictionary<PhysicalQuantity, Unit>> DefaultUnits = new Dictionary<UnitSystems, IDictionary<PhysicalQuantity, Unit>>();
        private IDictionary<PhysicalQuantity, IList<Unit>> Units = new Dictionary<PhysicalQuantity, IList<Unit>>();

        /// <summary>
        /// Pre-creates an empty default map for every single unit system and an empty list for
        /// every quantity. The indexers below therefore never miss for a defined quantity or a
        /// single system.
        /// </summary>
        private UnitConverter()
        {
            foreach (var unitSystem in GetFlagMembers(UnitSystems.All))
                DefaultUnits.Add(unitSystem, new Dictionary<PhysicalQuantity, Unit>());

            foreach (var quantity in Enum.GetValues(typeof(PhysicalQuantity)).Cast<PhysicalQuantity>())
                Units.Add(quantity, new List<Unit>());
        }

        /// <summary>
        ///     Constructor of <c>UnitConverter</c>.
        /// </summary>
        /// <param name="units">
        ///     The <paramref name="units"/> that are allowed to convert. For each physical
        ///     quantity and unit system at most one default unit is determined. It is considered as
        ///     error, if two default units for the same physical quantity are provided.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="units"/> is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     Two default units for the same physical quantity are provided.
        /// </exception>
        public UnitConverter(IEnumerable<Unit> units) : this()
        {
            if (units == null)
                throw new ArgumentNullException(nameof(units));

            // A unit may belong to several systems and becomes the default in each of them. It is
            // listed only once under its quantity.
            foreach (var unit in units)
            {
                foreach (var unitSystem in GetFlagMembers(unit.UnitSystem))
                    if (unit.IsDefaultUnitForSystem)
                    {
                        if (DefaultUnits[unitSystem].ContainsKey(unit.Quantity))
                            throw new InvalidOperationException("Unit already defined for " + unit.Quantity + " in " + unitSystem);

                        DefaultUnits[unitSystem].Add(unit.Quantity, unit);
                    }
                Units[unit.Quantity].Add(unit);
            }
        }

        /// <summary>
        ///     Converts from a given physical unit into another physical unit.
        /// </summary>
        /// <param name="value">
        ///     The value to be converted.
        /// </param>
        /// <param name="from">
        ///     The unit to convert from.
        /// </param>
        /// <param name="to">
        ///     The unit to convert to.
        /// </param>
        /// <returns>
        ///     The converted double value.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="from"/> is null
        ///     - or -
        ///     <paramref name="to"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        ///     The parameters <paramref name="from"/> and <paramref name="to"/> have different physical quantities.
        /// </exception>
        public static double Convert(double value, Unit from, Unit to)
        {
            if (from == null)
                throw new ArgumentNullException(nameof(from));

            if (to == null)
                throw new ArgumentNullException(nameof(to));

            if (from.Quantity != to.Quantity)
                throw new ArgumentException("quantities of 'from' and 'to' mismatch");

            // (value - Offset) / ScaleFactor undoes the mapping of from, and the second Convert
            // applies the mapping of to. Example: from with scale 2 and offset 1, and to with
            // scale 3 and offset 0, turn 5 into (5 - 1) / 2 = 2 and then into 6.
            return Convert((value - from.Offset) / from.ScaleFactor, to.Quantity, to);
        }
        
        /// <summary>
        ///     Returns the default unit for the given quantity and unit system.
        /// </summary>
        /// <param name="quantity">
        ///     The quantity.
        /// </param>
        /// <param name="system">
        ///     The unit system.
        /// </param>
        /// <returns></returns>
        public Unit GetDefaultUnit(PhysicalQuantity quantity, UnitSystems system)
        {
            // Throws KeyNotFoundException when no default unit was registered for the quantity in
            // that system, or when system combines several flags.
            return DefaultUnits[system][quantity];
        }

        /// <summary>
        ///     Converts a value given in a specific physical unit into the SI-value of that
        ///     physical quantity (e.g. degree into radiant or feet into meter).
        /// </summary>
        /// <param name="value">
        ///     The value to be converted.
        /// </param>
        /// <param name="quantity">
        ///     The physical quantity to convert to.
        /// </param>
        /// <param name="unit">
        ///     The physical unit to convert from.
        /// </param>
        /// <returns>
        ///     The converted double value.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="unit"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        ///     The parameters <paramref name="quantity"/> and <paramref name="unit"/> have different physical quantities.
        /// </exception>
        public static double Convert(double value, PhysicalQuantity quantity, Unit unit)
        {
            if (unit == null)
                throw new ArgumentNullException(nameof(unit));

            if (quantity != unit.Quantity)
                throw new ArgumentException("'quantity' mismatches 'unit'");

            // Example: 2 with ScaleFactor 3 and Offset 1 gives 7.
            return value * unit.ScaleFactor + unit.Offset;
        }

        /// <summary>
        ///     Returns all units that belong to a given physical quantity.
        /// </summary>
        /// <param name="quantity">
        ///     The <paramref name="quantity"/> to retrieve units for.
        /// </param>
        /// <returns>
        ///     An enumerable containing all units for the given <paramref name="quantity"/>.
        /// </returns>
        public IEnumerable<Unit> GetUnits(PhysicalQuantity quantity)
        {
            // Returns the stored list itself. For a quantity without units it is empty, not
            // missing.
            return Units[quantity];
        }
    }
}
