/*
 * Holds a fixed marker string; the reversing code removes it wherever it sits directly before
 * ";FOLD" in lines it comments out.
 */
using System;

namespace BelneVel.Editors.Common.Reversing
{
    public static class MarkForFoldFound
    {
        #region Fields
        private const String sign = "markForCustomFoldFound";
        #endregion

        #region Properties
        public static String Sign
        {
            get
            {
                return sign;
            }
        }
        #endregion
    }
}
