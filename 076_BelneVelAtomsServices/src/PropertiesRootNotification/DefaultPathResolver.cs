using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Linq;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    internal class DefaultPathResolver : IPathResolver
    {
        private const char SeperatorChar = '/';
        public string GetDomainObjectPath(IDomainObject domainObject)
        {
            return domainObject.AbsolutePath();
        }

        public string Normalize(string path)
        {
            // Backslashes become '/' and leading separators are dropped, so "\\Cell\\Robot"
            // becomes "Cell/Robot".
            return path.Replace('\\', SeperatorChar).TrimStart(SeperatorChar);
        }

        /// <summary>
        /// Example: "Cell/Robot" gives "Cell/Properties#Robot", and "Cell/Robot/" (whole object)
        /// gives "Cell/Nodes#Robot". A path without '/' comes back unchanged.
        /// </summary>
        public string ConvertPath(string pathToRegister)
        {
            var entireObject = false;
            pathToRegister = Normalize(pathToRegister);
            // An empty path makes Last() throw InvalidOperationException.
            if (pathToRegister.Last() == SeperatorChar) // entire object should be watched
            {
                entireObject = true;
                // remove last char
                pathToRegister = pathToRegister.TrimEnd(SeperatorChar);
            }
            // add Node node
            pathToRegister = pathToRegister.Replace("/", "/Nodes#");
            if (!entireObject)
            {
                // search the last occurence of notes
                var notesLastIndex = pathToRegister.LastIndexOf("Nodes#", StringComparison.Ordinal);
                if (notesLastIndex < 0)
                {
                    // nothing to be done everything is a node
                    return pathToRegister;
                }
                // remove the last occurence of Notes#
                pathToRegister = pathToRegister.Remove(notesLastIndex, 6);

                // add property
                pathToRegister = pathToRegister.Insert(notesLastIndex, "Properties#");
            }
            return pathToRegister;
        }
    }
}
