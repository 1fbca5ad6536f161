using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Exposes both the FSoE and PROFIsafe identifiers; the availability flags tell which of them
    /// applies.
    /// </summary>
    public interface IDeviceManagementWorkVisualVm
    {
        /// <summary>
        /// Gets the FSoE ID.
        /// </summary>
        ISafetyIdValueDataInternal FsoeId { get; }

        /// <summary>
        /// Gets the FSoE ID as hex value.
        /// </summary>
        string HexFsoeId { get; }

        /// <summary>
        /// Gets the PROFIsafe address.
        /// </summary>
        ISafetyIdValueDataInternal ProfisafeId { get; }

        /// <summary>
        /// Is FsoeAddress avaliable?
        /// </summary>
        bool IsFsoeAvailable { get; }

        /// <summary>
        /// Is PROFIsafe avaliable?
        /// </summary>
        bool IsProfisafeAvailable { get; }
    }
}
