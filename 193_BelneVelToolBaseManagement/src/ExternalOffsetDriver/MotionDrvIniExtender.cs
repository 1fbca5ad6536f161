using System;
using System.IO;
using System.Text;

using BelneVel.CoreUtil.IniParser;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{
    /// <summary>
    /// Extends Motiondrv.ini by driver instances concerning offset computation
    /// </summary>
    public class MotionDrvIniExtender
    {
        public const string ExtendedOffsetModule = "mdrJointOffset.o";
        /// <summary>
        /// Replaces the AXIS_DRIVER entries of existingMotionDrvIni by the non-static driver instances of the driver model
        /// </summary>
        /// <param name="existingMotionDrvIni">The existing motion DRV ini.</param>
        /// <param name="driverModel">The driver model.</param>
        /// <exception cref="System.ArgumentNullException">existingMotionDrvIni and driverModel can not be null</exception>
        public void WriteDriverInstances(Stream existingMotionDrvIni, ExternalOffsetDriverModel driverModel)
        {
            // Both checks run before anything is read, so invalid arguments leave the stream
            // untouched.
            if (existingMotionDrvIni == null)
            {
                throw new ArgumentNullException("existingMotionDrvIni");
            }

            if (driverModel == null)
            {
                throw new ArgumentNullException("driverModel");
            }

            //read existing file
            var parserSettings = new IniFileSettingsInstance
                                     {
                                         CaseSensitive = false,
                                         EqualsString = ",", // AXIS_DRIVER section uses "," instead of "="
                                         PreserveFormatting = true
                                     };

            // The parser reads the stream from its current position, so the caller must position
            // it beforehand.
            var motionDrvIni = IniFile.FromStream(new IniFileReader(existingMotionDrvIni, parserSettings));

            //delete all AXIS_DRIVERS and create new ones according to data model
            var axisDriverSection = motionDrvIni["AXIS_DRIVER"];
            // Every existing key is removed, including entries not created here; the section ends
            // up holding only the model's non-static drivers.
            RemoveAllElements(axisDriverSection);
            foreach (var driverInstance in driverModel.Drivers)
            {
                if (driverInstance.IsStatic)
                {
                    continue;
                }
                //create driver entry named after the instance

                axisDriverSection[driverInstance.InstanceName] = ExtendedOffsetModule;
            }

            //write file
            existingMotionDrvIni.Seek(0, SeekOrigin.Begin);
            // Truncating is required because the new content may be shorter than the old one;
            // without it, old bytes would remain at the end.
            existingMotionDrvIni.SetLength(0);
            // UTF-8 is written without a byte order mark.
            var encoding = new UTF8Encoding(false);
            var writer = new IniFileWriter(existingMotionDrvIni, encoding, parserSettings)
                            {
                                AutoFlush = true
                            };
            motionDrvIni.Save(writer);
        }

        private void RemoveAllElements(IniFileSection section)
        {
            // Keys are fetched before deleting; deleting while enumerating the live section could
            // fail, depending on what GetKeys returns.
            var keys = section.GetKeys();

            foreach (var key in keys)
            {
                section.DeleteKey(key);
            }
        }
    }
}
