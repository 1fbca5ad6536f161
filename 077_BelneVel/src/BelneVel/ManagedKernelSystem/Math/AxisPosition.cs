/*
 * Holds a six-axis robot position plus optional external axes in a native CAxisPosition. Both
 * constructors allocate the native object and pass DInvalid() for all twelve initial values. The
 * six-argument form then writes A1 to A6 through CAxisPosition_Set. The properties are write-only
 * and go straight to native code: robot axes are always set, while external axes E1 to E6 are set
 * when given a value and removed when given null. GetUnmanaged hands the same pointer to other
 * native calls.
 */
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Mada;
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{

    public partial class AxisPosition : global::System.IDisposable,  BelneVel.KernelSystem.Mada.IAxisPosition {
        unsafe CAxisPosition* axisPosition;

        /// <summary>
        /// The axis values are written only after Create returns, so a throwing Create leaves none
        /// of them applied. For example, new AxisPosition(0, -90, 90, 0, 0, 0) starts with every
        /// slot at DInvalid(), then sets A2 to -90 and A3 to 90, and E1 to E6 stay at DInvalid().
        /// </summary>
        public  unsafe AxisPosition( double a1,  double a2,  double a3,  double a4,  double a5,  double a6)
        {
            // The 104u here must match the size given to @delete in the catch below.
            CAxisPosition* p = (CAxisPosition*)@new(104u);
            try
            {
                axisPosition = (p != null) ? CAxisPosition_Create(p,
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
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
                // Only the raw block is freed, because Create did not finish. Rethrowing keeps the
                // constructor from returning a half-built object.
                @delete(p, 104u);
                throw;
            }
            // These calls pass ERobAxisNames, while the E1 to E6 setters pass EExtAxisNames to a
            // function of the same name, so the argument type decides which axis group is written.
            CAxisPosition_Set(axisPosition, ERobAxisNames.A1, a1);
            CAxisPosition_Set(axisPosition, ERobAxisNames.A2, a2);
            CAxisPosition_Set(axisPosition, ERobAxisNames.A3, a3);
            CAxisPosition_Set(axisPosition, ERobAxisNames.A4, a4);
            CAxisPosition_Set(axisPosition, ERobAxisNames.A5, a5);
            CAxisPosition_Set(axisPosition, ERobAxisNames.A6, a6);
        }

        /// <summary>
        /// Leaves every axis at DInvalid(), so callers set only the axes they need through the
        /// properties.
        /// </summary>
        public unsafe AxisPosition()
        {
            CAxisPosition* p = (CAxisPosition*)@new(104u);
            try
            {
                axisPosition = (p != null) ? CAxisPosition_Create(p,
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
                    DInvalid(),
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
                @delete(p, 104u);
                throw;
            }
        }
        // Properties -----------------------------------------------------
        public unsafe CAxisPosition* GetUnmanaged()
        {
            return this.axisPosition;
        }

        /// <summary>
        /// There is no getter, so values can be read back only through the native object.
        /// </summary>
        public virtual unsafe double A1 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A1, value);
            }
        }
        
        public virtual unsafe double A2 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A2, value);
            }
        }
        
        public virtual unsafe double A3 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A3, value);
            }
        }
        
        public virtual unsafe double A4 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A4, value);
            }
        }
        
        public virtual unsafe double A5 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A5, value);
            }
        }
        
        public virtual unsafe double A6 {
            set {
                CAxisPosition_Set(axisPosition, ERobAxisNames.A6, value);
            }
        }


        public virtual unsafe double? E1 {
            set {
                // null removes E1 from the native object. Any other value is unwrapped and stored:
                // E1 = 1500.0 writes 1500.0, and a later E1 = null removes it again.
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E1);
                else
                {
                    double tmpValue = (double)value;
                    CAxisPosition_Set(axisPosition, EExtAxisNames.E1, tmpValue);
                }
            }
        }

        public virtual unsafe double? E2 {
            set {
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E2);
                else
                {
                    double tmpValue = (double)value;
                    CAxisPosition_Set(axisPosition, EExtAxisNames.E2, tmpValue);
                }
            }
        }

        public virtual unsafe double? E3 {
            set {
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E3);
                else
                {
                    double tmpValue = (double)value;
                    CAxisPosition_Set(axisPosition, EExtAxisNames.E3, tmpValue);
                }
            }
        }

        public virtual unsafe double? E4 {
            set {
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E4);
                else
                {
                    double tmpValue = (double)value;
                    CAxisPosition_Set(axisPosition, EExtAxisNames.E4, tmpValue);
                }
            }
        }

        public virtual unsafe double? E5 {
            set {
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E5);
                else
                {
                    double tmpValue = (double)value;
                    CAxisPosition_Set(axisPosition, EExtAxisNames.E5, tmpValue);
                }
            }
        }

        public virtual unsafe double? E6 {
            set {
                if (value == null)
                    CAxisPosition_Remove(axisPosition, EExtAxisNames.E6);
                else
                {
                    double tmpValue = (double)value;

                    CAxisPosition_Set(axisPosition, EExtAxisNames.E6, tmpValue);
                }
            }
        }

        // Dispose ---------------------------------------------------
        unsafe CAxisPosition* GetUnmanagedPtr()
        {
            return this.axisPosition;
        }

        /// <summary>
        /// Both branches call ReleaseNative, so the value of disposing makes no difference here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                ReleaseNative();
            } else {
                ReleaseNative();
            }
        }
        public void Dispose() {
        	Dispose(true);
            // Suppressing finalization after the release keeps the release from being run again by
            // the garbage collector.
            global::System.GC.SuppressFinalize(this);
        }
    }
}
