/*
 * Maps a fixed set of configuration paths to XML files embedded in this assembly and opens the
 * matching resource on request. The table is built once, in the static constructor. Lookups ignore
 * case using the current culture, and a path missing from the table yields null rather than an
 * exception. Each supply file is listed next to a servo file of the same name with an S_ prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelneVel.CoreUtil.Reflection;

namespace BelneVel.MadaConfiguration.Database.TempDefaultFiles
{
    internal static class TempDefaultFileProvider
    {
        /// <summary>
        /// Keys are full Config: paths; values are bare file names that are combined with the
        /// namespace to form the resource name.
        /// </summary>
        private static readonly Dictionary<string, string> Files;

        static TempDefaultFileProvider()
        {
            Files = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase)
                {
                    {@"Config:\System\Common\Supply\KPP_230V_9_KR3.xml", "KPP_230V_9_KR3.xml"},
                    {@"Config:\System\Common\Servofile\S_KPP_230V_9_KR3.xml", "S_KPP_230V_9_KR3.xml"},
                    {@"Config:\System\Common\Supply\KPP_230V_9_AFL.xml", "KPP_230V_9_AFL.xml"},
                    {@"Config:\System\Common\Servofile\S_KPP_230V_9_AFL.xml", "S_KPP_230V_9_AFL.xml"},
                    {@"Config:\System\Common\Supply\KPP_sr400-230V_15_AFL.xml", "KPP_sr400-230V_15_AFL.xml"},
                    {@"Config:\System\Common\Servofile\S_KPP_sr400-230V_15_AFL.xml", "S_KPP_sr400-230V_15_AFL.xml"},
                    {@"Config:\System\Common\Supply\KSP300_230V_6.xml", "KSP300_230V_6.xml"},
                    {@"Config:\System\Common\Servofile\S_KSP300_230V_6.xml", "S_KSP300_230V_6.xml"},
                    {@"Config:\System\Common\Supply\KSP300_230V_06.xml", "KSP300_230V_06.xml"},
                    {@"Config:\System\Common\Servofile\S_KSP300_230V_06.xml", "S_KSP300_230V_06.xml"},
                    {@"Config:\System\Common\Supply\KSP300_200V_06.xml", "KSP300_200V_06.xml"},
                    {@"Config:\System\Common\Servofile\S_KSP300_200V_06.xml", "S_KSP300_200V_06.xml"},
                    {@"Config:\System\Common\Supply\KSP600_400V_32.xml", "KSP600_400V_32.xml"},
                    {@"Config:\System\Common\Servofile\S_KSP600_400V_32.xml", "S_KSP600_400V_32.xml"},
                };
        }

        /// <summary>
        /// A path must match a key in full, apart from letter case; passing only the file part,
        /// such as KPP_230V_9_KR3.xml, finds nothing.
        /// </summary>
        public static Stream GetDefaultFile(string fileName)
        {
            string res;
            if (Files.TryGetValue(fileName, out res))
            {
                // The resource name is the namespace, then ".", then the mapped file name, giving
                // for example
                // BelneVel.MadaConfiguration.Database.TempDefaultFiles.KPP_230V_9_KR3.xml.
                return ManifestResources.GetEmbeddedResource(typeof(TempDefaultFileProvider).Assembly, typeof(TempDefaultFileProvider).Namespace + "." + res);
            }

            return null;
        }
    }
}
