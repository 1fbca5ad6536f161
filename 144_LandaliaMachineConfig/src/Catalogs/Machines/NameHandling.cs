using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    internal static class NameHandling
    {
        /// <summary>
        /// Voltage suffixes stripped by default.
        /// </summary>
        public static string GetMachineNameFromTrafoName(string trafoName)
        {
            return GetMachineNameFromTrafoName(trafoName, 200, 230, 380, 400, 440, 480);
        }

        private static string GetMachineNameFromTrafoName(string trafoName, params int[] knownVoltages)
        {
            if (string.IsNullOrWhiteSpace(trafoName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(trafoName));
            }

            // Strips every leading '#', not just one.
            string machineName = trafoName.TrimStart('#');

            // Names containing " SC " keep any voltage suffix.
            if (!machineName.Contains(" SC "))
            {
                // Nach der Robotermarktbereinigung, Prio 1 sind mit KSS8.5 neu verpackte Gen. 7 Roboter. 
                // Diese kamen mit einem "_Voltage" im Verzeichnisnamen.
                // Damit sie überhaupt angezeigt werden, die aber bei Prio 2 in den Archivpfad wegkopiert werden, 
                // muss ein neuer Verzeichnisname generiert werden:
                // Entweder durch Name + "_Voltage" -> widerspricht aber den neuen Regelungen in HSP und TB
                // -> "_Voltage" wird ab sofort auf dem Server gelöscht und dafür wird der Spannungswert
                // zum Namen angehängt.
                string pattern = "(\\s|_){1}(" + string.Join("|", knownVoltages) + ")$";
                // Removes one space- or underscore-separated voltage at the very end, e.g.
                // "ABC_400" becomes "ABC" and "ABC 230" becomes "ABC". "ABC 4000" is unchanged.
                machineName = new Regex(pattern, RegexOptions.None).Replace(machineName, string.Empty).Trim();
            }

            // carry out any other necessary clean-ups
            return machineName.Replace('/', '_').Replace('\\', '_');
        }
    }
}
