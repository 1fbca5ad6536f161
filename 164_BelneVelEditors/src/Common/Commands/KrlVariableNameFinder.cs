using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Commands
{
    /// <summary>
    /// Extrahiert vorhandene Variablennamen einer bestimmten <see cref="IKrlModule"/> 
    /// und liefert neue Variablennamen.
    /// </summary>
    internal class KrlVariableNameFinder
        : IDisposable
    {
        /// <summary>
        /// Reguläre Ausdruck, der zur Ermittlung des numerischen Anteiles vorhandener Variablennamen verwendet wird.
        /// </summary>
        private static readonly Regex VariableNameExpression = new Regex(
            @"(?<=[a-zA-Z]+)\d+$",
            RegexOptions.Compiled
            | RegexOptions.CultureInvariant);

        private bool disposed;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KrlVariableNameFinder"/>-Klasse.
        /// </summary>
        /// <param name="krlModule"> Das KRL-Modul zur Ermittlung verwendeter Variablennamen. </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="krlModule"/> ist <see langword="null"/>.
        /// </exception>
        public KrlVariableNameFinder([NotNull] IKrlModule krlModule)
        {
            if (krlModule == null)
            {
                throw new ArgumentNullException("krlModule");
            }

            this.KrlModule = krlModule;

            // This module's names come first, then those of the system modules when a model
            // exists. Later reservations are appended to the same list.
            this.ExistingNames = new List<string>(GetExistingNames(this.KrlModule));

            if (this.KrlModule.HasModel)
            {
                this.ExistingNames.AddRange(GetExistingGlobalNames(this.KrlModule.Model));
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal List<string> ExistingNames { get; private set; }

        internal IKrlModule KrlModule { get; private set; }

        /// <summary>
        /// Ermittelt neue Namen anhand der übergebenen Namen.
        /// </summary>
        /// <returns>
        /// Die übergebenen Namen mit ihren neuen Namen.
        /// </returns>
        public Dictionary<string, string> GetNames(List<string> names)
        {
            var namesWithIncrement = new Dictionary<string, string>(names.Count);
            foreach (string name in names)
            {
                int number;
                string plainName;
                // Example: "axis12" splits into "axis" and 12. The search starts at 12 itself, so
                // an unused "axis12" comes back unchanged; otherwise "axis13" and onward.
                if (CanIncrementVariableName(name, out plainName, out number))
                {
                    // For duplicate input names the first result is kept.
                    if (!namesWithIncrement.ContainsKey(name))
                    {
                        namesWithIncrement.Add(name, this.IncrementName(plainName, number));
                    }
                }
                else
                {
                    // Names without a numeric suffix get "_" and start at 1: "count" becomes
                    // "count_1", or "count_2" if that is taken. This runs before the duplicate
                    // check, so a repeated name still reserves one candidate.
                    string newName = this.IncrementName(name, 1, "_");
                    if (!namesWithIncrement.ContainsKey(name))
                    {
                        namesWithIncrement.Add(name, newName);
                    }
                }
            }

            return namesWithIncrement;
        }

        /// <summary>
        /// Prüft ob ein Name inkrementiert werden kann.
        /// </summary>
        /// <param name="candidate">The name that should be checked.</param>
        /// <param name="plainName">Der einfache Name, ohne numerischen Platzhalter.</param>
        /// <param name="number">Der numerische Platzhalter eines vorhandenen Namens.</param>
        /// <returns>
        /// <see langword="true"/>, wenn der Name inkrementiert werden kann, andernfalls <see langword="false"/>.
        /// </returns>
        internal static bool CanIncrementVariableName([NotNull] string candidate, out string plainName, out int number)
        {
            // Any candidate failing IsNullOrWhiteSpace throws ArgumentNullException, blank ones
            // included.
            if (candidate.IsNullOrWhiteSpace())
            {
                throw new ArgumentNullException("candidate");
            }

            // On false, plainName is null and number is 0.
            number = 0;
            plainName = null;
            // The lookbehind needs a letter directly before the trailing digits. "a1b2" gives
            // "a1b" and 2, while "p_3" and "12" do not match. Digits beyond int range fail
            // TryParse, and the name counts as not incrementable.
            var match = VariableNameExpression.Match(candidate);

            if (match.Success && int.TryParse(match.Value, out number))
            {
                plainName = candidate.Substring(0, match.Index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gibt die in den Systemdateien vorhandenen Namen zurück.
        /// </summary>
        /// <param name="krlModel">Die zu untersuchende KRL-Modell.</param>
        /// <returns> Alle verwendeten Namen. </returns>
        internal static IEnumerable<string> GetExistingGlobalNames([NotNull] IKrlModel krlModel)
        {
            // In an iterator this null check runs only when enumeration starts, not at the call;
            // the same holds for GetExistingNames.
            if (krlModel == null)
            {
                throw new ArgumentNullException("krlModel");
            }

            // Systemdateien extrahieren.
            IEnumerable<IKrlModule> systemDifinitionModules = krlModel.GetModules()
                .Where(m => m.IsSystemModule());
            foreach (var definitionModule in systemDifinitionModules)
            {
                foreach (var name in GetExistingNames(definitionModule))
                {
                    yield return name;
                }
            }
        }

        /// <summary>
        /// Gibt alle verwendeten Namen zurück.
        /// </summary>
        /// <param name="krlModule"> Die zu untersuchende KRL-Modul. </param>
        /// <returns> Alle verwendeten Namen. </returns>
        internal static IEnumerable<string> GetExistingNames([NotNull] IKrlModule krlModule)
        {
            if (krlModule == null)
            {
                throw new ArgumentNullException("krlModule");
            }

            // DeclarationList symbols come first, then those of the main function. A module with
            // neither file yields nothing.
            if (krlModule.HasDatFile())
            {
                foreach (var symbol in krlModule.DeclarationList.SymbolTable.Select(symbol => symbol))
                {
                    yield return symbol.Name;
                }
            }

            if (krlModule.HasSourceFile())
            {
                foreach (var symbol in krlModule.SourceFile.MainFunction.SymbolTable.Select(symbol => symbol))
                {
                    yield return symbol.Name;
                }
            }
        }

        /// <summary>
        /// Inkrementiert den Namen so lange, bist er 
        /// der erste vorhandene in der Systemdatenliste ist.
        /// </summary>
        /// <param name="name"> Der zu ändernde Namen. </param>
        /// <param name="start"> Der bei inkrementierende Variablennamen. </param>
        /// <returns> Der neue Variablenname. </returns>
        internal string IncrementName([NotNull] string name, int start)
        {
            return this.IncrementName(name, start, string.Empty);
        }

        internal string IncrementName([NotNull] string name, int start, string separator)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Each candidate is compared case-insensitively against every known name, a linear
            // scan per try. The accepted one is added to ExistingNames, so one instance never
            // hands out the same name twice. If every number below int.MaxValue is taken, the bare
            // name is returned.
            for (var i = start; i < int.MaxValue; i++)
            {
                string candidate = string.Format(@"{0}{1}{2}", name, separator, i);

                if (!ExistingNames.Any(s => s.Equals(candidate, StringComparison.InvariantCultureIgnoreCase)))
                {
                    ExistingNames.Add(candidate);
                    return candidate;
                }
            }

            return name;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only KrlModule is released; ExistingNames stays usable after disposal.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.KrlModule = null;
                }
            }

            this.disposed = true;
        }
    }
}
