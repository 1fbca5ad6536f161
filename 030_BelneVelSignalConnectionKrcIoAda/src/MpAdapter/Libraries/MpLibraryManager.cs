/*
 * Keeps one MpLibrary per path, keyed without regard to letter case, and picks requested paths by
 * firmware or user kind. FilterLibraries first runs Refresh on its input so every requested path
 * has an entry, then looks each path up in input order.
 */
using System.Collections.Generic;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Libraries
{
    public class MpLibraryManager
    {
        private readonly Dictionary<string, MpLibrary> libraryList;

        public MpLibraryManager()
        {
            // Keys use InvariantCultureIgnoreCase, so paths that differ only in letter case share
            // one entry; 10 is only the starting capacity.
            this.libraryList = new Dictionary<string, MpLibrary>(
                10,
                System.StringComparer.InvariantCultureIgnoreCase);
        }

        public ICollection<MpLibrary> Libraries
        {
            get { return this.libraryList.Values; }
        }

        /// <summary>
        /// Adds an entry for each path not yet known and re-runs Refresh on known entries whose
        /// Exists is false. Entries are never removed here, and a null sequence does nothing.
        /// </summary>
        public void Refresh(IEnumerable<string> libraries)
        {
            if (libraries == null)
            {
                return;
            }

            foreach (var currentLibPath in libraries)
            {
                MpLibrary mpLibrary;

                if (this.libraryList.TryGetValue(currentLibPath, out mpLibrary))
                {
                    if (!mpLibrary.Exists)
                    {
                        mpLibrary.Refresh();
                    }
                }
                else
                {
                    this.libraryList.Add(currentLibPath, new MpLibrary(currentLibPath));
                }
            }
        }

        /// <summary>
        /// As an iterator, nothing here runs until enumeration starts, including the Refresh call.
        /// A library that is both firmware and user is yielded once, and a path listed twice is
        /// yielded twice.
        /// </summary>
        public IEnumerable<MpLibrary> FilterLibraries(
            IList<string> libraryPathes,
            bool includeFirmware,
            bool includeUser)
        {
            if (libraryPathes == null)
            {
                yield break;
            }

            this.Refresh(libraryPathes);

            foreach (var currentLibPath in libraryPathes)
            {
                MpLibrary mpLibrary;

                if (!this.libraryList.TryGetValue(currentLibPath, out mpLibrary))
                {
                    continue;
                }

                if (includeFirmware && mpLibrary.IsFirmwareLibrary)
                {
                    yield return mpLibrary;
                }
                else if (includeUser && mpLibrary.IsUserLibrary)
                {
                    yield return mpLibrary;
                }
            }
        }
    }
}
