/*
 * Wizard view that can be closed with a boolean dialog result.
 */
using System.Windows;

namespace BelneVel.Controls.Wizard.Contracts
{
    public interface IWizardView
    {
        void Close(bool dialogResult);
    }
}
