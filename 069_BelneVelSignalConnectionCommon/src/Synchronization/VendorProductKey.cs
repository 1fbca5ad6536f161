using System;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.Common.Synchronization
{
	/// <summary>
	///     The key to identify a device. This combines the vendor id and the product code of a device.
	/// </summary>
	internal class VendorProductKey : IEquatable<VendorProductKey>
	{
		/// <summary>
		/// Identifies a device by vendor id and product code only; revision and bus are not part of
		/// the key.
		/// </summary>
		public VendorProductKey(uint productCode, uint vendorId)
		{
			this.ProductCode = productCode;
			this.VendorId = vendorId;
		}

		public VendorProductKey([NotNull] IFieldBusDescription busDescription)
		{
			if (busDescription == null)
			{
				throw new System.ArgumentNullException("busDescription");
			}
			VendorId = busDescription.VendorId;
			ProductCode = busDescription.ProductCode;
		}

		public uint ProductCode { get; private set; }

		public uint VendorId { get; private set; }

		public bool Equals(VendorProductKey other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return other.VendorId == this.VendorId && other.ProductCode == this.ProductCode;
		}

		/// <summary>
		///     Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// Requires the exact type, so an instance of a derived type never equals a
			// VendorProductKey.
			if (obj.GetType() != typeof(VendorProductKey))
			{
				return false;
			}
			return this.Equals((VendorProductKey)obj);
		}

		public override int GetHashCode()
		{
			// Multiplying by the prime 397 keeps swapped values apart, so (vendor 1, product 2)
			// and (vendor 2, product 1) usually hash differently.
			return (this.VendorId.GetHashCode() * 397) ^ this.ProductCode.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("VendorId: {0}, ProductCode: {1}", VendorId, ProductCode);
		}

		public static bool operator ==(VendorProductKey left, VendorProductKey right)
		{
			// Calls the static object.Equals, which handles null on both sides and then dispatches
			// to the override.
			return Equals(left, right);
		}

		public static bool operator !=(VendorProductKey left, VendorProductKey right)
		{
			return !Equals(left, right);
		}
	}
}
