/*
 * Composable predicates over safety monitoring spaces, plus a helper that turns a
 * SpaceFilterSetting into the space DTOs of one controller. SpaceFilter hands out the leaf
 * filters; each CompositeSpaceFilter exposes its test as a delegate and can be combined with And.
 * SpaceFiltering first selects spaces by property through the space monitoring service and returns
 * nothing when the option check fails for the controller. It then narrows the result to one space
 * number unless that number is 0.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring.Filter;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.SpaceMonOverview.Filter
{
    public static class SpaceFilter
    {
        public static CompositeSpaceFilter Active()
        {
            return new ActiveSpaceFilter();
        }

        public static CompositeSpaceFilter Alarm()
        {
            return new AlarmSpaceFilter();
        }

        public static CompositeSpaceFilter Stopping()
        {
            return new StoppingSpaceFilter();
        }
    }

    public abstract class CompositeSpaceFilter : ISpaceFilter
    {
        public abstract System.Func<BelneVel.Interfaces.Safety.ISafetyMonitoringSpace, bool> ToFunc();

        /// <summary>
        /// A fresh delegate is built from ToFunc on every call and then applied to the one
        /// candidate.
        /// </summary>
        public bool IsSatisfiedBy(BelneVel.Interfaces.Safety.ISafetyMonitoringSpace candidate)
        {
            return ToFunc().Invoke(candidate);
        }

        public ISpaceFilter And(ISpaceFilter other)
        {
            // The combined filter keeps references to both operands; neither is evaluated here.
            return new AndSpaceFilter(this, other);
        }
    }

    public class AndSpaceFilter : CompositeSpaceFilter
    {
        private readonly ISpaceFilter filter1;
        private readonly ISpaceFilter filter2;

        public AndSpaceFilter(ISpaceFilter filter1, ISpaceFilter filter2)
        {
            this.filter1 = filter1;
            this.filter2 = filter2;
        }

        public override System.Func<BelneVel.Interfaces.Safety.ISafetyMonitoringSpace, bool> ToFunc()
        {
            // The operands' ToFunc is called on each invocation. Because of &&, the second filter
            // is skipped whenever the first rejects the candidate.
            return candidate =>
                filter1.ToFunc().Invoke(candidate) &&
                filter2.ToFunc().Invoke(candidate);
        }
    }

    class ActiveSpaceFilter : CompositeSpaceFilter
    {
        public override System.Func<BelneVel.Interfaces.Safety.ISafetyMonitoringSpace, bool> ToFunc()
        {
            // Passes only spaces whose Activation value equals 0.
            return candidate => candidate.Activation.Value == 0;
        }
    }

    class AlarmSpaceFilter : CompositeSpaceFilter
    {
        public override System.Func<BelneVel.Interfaces.Safety.ISafetyMonitoringSpace, bool> ToFunc()
        {
            // Passes every space whose StopAtBoundaries value is not true, which makes it the
            // exact complement of StoppingSpaceFilter.
            return candidate => candidate.StopAtBoundaries.CurrentBoolValue != true;
        }
    }

    class StoppingSpaceFilter : CompositeSpaceFilter
    {
        public override System.Func<BelneVel.Interfaces.Safety.ISafetyMonitoringSpace, bool> ToFunc()
        {
            return candidate => candidate.StopAtBoundaries.CurrentBoolValue == true;
        }
    }

    static class SpaceFiltering
    {
        public static IEnumerable<ISafetySpaceDto> FilterSpaces(SpaceFilterSetting spaceFilter, uint spaceNumber,
            string controllerId)
        {
            return FilterSpacesByIndex(FilterSpacesByProperties(spaceFilter, controllerId), spaceNumber);
        }

        private static IEnumerable<ISafetySpaceDto> FilterSpacesByIndex(IEnumerable<ISafetySpaceDto> spaces,
            uint spaceNumber)
        {
            // Example: space number 2 keeps only spaces numbered 2, which may be none; 0 returns
            // every space unchanged.
            return spaceNumber != 0 ? spaces.Where(s => s.SpaceNumber == spaceNumber) : spaces;
        }

        private static IEnumerable<ISafetySpaceDto> FilterSpacesByProperties(SpaceFilterSetting spaceFilter,
            string controllerId)
        {
            var spaceMonAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
            // When the option check fails for this controller, every setting yields an empty list,
            // so callers build no ranges.
            if (!spaceMonAppService.EvaluateOption(controllerId))
            {
                return new List<ISafetySpaceDto>();
            }

            switch (spaceFilter)
            {
                // OperatingArea, AllSpaces and any unlisted setting all return every space of the
                // controller.
                case SpaceFilterSetting.OperatingArea:
                    return spaceMonAppService.GetSpaceDtos(controllerId);
                case SpaceFilterSetting.AllSpaces:
                    return spaceMonAppService.GetSpaceDtos(controllerId);
                case SpaceFilterSetting.ActiveSpaces:
                    return spaceMonAppService.GetSpaceDtos(controllerId, SpaceFilter.Active());
                case SpaceFilterSetting.StoppingSpaces:
                    // Stopping spaces are limited to active ones; ViolatedStoppingSpaces starts
                    // from this same set.
                    return spaceMonAppService.GetSpaceDtos(controllerId, SpaceFilter.Active().And(SpaceFilter.Stopping()));
                case SpaceFilterSetting.ViolatedStoppingSpaces:
                    return ViolatedStoppingSpaces(spaceMonAppService, controllerId);
                case SpaceFilterSetting.AllAlarmSpaces:
                    return spaceMonAppService.GetSpaceDtos(controllerId, SpaceFilter.Alarm());
                case SpaceFilterSetting.ActiveAlarmSpaces:
                    return spaceMonAppService.GetSpaceDtos(controllerId, SpaceFilter.Active().And(SpaceFilter.Alarm()));
                default:
                    return spaceMonAppService.GetSpaceDtos(controllerId);
            }
        }

        private static IEnumerable<ISafetySpaceDto> ViolatedStoppingSpaces(
            ISpaceMonitoringAppService spaceMonAppService, string controllerId)
        {
            var rangeViolationService = IoC.Get<IRangeViolationUiService>();
            // The violation check sits in a deferred Where, so the violation service is queried
            // when the result is enumerated, not when this method returns.
            return spaceMonAppService.GetSpaceDtos(controllerId, SpaceFilter.Active().And(SpaceFilter.Stopping()))
                .Where(space => rangeViolationService.IsAnyRangeViolatedInSpace(space.SpaceNumber, controllerId));
        }
    }
}
