/*
 * Spline element that also holds assignments and resolves points. It has read-only blending
 * parameters and six separate ignore flags, E1 through E6.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSplineSegment : IKrlSplineElement, IAssignmentHolder, IKrlPointResolver
    {
        BlendingParameters BlendingParameter { get; }

        bool IgnoreE1 { get; }

        bool IgnoreE2 { get; }
        
        bool IgnoreE3 { get; }

        bool IgnoreE4 { get; }

        bool IgnoreE5 { get; }

        bool IgnoreE6 { get; }
    }
}
