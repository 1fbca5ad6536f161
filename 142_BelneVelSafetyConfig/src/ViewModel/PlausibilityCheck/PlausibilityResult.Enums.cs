using System.Windows;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// New is the first member, so default(PlausibilityState) is New.
    /// </summary>
    public enum PlausibilityState
    {
        New,
        Acknowledged,
        ResolveFailed,
        ResolveCircular,
        Resolved,
        Rejected,
        // States of another version that 086 reads; this version sets neither.
        IsNotProblematic,
        Discarded,
    };

    /// <summary>
    /// SingleParameterInvalid is the first member, so an unset type reads as
    /// SingleParameterInvalid.
    /// </summary>
    public enum PlausibilityType
    {
        SingleParameterInvalid,
        AutomaticCorrectionPossible,
        OptionConsistenceAutomaticCorrection, //Dont Warn User Correction Done
        Normal, //General Message No AutomatisCorrection
        NormalAndMessageForced, //General Message  and no way ahead except Overwite
        DataError,
        Error,
        NotResolved,
        OptionConsistency,
    };

    public enum SummaryType
    {
        Info,
        Warning,
        Error,
        Information,
    };
}
