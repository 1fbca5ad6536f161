using System.Collections.Generic;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Maps the files of a virtual controller or submit interpreter to local paths on the PC.
    /// </summary>
    public interface IFileStore
    {
        /// <summary>
        /// Mit Name wird in der UI der Name des Dateispeichers angezeigt (Submit, R1, R2).
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Liefert ausgehend von einem relativen Pfad auf der virtuellen Debugging-Gegenseite,
        /// den dazugehörigen lokalen Pfad auf der PC-Seite.
        /// </summary>
        /// <param name="relativePath">Pfad der Datei, die lokalisiert werden soll.</param>
        /// <returns>Der lokale Pfad auf der PC-Seite.</returns>
        string GetLocalPath(string relativePath);

        /// <summary>
        /// Gibt alle Dateien zurück, die mit Filestore synchronisiert werden.
        /// </summary>
        /// <returns>Eine Aufzählung der Dateipfade.</returns>
        IEnumerable<string> GetFiles();

        /// <summary>
        /// Calculates the line offset of a source program caused by the global data list.
        /// </summary>
        /// <param name="relativePath">The source program.</param>
        /// <returns>The offset as a value between 0 and <value>int.MaxValue</value>.</returns>
        int ComputeLineOffset(string relativePath);
    }
}
