/*
 * Adds two helpers: one parses a controller's firmware version string into a Version, and the
 * other finds the position of the first element that matches a predicate.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public static class Extensions
    {
        public static Version GetVersion(this IDeviceController controller)
        {
            string[] versionCounts = controller.FirmwareVersion.Split('.');
            switch (versionCounts.Length)
            {
                case 0: throw new InvalidOperationException("Length must not be 0");
                case 1: return new Version(int.Parse(versionCounts[0]), 0);
                case 2: return new Version(int.Parse(versionCounts[0]), int.Parse(versionCounts[1]));
                default: return new Version(int.Parse(versionCounts[0]), int.Parse(versionCounts[1]), int.Parse(versionCounts[2]));
            }
        }

        /// <summary>
        /// Returns the zero-based index of the first match, or -1 when nothing matches or the
        /// sequence is empty.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> target, Predicate<T> predicate)
        {
            var i = 0;
            foreach (var item in target)
            {
                if (predicate(item))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }
    }
}
