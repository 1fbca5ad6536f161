/*
 * Provides the native-block helpers that the math and position wrappers call: allocation, the
 * vector, rotation matrix, Euler angle and frame records, and the Cartesian and axis position
 * records. All of these work by reading and writing doubles at fixed offsets in unmanaged memory.
 * A vector is three doubles and a matrix nine doubles row by row; a frame is a vector followed by
 * a matrix at byte 24. A Cartesian position is six doubles, two ints and then external axes at
 * byte 56, and an axis position is six robot axes followed by the external axes. Rotation, angle
 * and frame arithmetic go to NativeMath, and base and message records go to the kernel through
 * Module1.
 */
using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystem;

namespace BelneVel.ManagedKernelSystem.Math
{
    /// <summary>
    /// The functions the wrappers call on their native blocks. Memory, the math library (vectors,
    /// orientation matrices, ZYX Euler angles in degrees, frames) and the position records are
    /// done here in managed code on the blocks' layouts; base and message records belong to the
    /// native kernel (Module1.LibraryName) and are called there.
    /// </summary>
    internal static unsafe class SwigUtils
    {
        /// <summary>
        /// Multiplier from degrees to radians: 180 times it gives pi.
        /// </summary>
        private const double DegToRad = System.Math.PI / 180.0;

        public static void* @new(uint size)
        {
            // Marshal.AllocHGlobal leaves memory uninitialized, so the loop zeroes every byte; a
            // new block therefore holds 0 in every double, and its external axes read as 0, not as
            // unset.
            void* p = Marshal.AllocHGlobal((int)size).ToPointer();
            for (uint i = 0; i < size; i++)
            {
                ((byte*)p)[i] = 0;
            }

            return p;
        }

        public static void @delete(void* p, uint size)
        {
            // A null pointer is ignored, so freeing a block that was never allocated does nothing.
            if (p != null)
            {
                Marshal.FreeHGlobal(new IntPtr(p));
            }
        }

        /// <summary>
        /// Marker of a value not set.
        /// </summary>
        public static double DInvalid()
        {
            // ExternalAxes_Get compares against this exact value, so a slot holding
            // double.MaxValue reads back as null.
            return double.MaxValue;
        }

        public static int IInvalid()
        {
            return int.MaxValue;
        }

        // Vector: x, y, z.
        public static ml_CVector3* CVector3_Create(ml_CVector3* p)
        {
            return NativeMath.Vector(p, 0, 0, 0);
        }

        /// <summary>
        /// Struct assignment copies the whole record, so p and source must both point to full
        /// records; p is returned so the call can be chained.
        /// </summary>
        public static ml_CVector3* CVector3_Create(ml_CVector3* p, ml_CVector3* source)
        {
            *p = *source;
            return p;
        }

        public static double* CVector3_GetX(ml_CVector3* v) => CVector3_At(v, 0);
        public static double* CVector3_GetY(ml_CVector3* v) => CVector3_At(v, 1);
        public static double* CVector3_GetZ(ml_CVector3* v) => CVector3_At(v, 2);

        /// <summary>
        /// Returns a pointer rather than a value so callers can write a coordinate in place; index
        /// 0, 1 and 2 are x, y and z.
        /// </summary>
        public static double* CVector3_At(ml_CVector3* v, int index)
        {
            return (double*)v + index;
        }

        public static void CVector3_Destroy(ml_CVector3* v)
        {
        }

        // Orientation: 3x3 rotation matrix, row by row.
        public static ml_COriMatrix* COriMatrix_Create(ml_COriMatrix* p)
        {
            return NativeMath.Rotation(p, 0, 0, 0);
        }

        public static ml_COriMatrix* COriMatrix_Create(ml_COriMatrix* p, ml_COriMatrix* source)
        {
            *p = *source;
            return p;
        }

        public static ml_COriMatrix* COriMatrix_Create(ml_COriMatrix* p, ml_CEulerZYX* euler)
        {
            // The three angles are read as consecutive doubles A, B and C in degrees.
            double* e = (double*)euler;
            return NativeMath.Rotation(p, e[0], e[1], e[2]);
        }

        public static void COriMatrix_Invert(ml_COriMatrix* m)
        {
            // The inverse of a rotation matrix is its transpose, so the matrix is inverted by
            // transposing it in place.
            NativeMath.Transpose((double*)m);
        }

        public static double COriMatrix_At(ml_COriMatrix* m, int row, int column)
        {
            // Row-major storage: element (1, 2) is at index 1 * 3 + 2 = 5.
            return ((double*)m)[(row * 3) + column];
        }

        public static ml_COriMatrix* COriMatrix_MultiplyInverse(ml_COriMatrix* result, ml_COriMatrix* m, ml_COriMatrix* other)
        {
            // The transpose is taken on a local copy, so the block of other is left unchanged.
            ml_COriMatrix inverse = *other;
            NativeMath.Transpose((double*)&inverse);
            NativeMath.Multiply((double*)result, (double*)m, (double*)&inverse);
            return result;
        }

        // Euler angles A (about Z), B (about Y), C (about X) in degrees.
        public static ml_CEulerZYX* CEulerZYX_Create(ml_CEulerZYX* p)
        {
            double* e = (double*)p;
            e[0] = e[1] = e[2] = 0;
            return p;
        }

        public static ml_CEulerZYX* CEulerZYX_Create(ml_CEulerZYX* p, double a, double b, double c)
        {
            double* e = (double*)p;
            e[0] = a;
            e[1] = b;
            e[2] = c;
            return p;
        }

        public static ml_CEulerZYX* CEulerZYX_Create(ml_CEulerZYX* p, ml_COriMatrix* ori, bool radians)
        {
            // NativeMath.Angles yields degrees; with radians set, each angle is scaled, so 90
            // becomes 90 * pi / 180 ≈ 1.5708.
            NativeMath.Angles((double*)ori, (double*)p);
            if (radians)
            {
                for (int i = 0; i < 3; i++)
                {
                    ((double*)p)[i] *= DegToRad;
                }
            }

            return p;
        }

        public static double CEulerZYX_GetA(ml_CEulerZYX* e) => ((double*)e)[0];
        public static double CEulerZYX_GetB(ml_CEulerZYX* e) => ((double*)e)[1];
        public static double CEulerZYX_GetC(ml_CEulerZYX* e) => ((double*)e)[2];

        // Frame: position (24 bytes), then the orientation matrix (72 bytes).
        public static ml_CFrame* CFrame_Create(ml_CFrame* p)
        {
            // A new frame holds the zero vector in bytes 0 to 23 and the matrix from angles 0, 0,
            // 0 from byte 24.
            CVector3_Create((ml_CVector3*)p);
            COriMatrix_Create((ml_COriMatrix*)((byte*)p + 24));
            return p;
        }

        /// <summary>
        /// The arguments come as matrix first and vector second, while in memory the vector comes
        /// first and the matrix at byte 24.
        /// </summary>
        public static ml_CFrame* CFrame_Create(ml_CFrame* p, ml_COriMatrix* ori, ml_CVector3* position)
        {
            *(ml_CVector3*)p = *position;
            *(ml_COriMatrix*)((byte*)p + 24) = *ori;
            return p;
        }

        public static ml_CFrame* CFrame_Create(ml_CFrame* p, ml_CFrame* source)
        {
            *p = *source;
            return p;
        }

        public static void CFrame_Invert(ml_CFrame* f)
        {
            // The frame is passed as its 12 doubles, three for position and nine for the matrix,
            // and inverted in place.
            NativeMath.InvertFrame((double*)f);
        }

        public static ml_CFrame* CFrame_Multiply(ml_CFrame* result, ml_CFrame* left, ml_CFrame* right)
        {
            NativeMath.MultiplyFrames((double*)result, (double*)left, (double*)right);
            return result;
        }

        public static void CFrame_Destroy(ml_CFrame* f)
        {
        }

        // Cartesian position: x, y, z, a, b, c, status, turn, then the external axes at 56.
        public static CCartesianPosition* CCartesianPosition_Create(
            CCartesianPosition* p, double x, double y, double z, double a, double b, double c, int status, int turn,
            double e1, double e2, double e3, double e4, double e5, double e6)
        {
            // Doubles 0 to 5 (bytes 0 to 47) hold x, y, z, a, b and c; status and turn are two
            // ints at bytes 48 to 55; the six external axes start at byte 56.
            double* v = (double*)p;
            v[0] = x;
            v[1] = y;
            v[2] = z;
            v[3] = a;
            v[4] = b;
            v[5] = c;
            ((int*)(v + 6))[0] = status;
            ((int*)(v + 6))[1] = turn;
            ExternalAxes_Create(CartesianExternalAxes(p), e1, e2, e3, e4, e5, e6);
            return p;
        }

        public static CCartesianPosition* CCartesianPosition_Create(CCartesianPosition* p, CCartesianPosition* source)
        {
            *p = *source;
            return p;
        }

        public static void CCartesianPosition_SetX(CCartesianPosition* p, double value) => ((double*)p)[0] = value;
        public static void CCartesianPosition_SetY(CCartesianPosition* p, double value) => ((double*)p)[1] = value;
        public static void CCartesianPosition_SetZ(CCartesianPosition* p, double value) => ((double*)p)[2] = value;
        public static void CCartesianPosition_SetA(CCartesianPosition* p, double value) => ((double*)p)[3] = value;
        public static void CCartesianPosition_SetB(CCartesianPosition* p, double value) => ((double*)p)[4] = value;
        public static void CCartesianPosition_SetC(CCartesianPosition* p, double value) => ((double*)p)[5] = value;
        /// <summary>
        /// Status and turn share the seventh double slot as two 4-byte ints, status first.
        /// </summary>
        public static void CCartesianPosition_SetStatus(CCartesianPosition* p, int value) => ((int*)((double*)p + 6))[0] = value;
        public static void CCartesianPosition_SetTurn(CCartesianPosition* p, int value) => ((int*)((double*)p + 6))[1] = value;

        /// <summary>
        /// Index 0 to 5 gives x, y, z, a, b and c in that order.
        /// </summary>
        public static double CCartesianPosition_Get(CCartesianPosition* p, int index) => ((double*)p)[index];
        public static int CCartesianPosition_GetStatus(CCartesianPosition* p) => ((int*)((double*)p + 6))[0];
        public static int CCartesianPosition_GetTurn(CCartesianPosition* p) => ((int*)((double*)p + 6))[1];

        /// <summary>
        /// The frame of the position: the vector x, y, z and the matrix of a, b, c.
        /// </summary>
        public static void CCartesianPosition_GetPosition(CCartesianPosition* p, ml_CFrame* frame)
        {
            double* v = (double*)p;
            // a, b and c are taken as Euler angles in degrees, so the frame's matrix comes from
            // the values stored in the position.
            NativeMath.Vector((ml_CVector3*)frame, v[0], v[1], v[2]);
            NativeMath.Rotation((ml_COriMatrix*)((byte*)frame + 24), v[3], v[4], v[5]);
        }

        public static void CCartesianPosition_SetPosition(CCartesianPosition* p, ml_CFrame* frame)
        {
            double* v = (double*)p;
            double* f = (double*)frame;
            v[0] = f[0];
            v[1] = f[1];
            v[2] = f[2];
            // The matrix starts at double 3 of the frame (byte 24) and is turned back into a, b
            // and c at doubles 3 to 5; status, turn and external axes keep their values.
            NativeMath.Angles(f + 3, v + 3);
        }

        public static void CCartesianPosition_Set(CCartesianPosition* p, EExtAxisNames axis, double value)
        {
            ExternalAxes_Set(CartesianExternalAxes(p), (int)axis, value);
        }

        public static void CCartesianPosition_Remove(CCartesianPosition* p, EExtAxisNames axis)
        {
            // Removing an axis writes the DInvalid marker, which the getter reports as null.
            ExternalAxes_Set(CartesianExternalAxes(p), (int)axis, DInvalid());
        }

        public static double? CCartesianPosition_Get(CCartesianPosition* p, EExtAxisNames axis)
        {
            return ExternalAxes_Get(CartesianExternalAxes(p), (int)axis);
        }

        // Axis position: robot axes A1 to A6, then external axes E1 to E6, then the valid-axis mask.
        public static CAxisPosition* CAxisPosition_Create(
            CAxisPosition* p, double a1, double a2, double a3, double a4, double a5, double a6,
            double e1, double e2, double e3, double e4, double e5, double e6)
        {
            double* v = (double*)p;
            v[0] = a1;
            v[1] = a2;
            v[2] = a3;
            v[3] = a4;
            v[4] = a5;
            v[5] = a6;
            // Robot axes take doubles 0 to 5, and external axes begin at double 6, which is byte
            // 48.
            ExternalAxes_Create((ExternalAxes*)(v + 6), e1, e2, e3, e4, e5, e6);
            return p;
        }

        /// <summary>
        /// The enum value of the axis is used directly as the double index into the block.
        /// </summary>
        public static void CAxisPosition_Set(CAxisPosition* p, ERobAxisNames axis, double value) => ((double*)p)[(int)axis] = value;
        public static double CAxisPosition_Get(CAxisPosition* p, ERobAxisNames axis) => ((double*)p)[(int)axis];
        public static void CAxisPosition_Set(CAxisPosition* p, EExtAxisNames axis, double value) => ExternalAxes_Set((ExternalAxes*)((double*)p + 6), (int)axis, value);
        public static void CAxisPosition_Remove(CAxisPosition* p, EExtAxisNames axis) => ExternalAxes_Set((ExternalAxes*)((double*)p + 6), (int)axis, DInvalid());
        public static double? CAxisPosition_Get(CAxisPosition* p, EExtAxisNames axis) => ExternalAxes_Get((ExternalAxes*)((double*)p + 6), (int)axis);

        public static void ExternalAxes_Destroy(ExternalAxes* axes)
        {
        }

        /// <summary>
        /// Both blocks are treated as a single 64-bit value: copying is a plain value copy, and
        /// destroying sets the value to zero.
        /// </summary>
        public static void __ExceptionPtrCopy(void* target, void* source)
        {
            *(long*)target = *(long*)source;
        }

        public static void __ExceptionPtrDestroy(void* target)
        {
            *(long*)target = 0;
        }

        // Base and message records of the native kernel.
        public static CKrcBase* CKrcBase_Create(CKrcBase* p) => Module1.CKrcBase_Create(p);
        /// <summary>
        /// These forward unchanged to the kernel; the layouts of base and message records are not
        /// read or written here.
        /// </summary>
        public static CKrcBase* CKrcBase_Create(CKrcBase* p, CKrcBase* source) => Module1.CKrcBase_Create(p, source);
        public static void CKrcBase_Destroy(CKrcBase* p) => Module1.CKrcBase_Destroy(p);
        public static CKrcMessage* CKrcMessage_Create(CKrcMessage* p) => Module1.CKrcMessage_Create(p);
        public static int CKrcMessage_GetKrcMsgNo(CKrcMessage* p) => Module1.CKrcMessage_GetKrcMsgNo(p);
        public static ushort CKrcMessage_GetInternalStateMsgNo(CKrcMessage* p) => Module1.CKrcMessage_GetInternalStateMsgNo(p);
        public static sbyte* CKrcMessage_GetKrcMsgShortTxt(CKrcMessage* p) => Module1.CKrcMessage_GetKrcMsgShortTxt(p);
        public static sbyte* CKrcMessage_GetParameter(CKrcMessage* p, int index) => Module1.CKrcMessage_GetParameter(p, index);

        private static ExternalAxes* CartesianExternalAxes(CCartesianPosition* p)
        {
            // The offset is 56 bytes: six doubles (48) plus status and turn (8).
            return (ExternalAxes*)((byte*)p + 56);
        }

        private static void ExternalAxes_Create(ExternalAxes* axes, double e1, double e2, double e3, double e4, double e5, double e6)
        {
            double* v = (double*)axes;
            v[0] = e1;
            v[1] = e2;
            v[2] = e3;
            v[3] = e4;
            v[4] = e5;
            v[5] = e6;
        }

        private static void ExternalAxes_Set(ExternalAxes* axes, int index, double value)
        {
            ((double*)axes)[index] = value;
        }

        private static double? ExternalAxes_Get(ExternalAxes* axes, int index)
        {
            double value = ((double*)axes)[index];
            // Only an exact match with the marker gives null; any other value, including the 0 of
            // a fresh block, is returned as a number.
            return value == DInvalid() ? null : value;
        }
    }
}
