/*
 * Marks and detects the flange-base frame: the boolean flag on the frame's properties root is
 * checked first, with an exact display-name match as fallback, while setting only ever writes the
 * flag.
 */
using System;
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class FrameExtensions
    {
        public const string IsFlangeBasePropertyKey = "IsFlangeBase";

        public const string FlangeBaseName = "Flange Base";

        public static bool IsFlangeBase(this IGeometricFrame frame)
        {
            // Check if the frame is labelled as Flange Base
            if (frame.PropertiesRoot != null && frame.PropertiesRoot.GetValue(IsFlangeBasePropertyKey, false))
            {
                return true;
            }

            // Fallback: Using Display Name for older Object Store
            if (frame.DisplayName != null && frame.DisplayName == FlangeBaseName)
            {
                // The comparison is exact and case-sensitive, so a frame displayed as "Flange
                // Base" still counts even after SetFlangeBaseFlag(false).
                return true;
            }

            return false;
        }

        public static void SetFlangeBaseFlag(this IGeometricFrame frame, bool isFlangeBase)
        {
            // Without a properties root the flag is silently not stored.
            if (frame.PropertiesRoot != null)
            {
                frame.PropertiesRoot.SetValue(IsFlangeBasePropertyKey, isFlangeBase);
            }
        }
    }
}
