using System;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    /// <summary>
    /// Datenmodell für den Typ SctlParaSg, ein einzelner Wert-Eintrag.
    /// </summary>
    internal class SctlParaSgDataValue
    {
        /// <summary>
        /// Groups a converted value with its position and definition; stores only what it is given.
        /// </summary>
        public SctlParaSgDataValue(IConvertible convertedValue, long positionAfterHeader, IParameterInfo info)
        {
            this.Value = convertedValue;
            this.Position = positionAfterHeader;
            this.Info = info;
        }

        /// <summary>
        /// <para>Ermittelt die ParameterInfo nur für ein Enum, ansonsten ist null.</para>
        /// <para>Aus (aktuellem) Kenntnisstand wird in SG-Dateien der Index von Enums gespeichert. Diese Klasse wird in diesem Fall benötigt.</para>
        /// </summary>
        public IParameterInfo Info { get; }

        /// <summary>
        /// Ermittelt die Position (Offset in Bytes) zum Beginn des Headers in der binären Sicherheitsparameter-Datei.
        /// <para>Der Header ist entweder immer an der absoluten Position 16 (in der saf-Datei) oder an der absoluten Position 2 mit dem 16 Byte Header (in der sg-Datei).</para>
        /// </summary>
        public long Position { get; }

        /// <summary>
        /// Ermittelt/Setzt den konvertierten Wert zum korrespondierenden des Schlüssel/Wert-Paares.
        /// <para>Hier wird der Enum-Wert ermittelt / gesetzt.</para>
        /// </summary>
        public IConvertible Value { get; set; }
    }
}
