/*
 * Checks whether a path names a CAD file the editor accepts. Each method returns null on success
 * and a localized resource message on failure. ValidateIsSupportedFormat accepts any listed
 * extension on a path that starts with "ImportedObject:\". For any other path it accepts only .vcm
 * files, which it passes to ValidateVcmContainsComponent to open as a zip archive and look for a
 * component entry. All methods are static and keep no state.
 */
using System;
using Syritia.ObjectStore;
using Syncfusion.Compression.Zip;
using System.IO;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CatalogEditor.CadHelper
{
    public class ValidationHelperCad
    {
        /// <summary>
        /// Validates this instance is not empty and has valid cad ending
        /// </summary>
        /// <returns>Null on success. Error string on failure.</returns>
        public static string ValidateHasSupportedCadEnding(string s)
        {
            // EndsWith here is case sensitive, so "part.igs" passes while "part.IGS" gets the
            // error text, and a null string throws instead of returning.
            if( s.EndsWith(".vrml") ||
                s.EndsWith(".rsc") ||
                s.EndsWith(".wrl") ||
                s.EndsWith(".igs") ||
                s.EndsWith(".3ds") ||
                s.EndsWith(".stl") ||
                s.EndsWith(".rf") ||
                s.EndsWith(".dxf") ||
                s.EndsWith(".vcm"))
                return null;
            else
                return Resources.TxtNoSupportedCadFormat;
        }

        /// <summary>
        /// Validates this instance has a valid file ending e.g. igs.
        /// </summary>
        /// <returns></returns>
        public static string ValidateIsSupportedFormat(string s)        
        {
            // Prefixed paths are judged by extension alone and the file is never opened;
            // unprefixed paths must end in .vcm and are then read from disk.
            if(s.StartsWith("ImportedObject:\\"))
            {
                if(s.EndsWith(".vrml") ||
                    s.EndsWith(".rsc") ||
                    s.EndsWith(".wrl") ||
                    s.EndsWith(".igs") ||
                    s.EndsWith(".3ds") ||
                    s.EndsWith(".stl") ||
                    s.EndsWith(".rf") ||
                    s.EndsWith(".dxf") ||
                    s.EndsWith(".vcm"))
                    return null;
            }
            else if(s.EndsWith(".vcm"))
            {
                s = s.Replace("ImportedObject:\\", string.Empty);
                return ValidateVcmContainsComponent(s);
            }
            return Resources.TxtNoSupportedCadFormat;
        }

        /// <summary>
        /// Validates the FilePath is an existing .vcm file and contains a .rsc file in the ZipStructure.
        /// </summary>
        /// <returns>Null on success, error string on failure.</returns>
        public static string ValidateVcmContainsComponent(string s)
        {
            // Any path not ending in .vcm counts as valid here, so only .vcm archives are actually
            // opened and inspected.
            if (!s.EndsWith(".vcm"))
                return null;

            try
            {
                ZipArchive zipArchive = new ZipArchive();
                using (var fs = new FileStream(s, FileMode.Open, FileAccess.Read))
                {
                    zipArchive.Open(fs, true); 
                    // Entries are scanned in archive order and the first of the two names met
                    // decides the result, so an archive listing layout.rsc before component.rsc is
                    // reported as having no component.
                    for(int i = 0; i < zipArchive.Count; i++)
                    {
                        var item = zipArchive[i];
                        if (item.ItemName == "component.rsc")
                        {
                            return null;
                        }

                        if (item.ItemName == "layout.rsc")
                        {
                            return Resources.TxtNoVcmComponent;
                        }
                    }
                    
                    fs.Close();
                    zipArchive.Close();
                }
            }
            catch (UnauthorizedAccessException)
            {
                return Resources.TxtNoAccessToVcm;
            }
            catch (NotSupportedException ex)
            {
                DebugLogger.WriteError(ex);
                return Resources.TxtNoValidPath;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                // Any other failure, for example a FileNotFoundException for a path that does not
                // exist, is logged and ends with the invalid-vcm message.
                return Resources.TxtNoValidVcm;
            }

            // Reached when the archive holds neither component.rsc nor layout.rsc.
            return Resources.TxtNoValidVcm;
        }
    }
}
