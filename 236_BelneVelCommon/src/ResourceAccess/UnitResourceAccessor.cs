using Syritia.Components;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Localized unit names by unit: <c>this["mm"]</c> reads the common resource named by the id pattern
    /// (e.g. "ShortUnit.{0}@BelneVel.Common"); a unit without resource stays as it is.
    /// </summary>
    public class UnitResourceAccessor : IndexedAccess<string>
    {
        public UnitResourceAccessor(ICommonResourceService2 service, string resourceIdPattern)
            : base(unit => service.GetString(string.Format(resourceIdPattern, unit), unit, CultureSwitch.CurrentCulture))
        {
        }
    }
}
