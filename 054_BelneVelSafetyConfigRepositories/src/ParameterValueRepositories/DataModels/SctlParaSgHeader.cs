using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    // Diese Header werden gefunden:
    // DE IBN01
    // DE IBN01 67e0
    // DE IBN01 7d84
    // DE IBN03 211c
    // DE IBN03 2419
    // DE IBN06 a6c9 rev 1092 cf1a24c6
    // DE IBN07 b374 (Numerisch) rev 1176 39f40a95
    // DE IBN04 17f6 (Numerisch)
    // DE IBN05 3f82 rev 1143 0c2ac304
    // DE IBN08 23f2 rev 1190 8d48d638
    // DE IBN09 9905 rev 1228 52abf16c
    // DE IBN09 224e IBN10 rev 1228 52abf16c            
    // DE IBN11 933e                     rev 1230 762457ae
    // DE IBN13 7db3
    // DE IBN14 6055
    // DE IBN16 11f2
    // EN IBN17
    // DE IBN18 6c32
    //
    // WorksheetVersion   CountDevice    SafetyId      CRC32     LanguageMain      LangString     LanguageAdditional     ParaValues
    // [00 00 00 03]      [00 00 00 01]  [00 00 FF FF] [XX XX XX XX] [XX]          XX*Byte           1Byte(nur EN)           [...]
    // [uint32]           [uint32]       [uint32]      [uint32]      [byte]                                                [...] 
    // [00 00 00 03]      [01 00 00 00]  [00 00 FF FF] 67e0 7d71 211c 6c32 52abf16c XXXXXXXXXXXXXXX,<nulldelim>X
    //

    /// <summary>
    /// Datenmodell für den Typ SctlParaSg. Bestehend aus Header und den Daten.
    /// </summary>
    public class SctlParaSgHeader
    {

        /// <param name="revision">
        ///     Revision des Sicherheitsparameter-Layouts.
        /// </param>
        /// <param name="lastBytePosition">Position nach dem Ende des Headers in der Datei.</param>
        public SctlParaSgHeader(uint revision, byte langId, long lastBytePosition)
        {
            // Language is checked here because Description and Language look the id up only when
            // read.
            this.Revision = revision;
            this.LastBytePosition = lastBytePosition;

            // Wenn ein ungültiger Sprachschlüssel gesetzt wird, muss dieser Fehler frühzeitig (schon hier) getrackt werden. Grund: Durch das lazy evaluation der entsprechenden properties Description und Language kann der Fehler vom aufrufenden Client nicht gefunden werden.
            if (!LangDict.ContainsKey(langId))
            {
                throw new ParameterValueFailedException(string.Format("unknown language: {0}!", langId));
            }

            this.LanguageId = langId;
        }

        /// <summary>
        /// Ermittelt die Beschreibung des Headers passend zur Sprache.
        /// <para>Kommt in Bus-Parameter-Sets nie vor! Also nur für Sicherheitsparameter ein Thema.</para>
        /// </summary>
        public string Description { get { return LangStringDict[this.LanguageId]; } }

        /// <summary>
        /// Ermittelt die Sprache des Headers als 2-stelligen ISO-639-1 Sprachschlüssel.
        /// <para>Kommt in Bus-Parameter-Sets nie vor! Also nur für Sicherheitsparameter ein Thema.</para>
        /// </summary>
        public string Language { get { return LangDict[this.LanguageId]; } }

        /// <summary>
        /// Schlüssel der Sprache des Headers. Wurde ursprünglich durch den Sonderstack "Versionshinweis" eingeführt.
        /// <para>Kommt in Bus-Parameter-Sets nie vor! Also nur für Sicherheitsparameter ein Thema.</para>
        /// </summary>
        public byte LanguageId { get; set; }

        /// <summary>
        /// Entspricht der Position nach dem Header /  Beginn des Headers für den Parameterblock.
        /// </summary>
        public long LastBytePosition { get; set; }

        /// <summary>
        /// Entspricht der Version des Sicherheitsparameter-Layouts (siehe <see cref="DevCrcRev"/>).
        /// </summary>
        public uint Revision { get; set; }

        /// <summary>
        /// Version des Arbeitsblatts im Header, muss immer 3 sein.
        /// </summary>
        public static uint WorksheetVersion { get; set; } = 3;

        /// <summary>
        /// Anzahl der Devices im File.
        /// </summary>
        public static uint CountDevices { get; set; } = 1;

        /// <summary>
        /// Keine Bedeutung, dient aber zur Überprüfung mit SafetyIds aus alten Versionen.
        /// </summary>
        public static uint SafetyId { get; set; } = 65535;  //0xFFFF entspricht 65535

        /// <summary>
        /// Zuweisung der Sprach-IDs zu einem String für die Paramterset-Beschreibung.
        /// <para>Der String wurde ursprünglich durch den Sonderstack "Versionshinweis" eingeführt.</para>
        /// </summary>
        public static Dictionary<uint, string> LangStringDict { get; set; } = new Dictionary<uint, string>
        {
            { 20, "Sicherheitssteuerung/Verarbeitet alle sicherheitsgerichteten Signale" },
            { 07, "SafePLC" }
        };

        /// <summary>
        /// Überbleibsel aus den CRC-Checks zur Set-Beschreibung.
        /// </summary>
        public static Dictionary<uint, uint> DevCrcRev { get; set; } = new Dictionary<uint, uint>
        {
            { 3610605752, 196609 }, 
            { 1123591529, 196610 },
            { 3496946610, 196611 },
            { 2077284788, 262144 },
            { 3413080040, 327680 },
            { 2121226531, 393216 },
            { 2203283542, 393218 },
            { 7510451,    393219 },
            { 2248340845, 393220 },
            { 43999924,   458752 },
            { 2497451306, 524288 },
            { 1998409147, 589824 },
            { 3576793273, 589825 },
            { 2024085441, 655360 },
            { 4201875979, 720896 },
            { 3742669378, 720897 },
            { 26966643, 720898 }
        };

        /// <summary>
        /// Id 20 is "DE" and 7 is "EN", and LangStringDict uses the same keys; both tables and the
        /// reader's EN stop byte must change together.
        /// </summary>
        public static Dictionary<uint, string> LangDict { get; set; } = new Dictionary<uint, string>
        {
            { 20, "DE" }, 
            { 07, "EN" }
        };
    }
}
