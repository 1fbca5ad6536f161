[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 112)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct CCartesianPosition
{
	/// <summary>
	/// Copy-assigns one native Cartesian position of 112 bytes into another.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void AssignFrom(CCartesianPosition* this1, CCartesianPosition* source)
	{
		Module1.pe(this1, source);
	}

	/// <summary>
	/// The frame of the position: the vector x, y, z and the matrix of the angles a, b, c.
	/// </summary>
	public unsafe void GetPos(ml_CFrame* frame)
	{
		fixed (CCartesianPosition* p = &this)
		{
			double* v = (double*)p;
			BelneVel.KernelSystem86.Math.NativeMath.Vector((ml_CVector3*)frame, v[0], v[1], v[2]);
			BelneVel.KernelSystem86.Math.NativeMath.Rotation((ml_COriMatrix*)((byte*)frame + 24), v[3], v[4], v[5]);
		}
	}

	public unsafe int GetStatus()
	{
		fixed (CCartesianPosition* p = &this)
		{
			return ((int*)((double*)p + 6))[0];
		}
	}

	public unsafe int GetTurn()
	{
		fixed (CCartesianPosition* p = &this)
		{
			return ((int*)((double*)p + 6))[1];
		}
	}

	/// <summary>
	/// The external axis (0 for E1); the invalid marker when it is not set.
	/// </summary>
	public unsafe double GetExternalAxis(int index)
	{
		fixed (CCartesianPosition* p = &this)
		{
			return ((double*)p)[7 + index];
		}
	}
}
