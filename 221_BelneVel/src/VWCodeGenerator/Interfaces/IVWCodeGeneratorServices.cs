using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Interface of VWCodeGeneratorServices.
	/// </summary>
	[Guid("F682A6E8-88DB-4867-8344-B61A9CFFB864")]
	[ComVisible(true)]
	public interface IVWCodeGeneratorServices
	{
		/// <summary>
		/// Inits the specified consumer id. This method can only be called once.
		/// </summary>
		[DispId(60001)]
		[Description("Inits the specified consumer id. This method can only be called once.")]
		void Init(string consumerId);

		/// <summary>
		/// Gets a value indicating whether this instance is initialized.
		/// </summary>
		[DispId(60002)]
		bool IsInitialized
		{
			// The description is placed on the getter rather than the property, while the DispId
			// stays on the property; COM type information then carries the text for the accessor
			// that clients actually call.
			[Description("Gets a value indicating whether this instance is initialized.")]
			get;
		}

		/// <summary>
		/// Gets the service of the given typeName. If 'required' is true, an implicit check of the result against null will be done.
		/// </summary>
		[DispId(60003)]
		[Description("Gets the service of the given typeName. If 'required' is true, an implicit check of the result against null will be done.")]
		object GetService(string typeName);

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		[DispId(60004)]
		[Description("Releases unmanaged and - optionally - managed resources")]
		void Dispose();
	}
}
