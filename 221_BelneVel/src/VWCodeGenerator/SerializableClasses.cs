/*
 * Loads and saves two XML settings objects through XmlSerializer: a Config in the application's
 * base directory and a VW_UserConfig at a fixed path. Both readers catch every exception and fall
 * back to a newly constructed default object. The VW_UserConfig reader keeps the last object it
 * read in static state. It reads the file again only when the file's last-write time differs from
 * the time stored at the previous load, or when nothing is cached yet.
 */
namespace BelneVel.VWCodeGenerator
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    public class Config
    {
        private bool convertVersionWithoutBase = false;

        public Config()
        {
        }

        public bool ConvertVersionWithoutBase
        {
            get { return convertVersionWithoutBase; }
            set { convertVersionWithoutBase = value; }
        }
    }

    public static class XMLConfig
    {
        private static string FilePath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + @"\VWCodeGenerator.config"; }
        }

        /// <summary>
        /// A missing file and a file that cannot be opened or parsed both yield a default Config,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        public static Config DeserializeConfig()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                    {
                        var deserializer = new XmlSerializer(typeof(Config));
                        return (Config)deserializer.Deserialize(fs);
                    }
                }
                else
                {
                    return new Config();
                }
            }
            catch (Exception)
            {
                return new Config();
            }
        }

        /// <summary>
        /// StreamWriter overwrites any existing file. Any failure is reported as false instead of
        /// being thrown.
        /// </summary>
        public static bool SerializeConfig( Config config)
        {
            try
            {
                using (TextWriter tw = new StreamWriter(FilePath))
                {
                    var serializer = new XmlSerializer(typeof(Config));
                    serializer.Serialize(tw, config);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Null until the first successful read. After that it is returned as long as the file's
        /// write time matches configTime.
        /// </summary>
        private static VW_UserConfig actVWUserConfig = null;
        /// <summary>
        /// Compared with the file's current last-write time to decide whether to reload. Together
        /// with the null check on the cache, it makes the first call load the file.
        /// </summary>
        private static DateTime configTime = new DateTime(2000, 1, 1, 1, 1, 1, 1);

        private static string VW_UserConfigPath
        {
            get { return @"C:\KRC\USER\VW_User.config"; }
        }

        /// <summary>
        /// Returns the cached object when the write time is unchanged, and reloads and caches it
        /// when the time changed. When the file is missing or any step throws, it writes a default
        /// file and returns a separate default instance that is not cached.
        /// </summary>
        public static VW_UserConfig GetVW_UserConfig()
        {
            try
            {
                if (File.Exists(VW_UserConfigPath))
                {
                    if ((CheckTimeOfConfig() != configTime) || (actVWUserConfig == null))
                    {
                        using (var fs = new FileStream(VW_UserConfigPath, FileMode.Open, FileAccess.Read))
                        {
                            // The time is recorded before parsing. If parsing throws, the catch
                            // below rewrites the file, which changes its write time, so the next
                            // call reloads the rewritten defaults.
                            configTime = CheckTimeOfConfig();

                            var deserializer = new XmlSerializer(typeof(VW_UserConfig));
                            actVWUserConfig = (VW_UserConfig)deserializer.Deserialize(fs);
                            return actVWUserConfig;
                        }
                    }
                    else
                    {
                        return actVWUserConfig;
                    }
                }
                else
                {
                    // The missing file is created with default values. The returned instance is
                    // not cached, so the next call reads the new file.
                    SerializeVW_UserConfig(new VW_UserConfig());
                    return new VW_UserConfig();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError( string.Format("VW_CodeGenerator: Open file error: {0} message: {1})"
                    , VW_UserConfigPath, ex.Message));
                // The unreadable file is overwritten on disk with defaults, and its previous
                // contents are lost.
                SerializeVW_UserConfig(new VW_UserConfig());
                return new VW_UserConfig();
            }
        }

        public static bool SerializeVW_UserConfig(VW_UserConfig vw_UserConfig)
        {
            try
            {
                using (TextWriter tw = new StreamWriter(VW_UserConfigPath))
                {
                    var serializer = new XmlSerializer(typeof(VW_UserConfig));
                    serializer.Serialize(tw, vw_UserConfig);
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError( string.Format("VW_CodeGenerator: Write file error: {0} message: {1})"
                    , VW_UserConfigPath, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// When the file is missing, this returns the stored time, which the caller treats as
        /// unchanged.
        /// </summary>
        private static DateTime CheckTimeOfConfig()
        {
            if( File.Exists(VW_UserConfigPath)){
                var fileInfo = new FileInfo( VW_UserConfigPath);
                return fileInfo.LastWriteTime;
            }
            else
            {
                return configTime;
            }
        }
    }

    /// <summary>
    /// Each property maps to one element under the VW_UserAvailability root. An element absent from
    /// the file leaves the field default below in place.
    /// </summary>
    [XmlRoot("VW_UserAvailability")]
    public class VW_UserConfig
    {
        /// <summary>
        /// The SPS, SAW and Submit entries start false; the other four start true.
        /// </summary>
        private bool makroSPS = false;
        private bool makroSAW = false;
        private bool makroSubmit = false;
        private bool makro = true;
        private bool makroStep = true;
        private bool makroTrigger = true;
        private bool makroNeustart = true;

        public VW_UserConfig()
        {
        }

        [XmlElement("makro")]
        public bool Makro
        {
            get { return makro; }
            set { makro = value; }
        }

        [XmlElement("makroStep")]
        public bool MakroStep
        {
            get { return makroStep; }
            set { makroStep = value; }
        }

        [XmlElement("makroTrigger")]
        public bool MakroTrigger
        {
            get { return makroTrigger; }
            set { makroTrigger = value; }
        }

        [XmlElement("makroSPS")]
        public bool MakroSPS
        {
            get { return makroSPS; }
            set { makroSPS = value; }
        }

        [XmlElement("makroSAW")]
        public bool MakroSAW
        {
            get { return makroSAW; }
            set { makroSAW = value; }
        }

        [XmlElement("makroNeustart")]
        public bool MakroNeustart
        {
            get { return makroNeustart; }
            set { makroNeustart = value; }
        }

        [XmlElement("makroSubmit")]
        public bool MakroSubmit
        {
            get { return makroSubmit; }
            set { makroSubmit = value; }
        }
    }
}
