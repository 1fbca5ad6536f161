/*
 * Keeps an aggregate's components as an upper-cased name-to-value map and writes them back as
 * aggregate text. FromAggregate fills the map from a parsed aggregate, storing enum and string
 * constants as literal text and wrapping each double with the width its source text had. The
 * indexer unwraps those doubles on read and keeps the width on write, so ToAggregateString pads a
 * changed number back to its original length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.Krl2.Manipulation
{
    public class AggregateDescription
    {
        /// <summary>
        /// Pairs a double with the character count of its original text, so ToString can pad a new
        /// value with zeros up to that width.
        /// </summary>
        private class DoubleWithLength
        {
            private readonly int originalLength;

            public DoubleWithLength(double value, int originalLength)
            {
                Value = value;
                this.originalLength = originalLength;
            }

            public double Value { get; set; }

            /// <summary>
            /// Pads only when the invariant text is shorter than the recorded length. With a dot,
            /// zeros are appended: 1.5 with length 5 gives 1.500. Without one, a dot and zeros are
            /// added: 2 with length 4 gives 2.00. For a negative number the pad count grows by one,
            /// so -2 with length 5 gives -2.000.
            /// </summary>
            public override string ToString()
            {
                var retval = Value.ToString(CultureInfo.InvariantCulture);
                if (retval.Length < originalLength)
                {
                    int diff = originalLength - retval.Length;
                    if (retval.Contains("."))
                        retval += string.Empty.PadRight(diff, '0');
                    else
                    {
                        diff = Value < 0 ? diff + 1 : diff;
                        retval += ".".PadRight(diff, '0');
                    }


                    return retval;
                }
                return retval;
            }
        }
        private readonly IDictionary<string, object> components = new Dictionary<string, object>();

        public int Count
        {
            get { return components.Count; }
        }

        public IEnumerable<string> ComponentNames
        {
            get { return components.Keys; }
        }

        /// <summary>
        /// Names are upper-cased with the invariant culture, so lookups ignore case. A null name
        /// fails in ToUpperInvariant.
        /// </summary>
        public object this[string name]
        {
            // An unknown name reads as null, and a wrapped double reads as a plain double.
            get
            {
                var upperName = name.ToUpperInvariant();
                object storage;

                if (components.TryGetValue(upperName, out storage))
                {
                    var dwl = storage as DoubleWithLength;
                    if (dwl != null)
                        return dwl.Value;
                }

                return storage;
            }
            // Assigning null removes the component. Writing over a wrapped double converts the
            // value to double and keeps the recorded width. Writing a double over an int wraps it
            // with the int's digit count: 100 replaced by 3.0 is later written as 3.0, not 3.
            // Anything else replaces the entry as given.
            set
            {
                var upperName = name.ToUpperInvariant();
                if (value == null)
                {
                    components.Remove(upperName);
                    return;
                }

                object current;
                if (components.TryGetValue(upperName, out current))
                {
                    var dwl = current as DoubleWithLength;
                    if (dwl != null)
                    {
                        dwl.Value = (double)Convert.ChangeType(value, typeof(double));
                        return;
                    }

                    if (value is double && current is int)
                    {
                        components[upperName] = new DoubleWithLength((double)Convert.ChangeType(value, typeof(double)), current.ToString().Length);
                        return;
                    }
                }


                components[upperName] = value;
            }
        }

        /// <summary>
        /// Only ObjectModel.AggregateComponent entries are read. For doubles, the recorded width is
        /// the constant's EndColumn minus its Column, which is the span its text took in the source
        /// line.
        /// </summary>
        public static AggregateDescription FromAggregate(Contracts.IKrlAggregate aggregate)
        {
            var retval = new AggregateDescription();
            foreach (var component in aggregate.Components.OfType<ObjectModel.AggregateComponent>())
            {
                var value = GetValue(component);
                if (value is double)
                {
                    retval[component.Identifier.ToUpperInvariant()] = new DoubleWithLength((double) value,
                        component.Constant.EndColumn - component.Constant.Column);
                }
                else
                {
                    retval[component.Identifier.ToUpperInvariant()] = value;
                }
            }
            return retval;
        }

        /// <summary>
        /// Enum constants get a leading # and string constants are wrapped in double quotes, so the
        /// stored value is already the text ToAggregateString writes.
        /// </summary>
        private static object GetValue(ObjectModel.AggregateComponent component)
        {
            if (component.Constant is ObjectModel.ConstantEnum)
                return string.Format("#{0}", component.Constant.GetValue());
            if (component.Constant is ObjectModel.ConstantString)
                return string.Format("\"{0}\"", component.Constant.GetValue());
            return component.Constant.GetValue();
        }

        /// <summary>
        /// Writes each NAME value pair followed by a comma, in the dictionary's enumeration order,
        /// then drops the last comma. An empty description gives {}.
        /// </summary>
        public string ToAggregateString()
        {
            var retval = new StringBuilder("{");
            foreach (var comp in components)
            {
                retval.Append(comp.Key);
                retval.Append(" ");
                var dwl = comp.Value as DoubleWithLength;
                if (dwl != null)
                    retval.Append(dwl);
                else if (comp.Value is double)
                    retval.Append(Format((double)comp.Value));
                else
                    retval.Append(comp.Value);
                retval.Append(",");
            }

            if (components.Count > 0)
                retval.Length -= 1; //remove last ','
            retval.Append("}");
            return retval.ToString();
        }

        /// <summary>
        /// Rounds to six decimals, then shortens only whole numbers: 2 gives 2.000000, which trims
        /// to 2. and is returned as 2.0. For 1.5 the trimmed text has no trailing dot, so the
        /// untrimmed 1.500000 is returned.
        /// </summary>
        private string Format(double value)
        {
            var formatted = value.ToString("0.000000", CultureInfo.InvariantCulture);
            var newFormat = formatted.TrimEnd('0');
            newFormat = newFormat.EndsWith(".") ? (newFormat + "0") : formatted;
            return newFormat;
        }
    }
}
