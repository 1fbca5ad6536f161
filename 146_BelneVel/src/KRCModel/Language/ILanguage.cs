/*
 * Declares the localization contract. Text is looked up by module and key, optionally with
 * parameters, and each GetLanguageString overload has a twin that takes a leading bool about
 * unknown keys. Further members list the available cultures, return a charset code, refresh the
 * backing databases and switch the language by numeric id or by CultureInfo, with LanguageChanged
 * for listeners.
 */
using System.Globalization;

namespace BelneVel.KRCModel.Language
{
    public delegate void LanguageChangedEventHandler(object sender, LanguageChangedEventArgs ea);

    public interface ILanguage
    {
        event LanguageChangedEventHandler LanguageChanged;
        
        CultureInfo[] GetAvailableCultures();
        CultureInfo[] GetAvailableCultures(bool includeCurrent);
        short GetCurCharsetCode();
        string GetLanguageString(string module, string key);
        string GetLanguageString(string module, string key, string[] parameter);
        string GetLanguageString(string module, string key, string[] parameter, bool[] areParameterDB);
        string GetLanguageString(bool IgnorUnkownKey, string module, string key);
        string GetLanguageString(bool IgnorUnkownKey, string module, string key, string[] parameter);
        string GetLanguageString(bool IgnorUnkownKey, string module, string key, string[] parameter, bool[] areParameterDB);        
        bool RefreshConfDB();
        bool RefreshLangDB();
        bool SetLanguage(ushort langID, bool user);
        bool SetLanguage(CultureInfo ci);        
    }
}
