/*
 * A value type that holds three doubles and compares them field by field, with matching hash and
 * operator support.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("\\{{First} {Second} {Third}\\}")]
    internal struct Tripple : IEquatable<Tripple>
    {
        public double First;
        public double Second;
        public double Third;

        /// <inheritdoc />
        public bool Equals(Tripple other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so two triples with NaN in the
            // same field compare equal.
            return this.First.Equals(other.First)
                   && this.Second.Equals(other.Second)
                   && this.Third.Equals(other.Third);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is Tripple tripple && this.Equals(tripple);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Each step multiplies the running hash by 397 and XORs in the next field, so field
            // order affects the result: (1,2,3) and (3,2,1) usually hash differently.
            return (((this.First.GetHashCode() * 397) ^ this.Second.GetHashCode()) * 397) ^ this.Third.GetHashCode();
        }

        /// <summary>
        /// Both operators call Equals, so they follow the same NaN rule.
        /// </summary>
        public static bool operator ==(Tripple left, Tripple right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Tripple left, Tripple right)
        {
            return !left.Equals(right);
        }
    }
}
