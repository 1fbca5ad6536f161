namespace BelneVel.Diagnostics.PcapDump
{
	using Contracts.PortSniffer;

	/// <summary>
	/// Defines all extension of Diagnostics.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Defines a standard comparer for filter.
		/// </summary>
		/// <param name="newOne">first filter to compare</param>
		/// <param name="oldOne">second filter to compare</param>
		/// <returns> True if filter is equal. </returns>
		internal static bool CompareTo(this Filter newOne, Filter oldOne)
		{
			// Null on either side counts as not equal, even when both are null.
			if ((oldOne == null) || (newOne == null))
			{
				return false;
			}

			// Only the ether type, IP protocol and MAC address fields decide equality; other
			// members of the filter are ignored.
			return (newOne.EtherTypeField == oldOne.EtherTypeField) &&
				   (newOne.IpProtoField == oldOne.IpProtoField) &&
				   (newOne.MacAddressField == oldOne.MacAddressField);
		}
	}
}
