/*
 * Adjusts the engine's default file access. While EcCtk.DisableEsiCache is set, no ESI cache
 * stream is returned for reading or writing and the ESI file set is empty. The EMI set holds one
 * name, and that file is read from an embedded resource of this assembly.
 */
using EcEniEngine;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    class EcFileIo : EcDefaultFileIo
    {
        public override Stream GetReadEsiCacheStream()
        {
            if (EcCtk.DisableEsiCache)
                return null;

            return base.GetReadEsiCacheStream();
        }

        public override HashSet<string> GetEmiSet()
        {
            return new HashSet<string> { @"landalia.emi" };
        }

        public override HashSet<string> GetEsiSet()
        {
            // While the cache is disabled, no ESI file names are reported.
            if (EcCtk.DisableEsiCache)
                return new HashSet<string>();

            return base.GetEsiSet();
        }

        public override Stream GetReadEmiStream(string emiName)
        {
            // Resolves the name under the Ctk section, so "landalia.emi" is looked up as
            // "BelneVel.Dtms.EtherCat.Ctk.landalia.emi".
            return GetEmbeddedResourceStream("Ctk", emiName);
        }

        public override Stream GetWriteEsiCacheStream()
        {
            if (EcCtk.DisableEsiCache)
                return null;

            return base.GetWriteEsiCacheStream();
        }

        /// <summary>
        /// The resource name is built from the namespace parts, e.g. section "Ctk" and "x.emi" give
        /// "BelneVel.Dtms.EtherCat.Ctk.x.emi"; null is returned when absent.
        /// </summary>
        private static Stream GetEmbeddedResourceStream(string sectionName, string resourceName)
        {
            string name = $"{nameof(BelneVel)}.{nameof(Dtms)}.{nameof(EtherCat)}.{sectionName}.{resourceName}";
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }
    }
}
