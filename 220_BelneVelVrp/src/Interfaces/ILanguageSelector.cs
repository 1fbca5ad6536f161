using System.Globalization;

namespace BelneVel.Vrp.Interfaces
{
    /// <summary>
    /// The culture change applies per thread, so call this on the thread that needs it.
    /// </summary>
    internal interface ILanguageSelector
    {
        // Changing the current threads culture info.
        // Can't use this on the UI-thread.
        void ChangeLanguage(CultureInfo culture);
    }
}
