using System.IO;
using BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport;
using Xunit;

namespace SignalConnection.Tests
{
    public class GsdReaderTests
    {
        [Fact]
        public void GsdReaderReadsTheDeviceOfAGsdFileAndSkipsUnknownKeywords()
        {
            string path = Path.Combine(Path.GetTempPath(), "SignalConnectionTests_" + Path.GetRandomFileName() + ".gsd");
            File.WriteAllText(path,
                "#Profibus_DP\r\n"
                + "GSD_Revision = 1\r\n"
                + "Vendor_Name = \"Test Vendor\"\r\n"
                + "Model_Name = \"Test Slave\"\r\n"
                + "Revision = \"1.0\"\r\n"
                + "Some_Future_Keyword = 7\r\n"
                + "Ident_Number = 0x1234\r\n");
            try
            {
                GsdModel model;
                using (Stream stream = File.OpenRead(path))
                {
                    model = new GsdReader(stream).ReadGsd();
                }

                Assert.Equal("Test Vendor", model.VendorName);
                Assert.Equal("Test Slave", model.ModelName);
                Assert.Equal((ushort)0x1234, model.IdentNumber);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
