namespace BelneVel.CoreUtil.IO.Extension
{
    using System;

    public static class IntPtrExtensions
    {
        public static int ToInt(this IntPtr pointer)
        {
            long value = pointer.ToInt64();
            // A 64-bit address outside the int range saturates, so a non-null pointer never gives 0.
            return value > int.MaxValue ? int.MaxValue : value < int.MinValue ? int.MinValue : (int)value;
        }
    }
}
