using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.SignalConnection.ImportExportWizards.SimaticManager;
using Xunit;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The parser of the Simatic Manager configuration export that the CP 5614 A2 import (101) reads its PROFIBUS
    /// slaves from. Its result is internal to the wizard assembly, so the test reads it the way that filter does:
    /// the project's DP subsystems with their addresses and product types.
    /// </summary>
    public class SimaticManagerParserTests
    {
        /// <summary>
        /// A small export (file version, station, PROFIBUS subnet, two DP slaves, a comment) is read into its station
        /// and DP subsystems; a file with an unknown section is refused.
        /// </summary>
        [Fact]
        public void ASmallExportIsReadIntoItsStationAndDpSlaves()
        {
            string path = Path.Combine(Path.GetTempPath(), "Simatic" + Guid.NewGuid().ToString("N") + ".cfg");
            File.WriteAllText(path,
                "FILEVERSION \"3.2\"\r\n"
                + "# exported configuration\r\n"
                + "STATION S7400 , \"SIMATIC 400(1)\"\r\n"
                + "BEGIN\r\n  ASSET_ID \"Line 1\"\r\nEND\r\n"
                + "SUBNET PROFIBUS , \"PROFIBUS(1)\"\r\n"
                + "BEGIN\r\n  OPTICAL_RING \"0\"\r\nEND\r\n"
                + "DPSUBSYSTEM 1, DPADDRESS 3, \"6ES7 153-2BA02-0XB0\" \"V5.0\", \"IM 153-2\"\r\n"
                + "BEGIN\r\n  DP_TYPE \"DP\"\r\nEND\r\n"
                + "DPSUBSYSTEM 1, DPADDRESS 5, \"6ES7 151-1AA05-0AB0\", \"ET 200S\"\r\n"
                + "BEGIN\r\nEND\r\n");
            try
            {
                object project = Result(new SimaticManagerParser(path));

                Assert.Equal("3.2", Get(project, "FILEVERSION"));
                object station = Get(project, "Station");
                Assert.Equal(StationType.S7400, Get(station, "STATION_TYPE"));
                Assert.Equal("SIMATIC 400(1)", Get(station, "STATION_NAME"));
                Assert.Equal("Line 1", Get(station, "ASSET_ID"));
                Assert.Single((IEnumerable)Get(project, "Subnets"));
                var slaves = ((IEnumerable)Get(project, "DpSubsystems")).Cast<object>().ToList();
                Assert.Equal(new[] { "3", "5" }, slaves.Select(s => Get(s, "DPADDRESS")));
                Assert.Equal(new[] { "IM 153-2", "ET 200S" }, slaves.Select(s => Get(s, "PRODUCT_TYPE")));

                File.WriteAllText(path, "FILEVERSION \"3.2\"\r\nNETWORK \"x\"\r\n");
                var refused = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(typeof(SimaticManagerParser), path));
                Assert.Equal("SimaticManagerParserException", refused.InnerException.GetType().Name);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static object Result(SimaticManagerParser parser)
        {
            return typeof(SimaticManagerParser).GetProperty("ParseResult", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(parser);
        }

        private static object Get(object item, string property)
        {
            return item.GetType().GetProperty(property).GetValue(item);
        }
    }
}
