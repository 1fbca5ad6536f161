/*
 * Checks that a name can serve as a KRL identifier and reports a failure as a localized text, an
 * ArgumentException or an error message box. Every public entry point ends in the private
 * Validate. It checks the length first, then each character, and picks its message by appending
 * the object kind from GetObjectKind to a resource key. A null result means the name passed.
 */
using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Checks names that end up as KRL identifiers on the controller: a letter, '_' or '$' first, then
    /// letters, digits, '_' or '$', within the given length.
    /// </summary>
    public static class KrlStringValidation
    {
        /// <summary>
        /// Returns the reason why <paramref name="value"/> is no valid KRL name, or null if it is valid.
        /// </summary>
        public static string Validate(Type type, string value, int minLength, int maxLength)
        {
            return Validate(type, value, minLength, maxLength, null);
        }

        public static void ValidateAndThrowException(Type type, string value)
        {
            // Uses a default length range of 1 to 24 characters.
            ValidateAndThrowException(type, value, 1, 24);
        }

        public static void ValidateAndThrowException(Type type, string value, int minLength, int maxLength)
        {
            ThrowOnError(Validate(type, value, minLength, maxLength, null));
        }

        public static void ValidateAndThrowException(Type type, string value, int minLength, int maxLength,
            KinematicTypeEnum kinematicType)
        {
            ThrowOnError(Validate(type, value, minLength, maxLength, kinematicType));
        }

        /// <summary>Shows the reason in a message box when <paramref name="value"/> is no valid KRL name.</summary>
        public static bool ValidateAndShowMessageBox(Type type, string value, int minLength, int maxLength, params object[] kinematicType)
        {
            // Uses only the first extra argument, as the kinematic type. With no extra argument,
            // kinematic machine types get the KinematicMachine text.
            return ShowOnError(Validate(type, value, minLength, maxLength,
                kinematicType.Length > 0 ? (KinematicTypeEnum?)kinematicType[0] : null));
        }

        public static bool ValidateAndShowMessageBox(Type type, string value, WizardMessageBoxButtons buttons, int maxLength, KinematicTypeEnum kinematicType)
        {
            // Always uses a minimum length of 1 here.
            return ShowOnError(Validate(type, value, 1, maxLength, kinematicType));
        }

        private static bool ShowOnError(string error)
        {
            if (error != null)
            {
                LandaliaMessageBox.Show(error, string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            // Returns true when the name is valid; the message box appears only on failure.
            return error == null;
        }

        private static void ThrowOnError(string error)
        {
            if (error != null)
            {
                throw new ArgumentException(error);
            }
        }

        private static string Validate(Type type, string value, int minLength, int maxLength, KinematicTypeEnum? kinematicType)
        {
            // Treats a null value as length 0, so it fails whenever minLength is above 0 and is
            // never indexed.
            int length = value == null ? 0 : value.Length;
            if (length < minLength || length > maxLength)
            {
                // Builds the key from the base name plus the object kind, for example
                // "StringLenghtNotInRange" + "Robot". An empty kind selects the general text.
                return Resources.ResourceManager.GetString("StringLenghtNotInRange" + GetObjectKind(type, kinematicType));
            }
            for (int i = 0; i < length; i++)
            {
                char c = value[i];
                // Checks for spaces before the general character rule, so "a b" yields
                // ContainsSpaces and not InvalidCharacter.
                if (c == ' ')
                {
                    return Resources.ContainsSpaces;
                }
                // Accepts letters only below code 128, so only ASCII letters pass. Digits are
                // allowed only after the first character: "1abc" fails at index 0, while "a1bc"
                // passes.
                if (!((c < 128 && char.IsLetter(c)) || c == '_' || c == '$' || (i > 0 && char.IsDigit(c))))
                {
                    return Resources.ResourceManager.GetString("InvalidCharacter" + GetObjectKind(type, kinematicType));
                }
            }
            return null;
        }

        /// <summary>
        /// The suffix of the resource texts that name the kind of object, empty for the general text.
        /// </summary>
        private static string GetObjectKind(Type type, KinematicTypeEnum? kinematicType)
        {
            if (type == null)
            {
                return string.Empty;
            }
            // Runs the checks in this order and stops at the first match. A type that is both a
            // kinematic machine and a physical object therefore gets the KinematicMachine or Robot
            // text.
            if (typeof(IKinematicMachine).IsAssignableFrom(type))
            {
                // Returns KinematicMachine for a null kinematic type as well.
                return kinematicType == KinematicTypeEnum.Robot ? "Robot" : "KinematicMachine";
            }
            if (typeof(IDeviceController).IsAssignableFrom(type))
            {
                return "DeviceController";
            }
            if (typeof(ITcpReference).IsAssignableFrom(type))
            {
                return "TcpReference";
            }
            if (typeof(IFrameReference).IsAssignableFrom(type))
            {
                return "FrameReference";
            }
            if (typeof(IPhysicalObject).IsAssignableFrom(type))
            {
                return "PhysicalObject";
            }
            return string.Empty;
        }
    }
}
