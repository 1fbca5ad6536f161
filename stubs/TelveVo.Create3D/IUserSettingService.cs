// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The user's display settings of the host.</summary>
    public interface IUserSettingService
    {
        /// <summary>Whether numbers are shown with trailing zeros up to the precision.</summary>
        bool TrailingZeroVisible { get; }

        /// <summary>The number of decimals shown.</summary>
        double DecimalPrecision { get; }
    }
}
