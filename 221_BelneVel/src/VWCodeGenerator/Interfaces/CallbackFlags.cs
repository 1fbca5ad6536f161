using System;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// Flags for actions on several callbacks.
	/// </summary>
	[Flags]
	public enum CallbackFlags
	{
		/// <summary>
		/// Nothing is done in the callback.
		/// </summary>
		GetNothing = 0,

		/// <summary>
		/// The source code in the open ilf is updated after the callback method is terminated.
		/// </summary>
		GetIlf = 0x1,

		/// <summary>
		/// The parameters in the open pl are updated after the callback method is
		/// terminated and the original pl remains open.
		/// </summary>
		GetPl = 0x2,

		/// <summary>
		/// The parameters in the open pl are updated after the callback method is
		/// terminated and pl is closed.
		/// </summary>
		ClosePl = 0x4,

		/// <summary>
		/// The SKB is updated after the callback method is terminated.
		/// </summary>
		GetSkb = 0x8,

		/// <summary>
		/// The KRL source code is updated after the callback method is terminated.
		/// </summary>
		GetKrl = 0x10,

		/// <summary>
		/// The parent block line is added to this call.
		/// </summary>
		GetParentBlock = 0x20,

		/// <summary>
		/// The source code in the open ilf is updated with the subordinate ilffiles
		/// of the parent and child statement only(no block editing).
		/// </summary>
		GetChildParams = 0x40,

		/// <summary>
		/// Given information if an (unexpected) error occurs in the vw user code.
		/// </summary>
		Error = 0x80,

		/// <summary>
		/// Got possibility to do something after you finished editing the line.
		/// </summary>
		Doit = 0x100,

		// need PL to be present, otherwise strParam is invalid
		/// <summary>
		/// Indicated an invalid pl.
		/// </summary>
		PlInvalid = 0x8000,
	}
}
