[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 96)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct ml_CFrame
{
	/// <summary>
	/// Copy-assigns one native frame into another by calling the native copy constructor on the
	/// target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void AssignFrom(ml_CFrame* this1, ml_CFrame* src)
	{
		Module1.tq(this1, src);
	}

	/// <summary>
	/// The identity frame.
	/// </summary>
	public unsafe ml_CFrame()
	{
		fixed (ml_CFrame* p = &this)
		{
			Module1.tq(p);
		}
	}

	public unsafe ml_CFrame(ml_COriMatrix* ori, ml_CVector3* position)
	{
		fixed (ml_CFrame* p = &this)
		{
			Module1.tq(p, ori, position);
		}
	}

	/// <summary>
	/// Inverts the frame in place.
	/// </summary>
	public unsafe void invERT()
	{
		fixed (ml_CFrame* p = &this)
		{
			Module1.wy(p);
		}
	}

	/// <summary>
	/// Destructor of the block: the frame holds no other memory.
	/// </summary>
	public unsafe static void Destroy(ml_CFrame* frame)
	{
	}
}
