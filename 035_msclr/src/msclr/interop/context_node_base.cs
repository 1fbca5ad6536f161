/*
 * Empty base class for NativeBuffer and UnicodeStringPointer, plus one static flag set to true.
 */
namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		/// <summary>
		/// Initialized to true when the type loads, and writable by any code in the assembly.
		/// </summary>
		public static bool _Needs_Context = true;
	}
}
