using System.Linq;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.ExtensionMethods;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Extension methods for the <see cref="FileManipulationAction"/> class
    /// </summary>
    public static class FileManipulationActionExtensions
    {
        /// <summary>
        /// Gets the contents of the optional file to remove
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>the contents of the optional file to remove</returns>
        [CanBeNull]
        public static string GetOldFile(this FileManipulationAction fileManipulationAction)
        {
            // The empty-string default applies only when no "OldFile" parameter exists; a
            // parameter that exists with a null value returns null, and a value of another type
            // makes the cast throw.
            return (string)GetParameterValue(fileManipulationAction, "OldFile", string.Empty);
        }

        /// <summary>
        /// Sets the optional file to remove
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="oldFile">the optional file to remove</param>
        public static void SetOldFile(this FileManipulationAction fileManipulationAction, [CanBeNull] string oldFile)
        {
            // Passing null stores null rather than removing the parameter, so later reads return
            // null instead of the empty-string default.
            SetParameterValue(fileManipulationAction, "OldFile", oldFile);
        }

        /// <summary>
        /// Gets indicator whether or not to perform recursive search
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>indicator whether or not to perform recursive search</returns>
        public static bool GetIsRecursiveSearch(this FileManipulationAction fileManipulationAction)
        {
            // An absent parameter reads as false; a parameter that exists with a null or non-bool
            // value makes the unboxing cast throw.
            return (bool)GetParameterValue(fileManipulationAction, "IsRecursiveSearch", false);
        }

        /// <summary>
        /// Sets indicator whether or not to perform recursive search
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="isRecursiveSearch">indicator whether or not to perform recursive search</param>
        public static void SetIsRecursiveSearch(this FileManipulationAction fileManipulationAction, bool isRecursiveSearch)
        {
            // The bool is boxed and stored as an object; the parameter is created on the first
            // call if it does not exist.
            SetParameterValue(fileManipulationAction, "IsRecursiveSearch", isRecursiveSearch);
        }

        /// <summary>
        /// Gets the additional parameter used for the search query
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>the additional parameter used for the search query</returns>
        [CanBeNull]
        public static string GetAdditionalParameter(this FileManipulationAction fileManipulationAction)
        {
            // As with OldFile, the empty default covers only a missing parameter, not one stored
            // with a null value.
            return (string)GetParameterValue(fileManipulationAction, "AdditionalParameter", string.Empty);
        }

        /// <summary>
        /// Sets the additional parameter used for the search query
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="additionalParameter">additional parameter used for the search query</param>
        public static void SetAdditionalParameter(this FileManipulationAction fileManipulationAction, [CanBeNull] string additionalParameter)
        {
            SetParameterValue(fileManipulationAction, "AdditionalParameter", additionalParameter);
        }

        /// <summary>
        /// Gets condition to check if the upgrade condition is active/enabled
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>condition to check if the upgrade condition is active/enabled</returns>
        [CanBeNull]
        public static string GetCondition(this FileManipulationAction fileManipulationAction)
        {
            // Conditions are stored as a string array; this cast throws if the parameter holds any
            // other type, and a stored null array makes the Any call throw.
            string[] conditions = (string[])GetParameterValue(fileManipulationAction, "Conditions", new string[0]);
            // Only the first entry is returned, so extra conditions in a longer array are ignored;
            // an empty array yields the empty string.
            return conditions.Any() ? conditions.First() : string.Empty;
        }

        /// <summary>
        /// Sets condition to check if the upgrade condition is active/enabled
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="condition">condition to check if the upgrade condition is active/enabled</param>
        public static void SetCondition(this FileManipulationAction fileManipulationAction, [CanBeNull] string condition)
        {
            // The whole array is replaced with one element, so any other stored conditions are
            // dropped; a null condition gives a one-element array holding null.
            SetParameterValue(fileManipulationAction, "Conditions", new[] { condition });
        }

        /// <summary>
        /// Gets the file which (contents) should be used as the update actions
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>the file which (contents) should be used as the update actions</returns>
        [CanBeNull]
        public static string GetUpgradeFile(this FileManipulationAction fileManipulationAction)
        {
            // Returns null rather than the empty string when the parameter exists with a null
            // value.
            return (string)GetParameterValue(fileManipulationAction, "UpgradeFile", string.Empty);
        }

        /// <summary>
        /// Sets the file which (contents) should be used as the update actions
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="upgradeFile">the file which (contents) should be used as the update actions</param>
        public static void SetUpgradeFile(this FileManipulationAction fileManipulationAction, [CanBeNull] string upgradeFile)
        {
            SetParameterValue(fileManipulationAction, "UpgradeFile", upgradeFile);
        }

        /// <summary>
        /// Gets the comment line to add to KRL files
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <returns>the comment line to add to KRL files</returns>
        [CanBeNull]
        public static string GetComment(this FileManipulationAction fileManipulationAction)
        {
            // Returns null rather than the empty string when the parameter exists with a null
            // value.
            return (string)GetParameterValue(fileManipulationAction, "Comment", string.Empty);
        }

        /// <summary>
        /// Sets the comment line to add to KRL files
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="comment">the comment line to add to KRL files</param>
        public static void SetComment(this FileManipulationAction fileManipulationAction, [CanBeNull] string comment)
        {
            SetParameterValue(fileManipulationAction, "Comment", comment);
        }

        /// <summary>
        /// Gets the value of a parameter of an action
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="parameterName">name of the parameter</param>
        /// <param name="defaultValue">default value to use if parameter doesn't exist</param>
        /// <returns>value of the requested parameter</returns>
        private static object GetParameterValue([NotNull] FileManipulationAction fileManipulationAction, string parameterName, object defaultValue)
        {
            // The lookup is by exact, case-sensitive name, so the literal names used by the
            // getters and setters must match exactly.
            var parameter = GetParameter(fileManipulationAction, parameterName);
            // The default is used only when no parameter of that name exists; an existing
            // parameter's value is returned even when it is null.
            return parameter != null ? parameter.Value : defaultValue;
        }

        /// <summary>
        /// Gets a parameter from an action
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="parameterName">name of the parameter</param>
        /// <returns>the parameter</returns>
        [CanBeNull]
        private static FileManipulationParameter GetParameter([NotNull] FileManipulationAction fileManipulationAction, string parameterName)
        {
            // When several parameters share a name, only the first is read or updated, and the
            // rest are left untouched.
            return fileManipulationAction.Parameters.FirstOrDefault(parameter => parameter.Name == parameterName);
        }

        /// <summary>
        /// Sets a value of a parameter of an action
        /// </summary>
        /// <param name="fileManipulationAction">file manipulation action</param>
        /// <param name="parameterName">name of the parameter</param>
        /// <param name="value">the value to set</param>
        /// <remarks>If a parameter with the given name does not exist, a new parameter is added</remarks>
        private static void SetParameterValue([NotNull] FileManipulationAction fileManipulationAction, string parameterName, [CanBeNull] object value)
        {
            var parameter = GetParameter(fileManipulationAction, parameterName);

            // if parameter exists, set value and return
            if (parameter != null)
            {
                // The value is replaced in place without any type check, so a later getter cast
                // can throw if a different type was stored.
                parameter.Value = value;
                return;
            }

            // if parameter doesn't exist, create new parameter and set value
            parameter = new FileManipulationParameter(parameterName, value);
            // Appending keeps name lookup unambiguous only because this path runs when no
            // parameter of that name was found.
            fileManipulationAction.Parameters.Add(parameter);
        }
    }
}
