namespace BelneVel.AtomsServices.ExtensionMethods
{
    using Syritia.ObjectStore.Model;
    using System;
    using System.Reflection;
    using System.Xml;
    using Syritia.Archive;

    /// <summary>
    /// Provides a set of extension methods for <see cref="ISolution"/>.
    /// </summary>
    public static class SolutionExtensions
    {
        /// <summary>
        /// Gets the platform version.
        /// </summary>
        /// <param name="solution">The solution.</param>
        /// <returns>Version of solutions storrage</returns>
        /// <exception cref="System.InvalidOperationException">
        /// Cannot get version of solution, because inner solution file was not found.
        /// or
        /// Cannt get version of solution, because solution node was not found.
        /// or
        /// Cannt get version of solution, because version node was not found.
        /// </exception>
        public static Version GetPlatformVersion(this ISolution solution)
        {
            // The private field solutionFile is read on the runtime type of the solution. A
            // different implementation without this field ends in the first exception.
            var field = solution.GetType().GetField("solutionFile", BindingFlags.Instance | BindingFlags.NonPublic);

            if (field == null)
            {
                throw new InvalidOperationException("Cannot get version of solution, because inner solution file was not found.");
            }

            // If the field holds null, OpenRead below throws a NullReferenceException rather than
            // one of the documented exceptions.
            var file = (IArchiveFile)field.GetValue(solution);

            var xmlDocument = new XmlDocument();
            using (var stream = file.OpenRead())
            {
                xmlDocument.Load(stream);

                if (xmlDocument.SelectSingleNode("/Solution") == null)
                {
                    throw new InvalidOperationException("Cannt get version of solution, because solution node was not found.");
                }

                var node = xmlDocument.SelectSingleNode("/Solution/Version");

                if (node == null)
                {
                    throw new InvalidOperationException("Cannt get version of solution, because version node was not found.");
                }

                // The node text must parse as a Version, for example "3.0". Otherwise the
                // constructor throws.
                return new Version(node.InnerText);
            }
        }
    }
}
