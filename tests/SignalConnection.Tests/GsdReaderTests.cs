/*
 * Feeds GsdReader two small GSD texts. The first is complete, includes an unknown keyword and is
 * read from a temporary file; the second is cut off inside a quoted string and is read from
 * memory.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport;
using Xunit;

namespace SignalConnection.Tests
{
    public class GsdReaderTests
    {
        [Fact]
        public void GsdReaderReadsTheDeviceOfAGsdFileAndSkipsUnknownKeywords()
        {
            // The file gets a random name in the temp folder and is removed in the finally block,
            // even when an assertion fails.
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

        /// <summary>
        /// A file that ends inside a quoted string, with no closing quote, is refused with a parse error rather than
        /// read on past its end.
        /// </summary>
        [Fact]
        public void AFileEndingInsideAStringIsRefused()
        {
            byte[] data = Encoding.ASCII.GetBytes("#Profibus_DP\r\nGSD_Revision = 1\r\nVendor_Name = \"Test Vendor");
            // The read runs on a task so that a reader which never reaches the end of the data
            // fails the ten second wait below instead of hanging the run. Record.Exception returns
            // the thrown exception, or null when none was thrown.
            Task<Exception> read = Task.Run(() => Record.Exception(() => new GsdReader(new MemoryStream(data)).ReadGsd()));

            Assert.True(read.Wait(TimeSpan.FromSeconds(10)), "The reader did not stop at the end of the file.");
            Assert.NotNull(read.Result);
        }
    }
}
