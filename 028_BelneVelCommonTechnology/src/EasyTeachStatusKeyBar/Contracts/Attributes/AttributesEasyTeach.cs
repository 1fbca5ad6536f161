using System;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes
{
    /// <summary>
    /// Key names for the InjectionParameters dictionary passed to plug-ins; plug-ins must read the
    /// values using the same strings.
    /// </summary>
    public static class InjectionDataEasyTeach
    {
        /// <summary>
        /// Contains the 1st key number from EasyTeach key bar.
        /// </summary>
        public static readonly string Key1 = "EasyTeachKey1";

        /// <summary>
        /// Contains the 2nd key number from EasyTeach key bar.
        /// </summary>
        public static readonly string Key2 = "EasyTeachKey2";

        /// <summary>
        /// Contains the 3rd key number from EasyTeach key bar.
        /// </summary>
        public static readonly string Key3 = "EasyTeachKey3";

        /// <summary>
        /// Contains the 3rd keys container collection. Can be empty.
        /// </summary>
        public static readonly string Key3Collection = "Key3Collection";

        /// <summary>
        /// Contains the 4th key number from EasyTeach key bar.
        /// </summary>
        public static readonly string Key4 = "EasyTeachKey4";

        /// <summary>
        /// Contains the MovementType of appended or selected movement.
        /// </summary>
        public static readonly string MovementType = "MovementType";

        /// <summary>
        /// Contains the MovementType text of appended or selected movement.
        /// </summary>
        public static readonly string MovementTypeText = "MovementTypeText";

        /// <summary>
        /// Contains the selected key of the 3rd key combobox. Is optional for InjectionMethod UpdateInpuForm
        /// </summary>
        public static readonly string SelectedKey3 = "SelectedKey3";

        /// <summary>
        /// Contains the tech name of current userkeybar
        /// </summary>
        public static readonly string TechnologyName = "TechnologyName";

        /// <summary>
        /// Contains the TechHandler object itself
        /// TechHandler is provided by the method UpdateInpuForm via EasyTeachInjectionMethods.UpdateInputForm.
        /// </summary>
        public static readonly string Owner = "Owner";

        /// <summary>
        /// Contains the UserkeybarBase object itself
        /// UserKeyBarBase is provided by the method UpdateInpuForm via EasyTeachInjectionMethods.UpdateInputForm.
        /// </summary>
        public static readonly string UserKeyBarBase = "UserKeyBarBase";

        /// <summary>
        /// Contains a flag that indicates whether the spline block is active.
        /// Used within method UpdateInpuForm(.) to support EasyTeach technology.
        /// </summary>
        public static readonly string IsInsideSplineBlock = "IsInsideSplineBlock";

        /// <summary>
        /// Contains a flag that indicates whether the method returns an inline form or not.
        /// Used within method UpdateInpuForm(.) to support EasyTeach technology.
        /// </summary>
        public static readonly string KeyEventArgs = "EasyTeach.KeyEventArgs";

        /// <summary>
        /// Contains a user key bar identifier for ready2pilot support.
        /// </summary>
        public static readonly string Ready2PilotActiveUserKeyBarId = "Ready2PilotActiveUserKeyBarId";

        /// <summary>
        /// Contains a value of a key nr of ready2pilot support.
        /// </summary>
        public static readonly string Ready2PilotKeyNrPressed = "Ready2PilotKeyNrPressed";

        /// <summary>
        /// Indicates if a ready2pilot key is down.
        /// </summary>
        public static readonly string Ready2PilotKeyIsDown = "Ready2PilotKeyIsDown";
    }

    /// <summary>
    /// Gives an enum member the display text used by MovementTypesExtensions for lookup in both
    /// directions.
    /// </summary>
    public class MovementTypeText : Attribute
    {
        public MovementTypeText(string text)
        {
            Value = text;
        }

        public string Value { get; private set; }
    }
}
