[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 112)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct CCartesianPosition
{
	/// <summary>
	/// The position x, y, z, a, b, c with status, turn and the external axes E1 to E6.
	/// </summary>
	public unsafe CCartesianPosition(double x, double y, double z, double a, double b, double c, int status, int turn, double e1, double e2, double e3, double e4, double e5, double e6)
	{
		fixed (CCartesianPosition* p = &this)
		{
			NativeMethods.ConstructCartesianPosition(p, x, y, z, a, b, c, status, turn, e1, e2, e3, e4, e5, e6);
		}
	}

	/// <summary>
	/// Destructor of the block: the position holds no other memory.
	/// </summary>
	public unsafe static void Destroy(CCartesianPosition* position)
	{
	}

	/// <summary>
	/// Writes the frame of the position into frame.
	/// </summary>
	public unsafe void getPosition(ml_CFrame* frame)
	{
		this.GetPos(frame);
	}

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
			BelneVel.KernelSystem84.Math.NativeMath.Vector((ml_CVector3*)frame, v[0], v[1], v[2]);
			BelneVel.KernelSystem84.Math.NativeMath.Rotation((ml_COriMatrix*)((byte*)frame + 24), v[3], v[4], v[5]);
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
