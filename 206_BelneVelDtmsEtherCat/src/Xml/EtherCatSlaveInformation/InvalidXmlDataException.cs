/*
 * An argument exception whose message names a rejected XML value and the full name of the target
 * type.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
	/// <summary>
	/// A value that was read from XML is invalid
	/// </summary>
	internal class InvalidXmlDataException : global::System.ArgumentException
	{
		#region Constructors
		private InvalidXmlDataException()
		{
		}
		/// <summary>
		/// For the value abc and the type System.UInt16, the message reads: Invalid value of 'abc'
		/// for 'System.UInt16' in XML document.
		/// </summary>
		public InvalidXmlDataException(global::System.Type dataType, string value)
			: base("Invalid value of '" + value + "' for '" + dataType.FullName + "' in XML document")
		{
		}
		public InvalidXmlDataException(global::System.Type dataType, global::System.Enum value)
			: base("Invalid value of '" + value.ToString() + "' for '" + dataType.FullName + "' in XML document")
		{
		}
		#endregion
	}
}
