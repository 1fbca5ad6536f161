namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using JetBrains.Annotations;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Shared DataContract deserialization for plans from disk and from the controller archive;
    /// every variant returns null on a parse error instead of throwing.
    /// </summary>
    public static class DataAccessHelper
    {
        /// <summary>Tries the load.</summary>
        /// <param name="fileStream">The file stream.</param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <returns>Null if the loading was not successful, otherwise InspectionPlanConfiguration Object.</returns>
        [CanBeNull]
        public static InspectionPlanConfiguration Load([NotNull]FileStream fileStream, IInspectionLogger inspectionLogger)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException(nameof(fileStream));
            }

            // The stream is rewound, so a stream that has already been read is parsed again from
            // its start.
            fileStream.Position = 0;
            return Load(fileStream, fileStream.Name, inspectionLogger);
        }

        /// <summary>Tries the load.</summary>
        /// <param name="stream">The stream.</param>
        /// <param name="fileName">The name of the file to load</param>
        /// <param name="inspectionLogger">The inspection logger.</param>
        /// <returns>Null if the loading was not successful, otherwise InspectionPlanConfiguration Object.</returns>
        /// <exception cref="System.ArgumentNullException">stream</exception>
        [CanBeNull]
        public static InspectionPlanConfiguration Load([NotNull]Stream stream, string fileName, [NotNull]IInspectionLogger inspectionLogger)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            try
            {
                // Default quotas are used, so documents larger than those limits fail and come
                // back as null.
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                {
                    var serializer = new DataContractSerializer(typeof(InspectionPlanConfiguration));

                    // The "as" cast gives null if the root object is not an
                    // InspectionPlanConfiguration.
                    return serializer.ReadObject(reader) as InspectionPlanConfiguration;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = "Error occurred during deserialization of inspection plan file '{0}'.".FormatInvariant(fileName);
                inspectionLogger.WriteError(ex, errorMessage);
            }

            return null;
        }
    }
}
