/*
 * Runs a registered Python command through the application API. It validates an approach axis and
 * a positioner configuration, finds the command by name, executes it, fills in its two input
 * properties and then presses its Calculate button. The application is resolved through
 * Caliburn.Micro's IoC, and each missing piece (the command, an input property or the button) ends
 * in an exception. A hidden, read-only PanelMode flag on the command is set to false before the
 * run and set to true after Calculate has been clicked, unless an earlier step throws.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    /// <summary>
    /// Provides the infrastructure to execute a python function not on script level, but on api level
    /// </summary>
    public static class AimUpScriptExecuter
    {
        /// <summary>
        /// The command is registered in the application under this name, and FindPythonCommand
        /// looks it up by this exact string.
        /// </summary>
        public static readonly string AimUpPythonCommandName = "__UX.LanviTix.ProcessLayer.RedundancyHelpers.AimUp__";

        /// <summary>
        /// These are the approach-axis strings ExecuteScript accepts; each one is passed unchanged
        /// to the command's Approach Axis property.
        /// </summary>
        public static readonly string ApproachAxis_MinusBisector = "-Bisector";
        public static readonly string ApproachAxis_MinusPathTangent = "-PathTangent";
        public static readonly string ApproachAxis_MinusSurfaceNormalL = "-SurfaceNormalL";
        public static readonly string ApproachAxis_MinusSurfaceNormalR = "-SurfaceNormalR";
        public static readonly string ApproachAxis_MinusX = "-X";
        public static readonly string ApproachAxis_MinusY = "-Y";
        public static readonly string ApproachAxis_MinusZ = "-Z";
        public static readonly string ApproachAxis_PlusBisector = "+Bisector";
        public static readonly string ApproachAxis_PlusPathTangent = "+PathTangent";
        public static readonly string ApproachAxis_PlusSurfaceNormalL = "+SurfaceNormalL";
        public static readonly string ApproachAxis_PlusSurfaceNormalR = "+SurfaceNormalR";
        public static readonly string ApproachAxis_PlusX = "+X";
        public static readonly string ApproachAxis_PlusY = "+Y";
        public static readonly string ApproachAxis_PlusZ = "+Z";

        /// <summary>
        /// These are the only two positioner configurations that CheckArgumentValues lets through.
        /// </summary>
        public static readonly int PositionerConfiguration_0 = 0;
        public static readonly int PositionerConfiguration_1 = 1;

        /// <summary>
        /// Contains compares strings ordinally, so an axis such as "+z" or " +Z" is rejected.
        /// </summary>
        private static readonly IList<string> AllowedApproachAxisValues = new List<string>
        { ApproachAxis_PlusZ, ApproachAxis_PlusY, ApproachAxis_PlusX, ApproachAxis_PlusBisector,
          ApproachAxis_PlusPathTangent, ApproachAxis_PlusSurfaceNormalL, ApproachAxis_PlusSurfaceNormalR,
          ApproachAxis_MinusBisector, ApproachAxis_MinusPathTangent, ApproachAxis_MinusSurfaceNormalL,
          ApproachAxis_MinusSurfaceNormalR, ApproachAxis_MinusY, ApproachAxis_MinusX, ApproachAxis_MinusZ};

        public static void ExecuteScript(string approachAxis, int positionerConfiguration)
        {
            // Validation runs before any lookup, so bad arguments throw without touching the
            // application.
            CheckArgumentValues(approachAxis, positionerConfiguration);

            var application = IoC.Get<IApplication>();
            var pythonCommand = application.FindPythonCommand(AimUpPythonCommandName);

            if (pythonCommand != null)
            {
                var panelModeProperty = ConfigurationPanelMode(pythonCommand, false);

                // Execute runs first, and only afterwards are the inputs set and Calculate
                // clicked; a Failed result throws before any input is set.
                if (pythonCommand.Execute() == ExecuteCommandResult.Failed)
                {
                    throw new ArgumentException("Executing of python command AimUp is failed");
                }

                SetCommandProperties(approachAxis, positionerConfiguration, pythonCommand);

                ExecuteCommand(pythonCommand);

                // The property is null only when the command could neither return nor create it.
                if (panelModeProperty != null)
                {
                    panelModeProperty.Value = true;
                }
            }
            else
            {
                throw new ArgumentException("Python command AimUp was not found");
            }
        }

        /// <summary>
        /// The checks run in a fixed order: null first, then membership in the allowed list, then
        /// the configuration, which must be exactly 0 or 1; for example, 2 or -1 raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void CheckArgumentValues(string approachAxis, int positionerConfiguration)
        {
            if (approachAxis == null)
            {
                throw new ArgumentNullException("ApproachAxis argument is null");
            }

            if (!AllowedApproachAxisValues.Contains(approachAxis))
            {
                throw new System.ArgumentException("ApproachAxis argument is null");
            }

            if ((positionerConfiguration != PositionerConfiguration_0) &&
                (positionerConfiguration != PositionerConfiguration_1))
            {
                throw new System.ArgumentOutOfRangeException("Unknown Positioner Configuration argument value");
            }
        }

        /// <summary>
        /// Returns the command's PanelMode property after setting it to the given value and hiding
        /// it. If the command has no such property, it is created as a read-only bool first; a null
        /// command gives null.
        /// </summary>
        private static IProperty ConfigurationPanelMode(IPropertyContainer pythonCommand, bool visible)
        {
            if (pythonCommand == null)
            {
                return null;
            }

            var property = pythonCommand.GetProperty("PanelMode");
            if (property == null)
            {
                property = pythonCommand.CreateProperty(typeof(bool), PropertyConstraintType.ReadOnly, "PanelMode");
            }

            if (property != null)
            {
                property.Value = visible;
                property.IsVisible = false;
            }
            return property;
        }

        private static void ExecuteCommand(IPropertyContainer pythonCommand)
        {
            if (pythonCommand == null)
            {
                throw new System.ArgumentNullException("ApproachAxis argument is null");
            }

            // Calculate must be a button property: a missing property and a property of another
            // type both end in ArgumentException, and a button is pressed by calling Click.
            var property = pythonCommand.GetProperty("Calculate");
            if (property is IButtonProperty)
            {
                ((IButtonProperty)property).Click();
            }
            else
            {
                throw new System.ArgumentException("Calculate property was not found");
            }

        }

        /// <summary>
        /// Writes the axis string to "Approach Axis" and the number to "Positioner Configuration".
        /// The names must match the command's property names exactly, and if the first is missing
        /// the method throws before the second is set.
        /// </summary>
        private static void SetCommandProperties(string approachAxis, int positionerConfiguration, IPropertyContainer pythonCommand)
        {
            if (pythonCommand == null)
            {
                throw new System.ArgumentNullException("PythonCommad is null");
            }
            var property = pythonCommand.GetProperty("Approach Axis");
            if (property != null)
            {
                property.Value = approachAxis;
            }
            else
            {
                throw new System.ArgumentException("Approach Axis property was not found");
            }

            property = pythonCommand.GetProperty("Positioner Configuration");
            if (property != null)
            {
                property.Value = positionerConfiguration;
            }
            else
            {
                throw new System.ArgumentException("Positioner Configuration property was not found");
            }
        }
    }
}
