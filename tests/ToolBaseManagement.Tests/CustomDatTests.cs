/*
 * Checks that a custom dat module without an LDC configuration is reported as invalid and returns
 * LdcReaction.Empty for LDC data.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Krl.CodeGeneration;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;
using Xunit;

namespace ToolBaseManagement.Tests
{
    public class CustomDatTests
    {
        [Fact]
        public void GetLdcData_CustomDatWithoutLdcConfig_ReturnsEmptyReaction()
        {
            var model = new KrlModuleModelWrapper { Path = "$custom.dat" };
            // The module is filled from text, so no file is read. It declares only one integer and
            // no LDC data.
            model.InitByString("DEFDAT $CUSTOM PUBLIC\r\nINT $DUMMY=1\r\nENDDAT\r\n");
            var customDat = new CustomDatImplementation(model);

            Assert.False(customDat.IsValid());
            Assert.Equal(LdcReaction.Empty, customDat.GetLdcData(1));
        }
    }
}
