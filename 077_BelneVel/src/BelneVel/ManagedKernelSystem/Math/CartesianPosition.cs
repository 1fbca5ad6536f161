/*
 * Represents a cartesian position held in a native CCartesianPosition: X, Y, Z, A, B, C, Status,
 * Turn and optional external axes E1 to E6. The constructor creates it with every value marked
 * invalid. Each scalar property reads or writes one native field, while Position moves the whole
 * pose in or out as a Frame. Release tears down the external-axes part at byte offset 56 before
 * freeing the block. The CCartesianPosition struct at the end fixes the 112-byte layout and
 * supplies the copy and destroy helpers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{
    /*! \brief Interface to a cartesian position used to create and read
     *  motion commands and positions.
     */
	public partial class CartesianPosition : global::System.IDisposable, BelneVel.KernelSystem.Mada.ICartesianPosition {
		unsafe CCartesianPosition* position;
		
		public unsafe CartesianPosition() 
		{		
			// This local shadows the field, so the field is assigned only after Create succeeds.
			CCartesianPosition* position;
			CCartesianPosition* p = (CCartesianPosition*)@new(112u);
			try
			{
				// Fourteen initial values are passed: DInvalid() for every double slot and
				// IInvalid() for the two integer slots, so nothing reads as a real value until it
				// is set.
				position = (p != null) ? CCartesianPosition_Create(p,
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				IInvalid(),
				IInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid(),
				DInvalid())
				: null;
			}
			catch
			{
				@delete(p, 112u);
				throw;
			}
			this.position = position;
		}

		public unsafe CCartesianPosition* GetUnmanagedPtr()
		{
            return position;
		}

		public unsafe CCartesianPosition* GetUnmanaged()
		{
			return position;
		}

		// FROM INTERFACE IMPLEMENTATIONS -->
		public virtual unsafe BelneVel.KernelSystem.Math.IFrame Position {
			get {
                // Each read allocates a new Frame for the native side to fill, and the caller owns
                // and should dispose it.
                Frame value = new Frame();
                CCartesianPosition_GetPosition(position, value.GetUnmanaged());
             
                return value;
            }
            set {
                // The value must be this library's Frame. Any other IFrame implementation fails
                // the cast.
                Frame tmp = (Frame)value;

                CCartesianPosition_SetPosition(position, tmp.GetUnmanaged());
            } 
		}
		
		public virtual unsafe double X {
		    // Reads go through CCartesianPosition_Get with indices 0 to 5 for X, Y, Z, A, B and C,
		    // while each write uses its own setter.
		    get { return CCartesianPosition_Get(position, 0); }
		    set {
				CCartesianPosition_SetX(position, value);
			}
		}
		
		public virtual unsafe double Y {
			get { return CCartesianPosition_Get(position, 1); }
			set {
				CCartesianPosition_SetY(position, value);
			}
		}
		
		public virtual unsafe double Z {
			get { return CCartesianPosition_Get(position, 2); }
			set {
				CCartesianPosition_SetZ(position, value);
			}
		}
		
		public virtual unsafe double A {
			get { return CCartesianPosition_Get(position, 3); }
			set {
				CCartesianPosition_SetA(position, value);
			}
		}
		
		public virtual unsafe double B {
			get { return CCartesianPosition_Get(position, 4); }
			set {
				CCartesianPosition_SetB(position, value);
			}
		}
		
		public virtual unsafe double C {
			get { return CCartesianPosition_Get(position, 5); }
			set {
				CCartesianPosition_SetC(position, value);
			}
		}

        public virtual unsafe double? E1
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E1); }
            set {
				// null removes E1 from the native position. A value is unwrapped and stored, so E1
				// = 250.0 stores 250.0.
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E1);
				else
				{
					double tmpValue = (double)value;
                    CCartesianPosition_Set(position, EExtAxisNames.E1, tmpValue);
				}
            }
 		}
 
        public virtual unsafe double? E2
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E2); }
            set {
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E2);
				else
				{
					double tmpValue = (double)value;
                    CCartesianPosition_Set(position, EExtAxisNames.E2, tmpValue);
				}
            }
 		}
 
        public virtual unsafe double? E3
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E3); }
            set {
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E3);
				else
				{
					double tmpValue = (double)value;
                    CCartesianPosition_Set(position, EExtAxisNames.E3, tmpValue);
				}
            }
 		}
 
        public virtual unsafe double? E4
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E4); }
            set {
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E4);
				else
				{
					double tmpValue = (double)value;
                    CCartesianPosition_Set(position, EExtAxisNames.E4, tmpValue);
				}
            }
 		}
 
        public virtual unsafe double? E5
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E5); }
            set {
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E5);
				else
				{
					double tmpValue = (double)value;
                    CCartesianPosition_Set(position, EExtAxisNames.E5, tmpValue);
				}
            }
 		}
 
        public virtual unsafe double? E6
 		{
            get { return CCartesianPosition_Get(position, EExtAxisNames.E6); }
            set {
				if (value == null)
                    CCartesianPosition_Remove(position, EExtAxisNames.E6);
				else 
				{
					double tmpValue = (double)value;
                
					CCartesianPosition_Set(position, EExtAxisNames.E6, tmpValue);
				}
            }
 		}
		
		public virtual unsafe int Status {
			get { return CCartesianPosition_GetStatus(position); }
			set {
				CCartesianPosition_SetStatus(position, value);
			}
		}

		public virtual unsafe int Turn {
		    get { return CCartesianPosition_GetTurn(position); }
		    set {
				// Setting Turn also writes 0.0 to every external axis E1 to E6, replacing values
				// set earlier. Set the external axes after Turn.
				CCartesianPosition_SetTurn(position, value);
                CCartesianPosition_Set(position, EExtAxisNames.E1, 0.0);
                CCartesianPosition_Set(position, EExtAxisNames.E2, 0.0);
                CCartesianPosition_Set(position, EExtAxisNames.E3, 0.0);
                CCartesianPosition_Set(position, EExtAxisNames.E4, 0.0);
                CCartesianPosition_Set(position, EExtAxisNames.E5, 0.0);
                CCartesianPosition_Set(position, EExtAxisNames.E6, 0.0);
			}
		}
		public virtual unsafe void SetExternalAxisValue(int index, double value)
		{
            // index is cast to EExtAxisNames without a range check, so it must be a valid member
            // value. This is the indexed form of the E1 to E6 setters.
            CCartesianPosition_Set(position, (EExtAxisNames)index, value);
		}

        public virtual BelneVel.KernelSystem.Mada.ICartesianPosition Clone()
        {
            // Only X, Y, Z, A, B, C, Status and Turn are passed, so E1 to E6 are not handed to the
            // copy.
            return new CartesianPosition(X, Y, Z, A, B, C, Status, Turn);
        }
		// FROM INTERFACE IMPLEMENTATIONS <--

		unsafe void ReleaseNative() {
			if (position != null)
			{
				// The external-axes part starts 56 bytes into the native block and is destroyed
				// before the block is freed. Clearing the field makes a repeat call do nothing.
				ExternalAxes_Destroy((ExternalAxes*)((byte*)position + 56));
                @delete(position, 112u);
                position = null;
            }
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
		{
			if (disposing) 
			{
				ReleaseNative();
			}
		    else {
				ReleaseNative();
			}
		}
		
		public void Dispose() {
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
	}	
}

[StructLayout(LayoutKind.Sequential, Size = 112), NativeCppClass, UnsafeValueType]
public struct CCartesianPosition
{
    [SpecialName]
    public static unsafe void MarshalCopy(CCartesianPosition* target, CCartesianPosition* source)
    {
        CCartesianPosition_Create(target, source);
    }
    
    [SpecialName]
    public static unsafe void MarshalDestroy(CCartesianPosition* target)
    {
        ExternalAxes_Destroy((ExternalAxes*)((byte*)target + 56));
    }
}
