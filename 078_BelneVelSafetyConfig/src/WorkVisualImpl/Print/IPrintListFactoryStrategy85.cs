using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    /// <summary>
    /// The PrintListFactoryStrategy85.
    /// </summary>
    public interface IPrintListFactoryStrategy85 : IPrintListFactoryStrategy
    {
        /// <summary>
        /// Adds the Braking Before Parameter and to place it in the Print Document.
        /// </summary>
        /// <param name="brakeBeforeRestrictedAreasData">BrakeBeforeRestrictedAreasData<see cref="ISafetyBrakeBeforeRestrictedAreasData"/></param>
        /// <param name="axisData">AxisData<see cref="ISafetyAxisData"/></param>
        /// <param name="printList">representing the PrintList<see cref="PrintListFactoryStrategy"/>BrakingBeforeParameter.</param>
        void AddBrakingBeforeParameter(ISafetyBrakeBeforeRestrictedAreasData brakeBeforeRestrictedAreasData, ISafetyAxisData axisData, ref List<PrintItem> printList);
    }
}
