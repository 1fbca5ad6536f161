using System;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute for referencing additional functions from the host application to be used from FDT communication, most commonly
	/// to open a dynamic user interface.
	/// </summary>
	/// <remarks>
	/// To create a function for the host side which is callable from protocol control functions create a class inheritig <code>IDtmFunction</code>
	/// marked with the <code>FunctionAttribute</code>. If the FDT function of the protocol is to be called by the host with host visibilitz
	/// enabled the <code>FdtFunctionReference</code> attribute should be attached to the protocol marking which <code>IDtmFunction</code> shall
	/// be called.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class FunctionReferenceAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionReferenceAttribute"/> class.
		/// </summary>
		/// <param name="userInterface">
		/// The referenced class which shall be instanciated to provide a UI to the host when the FDT function is called by the host.
		/// </param>
		/// <exception cref="ArgumentNullException"><paramref name="userInterface"/> is <c>null</c>.</exception>
		public FunctionReferenceAttribute(
			Type userInterface)
		{
			// Checked eagerly, so an attribute without a target type fails as soon as it is read
			// by reflection, not later when the UI would be created.
			if (userInterface == null)
			{
				throw new ArgumentNullException("userInterface");
			}
			this.UserInterface = userInterface;
		}

		/// <summary>
		/// Gets a value indicating the referenced class which shall be instanciated to provide a UI to the host when the FDT function is called by the host.
		/// </summary>
		[XmlIgnore]
		public Type UserInterface { get; private set; }
	}
}
