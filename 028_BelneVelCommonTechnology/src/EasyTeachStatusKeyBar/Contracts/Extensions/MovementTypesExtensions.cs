/*
 * Extension methods that convert between movement-type enum values and display texts, where each
 * text is read at runtime from the MovementTypeText attribute on the enum member. The public
 * generic methods accept only MovementBaseTypes or MovementSplineTypes and pass the work to
 * private overloads for that one enum. Text lookup compares texts without regard to case and
 * throws when nothing matches. Every text lookup uses reflection on each call and nothing is
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Extensions
{
    public static class MovementTypesExtensions
    {
        /// <summary>
        /// T must be exactly MovementBaseTypes or MovementSplineTypes; the typed result is boxed
        /// and cast back to T, and any other T throws NotSupportedException.
        /// </summary>
        public static T GetMovementType<T>(this String movementTypeText)
        {
            if (typeof(T) == typeof(MovementBaseTypes))
            {
                return (T)Convert.ChangeType(movementTypeText.GetMovementBaseType(), typeof(T));
            }
            else if (typeof(T) == typeof(MovementSplineTypes))
            {
                return (T)Convert.ChangeType(movementTypeText.GetMovementSplineType(), typeof(T));
            }
            throw new NotSupportedException(typeof(T) + "enum was incorrect extended and/or implemented");
        }

        /// <summary>
        /// Same dispatch as GetMovementType in the other direction: moveType is converted to the
        /// matching enum and its attribute text is returned.
        /// </summary>
        public static string GetText<T>(this T moveType)
        {
            if (typeof(T) == typeof(MovementBaseTypes))
            {
                return ((MovementBaseTypes) Convert.ChangeType(moveType, typeof(MovementBaseTypes))).GetText();
            }
            else if (typeof(T) == typeof(MovementSplineTypes))
            {
                return ((MovementSplineTypes)Convert.ChangeType(moveType, typeof(MovementSplineTypes))).GetText();
            }
            throw new NotSupportedException(typeof(T) + "enum was incorrect extended and/or implemented");
        }

        private static MovementBaseTypes GetMovementBaseType(this String movementBaseText)
        {
            // Both sides are upper-cased, so if a member carries MovementTypeText("PTP"), the
            // inputs "ptp" and "Ptp" both match it. Any followed by First walks the values twice;
            // if several members share a text, First returns the earliest in Enum.GetValues order.
            if (Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().Any(moveBaseText => moveBaseText.GetText().ToUpperInvariant() == movementBaseText.ToUpperInvariant()))
            {
                return Enum.GetValues(typeof(MovementBaseTypes))
                    .Cast<MovementBaseTypes>()
                    .First(moveBaseText => moveBaseText.GetText().ToUpperInvariant() == movementBaseText.ToUpperInvariant());
            }
            // Unknown texts do not fall back to a default; callers get KeyNotFoundException.
            throw new KeyNotFoundException(movementBaseText + " is not a valid MovementBaseTypes");
        }
       
        private static MovementSplineTypes GetMovementSplineType(this String movementSplineText)
        {
            if (Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().Any(moveSplineText => moveSplineText.GetText().ToUpperInvariant() == movementSplineText.ToUpperInvariant()))
            {
                return Enum.GetValues(typeof(MovementSplineTypes))
                    .Cast<MovementSplineTypes>()
                    .First(moveSplineText => moveSplineText.GetText().ToUpperInvariant() == movementSplineText.ToUpperInvariant());
            }
            throw new KeyNotFoundException(movementSplineText + " is not a valid MovementSplineTypes");
        }

        /// <summary>
        /// Reads the attribute from the enum field named by the value's ToString(); a member
        /// without MovementTypeText throws, and when there are several, only the first is used.
        /// </summary>
        private static string GetText(this MovementBaseTypes moveBaseType)
        {
            var attributes =
                (MovementTypeText[])
                    moveBaseType.GetType().GetField(moveBaseType.ToString())
                        .GetCustomAttributes(
                            typeof(MovementTypeText),
                            false);

            if (attributes.Length == 0)
            {
                throw new NotSupportedException("MovementTypeText Enum was incorrect extended and/or implemented");
            }

            return attributes[0].Value;
        }

        private static string GetText(this MovementSplineTypes moveSplineType)
        {
            var attributes =
                (MovementTypeText[])
                    moveSplineType.GetType().GetField(moveSplineType.ToString())
                        .GetCustomAttributes(
                            typeof(MovementTypeText),
                            false);

            if (attributes.Length == 0)
            {
                throw new NotSupportedException("MovementTypeText Enum was incorrect extended and/or implemented");
            }
            
            return attributes[0].Value;
        }
    }
}
