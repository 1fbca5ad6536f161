/*
 * Says what an option change needs afterwards: nothing, an application restart or a system reboot.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Existing code in product.")]
    public enum RestartOperation
    {
        None,
        Restart,
        Reboot
    }
}
