/*
 * Runs actions on a WPF dispatcher's thread and converts joint values between plain double
 * sequences and JointValues objects, plus radians to degrees. Sequences and objects use the same
 * order, A1–A6 at indices 0–5 and E1–E6 at 6–11, so ToJointValues followed by ToAxesValues keeps
 * each value in place, with null axes coming back as 0.
 */
namespace LanviTix.Programming.Online.KrlController
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Threading;

    using BelneVel.Krl2.Io;
    using BelneVel.KrlController.Core;
    using BelneVel.KrlController.Core.Memory;
    using TelveVo.Create3D;

    /// <summary>
    /// Provides helper methods for dispatcher invocation and for converting joint values.
    /// </summary>
    internal static class KrlControllerConverters
    {
        /// <summary>
        /// Invokes the specified action using the specified <see cref="Dispatcher"/> if required.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="action">The action to execute.</param>
        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // On the dispatcher's own thread the action runs directly, since an Invoke from there
            // is unnecessary; from any other thread Invoke blocks the caller until the action has
            // finished.
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Converts a sequence of joint values to <see cref="JointValues"/>.
        /// </summary>
        /// <param name="joints">The array of values.</param>
        /// <returns>The converted data.</returns>
        public static JointValues ToAxesValues(this IEnumerable<double> joints)
        {
            if (joints == null)
            {
                throw new ArgumentNullException(nameof(joints));
            }

            // ElementAtOrDefault returns 0.0 past the end, so a six-element sequence leaves E1–E6
            // at 0 rather than null, and elements beyond index 11 are ignored; a lazy input such
            // as the ToDegrees sequence is re-enumerated for each of the twelve lookups.
            return new JointValues()
            {
                A1 = joints.ElementAtOrDefault(0),
                A2 = joints.ElementAtOrDefault(1),
                A3 = joints.ElementAtOrDefault(2),
                A4 = joints.ElementAtOrDefault(3),
                A5 = joints.ElementAtOrDefault(4),
                A6 = joints.ElementAtOrDefault(5),
                E1 = joints.ElementAtOrDefault(6),
                E2 = joints.ElementAtOrDefault(7),
                E3 = joints.ElementAtOrDefault(8),
                E4 = joints.ElementAtOrDefault(9),
                E5 = joints.ElementAtOrDefault(10),
                E6 = joints.ElementAtOrDefault(11)
            };
        }

        /// <summary>
        /// Converts in place and returns the same instance, so the caller's object is altered; null
        /// axes stay null.
        /// </summary>
        public static JointValues ToDegrees(this JointValues position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            ConvertRobotAxesToDegree(position);
            ConvertExternalAxesToDegree(position);

            return position;
        }

        /// <summary>
        /// Being an iterator, the null check runs on first enumeration, not at the call, and each
        /// value is converted as it is read.
        /// </summary>
        public static IEnumerable<double> ToDegrees(this IEnumerable<double> jointValues)
        {
            if (jointValues == null)
            {
                throw new ArgumentNullException(nameof(jointValues));
            }

            foreach (var radians in jointValues)
            {
                yield return MathHelper.ToDegrees(radians);
            }
        }

        /// <summary>
        /// The null check is likewise deferred until enumeration starts.
        /// </summary>
        public static IEnumerable<double> ToJointValues(this JointValues position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            // Null axes become 0.0, so the sequence always has exactly twelve elements.
            yield return position.A1 ?? 0.0;
            yield return position.A2 ?? 0.0;
            yield return position.A3 ?? 0.0;
            yield return position.A4 ?? 0.0;
            yield return position.A5 ?? 0.0;
            yield return position.A6 ?? 0.0;
            yield return position.E1 ?? 0.0;
            yield return position.E2 ?? 0.0;
            yield return position.E3 ?? 0.0;
            yield return position.E4 ?? 0.0;
            yield return position.E5 ?? 0.0;
            yield return position.E6 ?? 0.0;
        }

        /// <summary>
        /// Converts each non-null external axis E1–E6 in place, leaving null ones untouched.
        /// </summary>
        private static void ConvertExternalAxesToDegree(JointValues position)
        {
            if (position.E1 != null)
            {
                position.E1 = MathHelper.ToDegrees(position.E1.Value);
            }

            if (position.E2 != null)
            {
                position.E2 = MathHelper.ToDegrees(position.E2.Value);
            }

            if (position.E3 != null)
            {
                position.E3 = MathHelper.ToDegrees(position.E3.Value);
            }

            if (position.E4 != null)
            {
                position.E4 = MathHelper.ToDegrees(position.E4.Value);
            }

            if (position.E5 != null)
            {
                position.E5 = MathHelper.ToDegrees(position.E5.Value);
            }

            if (position.E6 != null)
            {
                position.E6 = MathHelper.ToDegrees(position.E6.Value);
            }
        }

        /// <summary>
        /// Converts each non-null robot axis A1–A6 in place, leaving null ones untouched.
        /// </summary>
        private static void ConvertRobotAxesToDegree(JointValues position)
        {
            if (position.A1 != null)
            {
                position.A1 = MathHelper.ToDegrees(position.A1.Value);
            }

            if (position.A2 != null)
            {
                position.A2 = MathHelper.ToDegrees(position.A2.Value);
            }

            if (position.A3 != null)
            {
                position.A3 = MathHelper.ToDegrees(position.A3.Value);
            }

            if (position.A4 != null)
            {
                position.A4 = MathHelper.ToDegrees(position.A4.Value);
            }

            if (position.A5 != null)
            {
                position.A5 = MathHelper.ToDegrees(position.A5.Value);
            }

            if (position.A6 != null)
            {
                position.A6 = MathHelper.ToDegrees(position.A6.Value);
            }
        }
    }
}
