/*
 * Registers two packages that match in their first three constructor arguments and differ only in
 * the fourth (kop or zip), each with its own file. It checks that both stay registered and that a
 * query with null in that position also matches.
 */
using BelneVel.FileServer;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.Core.Packages;
using Xunit;

namespace Update.Tests
{
    public class PackageUploaderTests
    {
        [Fact]
        public void PackagesThatDifferOnlyInFormatAreBothRegistered()
        {
            using (var uploader = new PackageUploader(0))
            {
                var kop = new Package("Gripper", "3.1", "option", "kop");
                var zip = new Package("Gripper", "3.1", "option", "zip");

                uploader.RegisterPackage(kop, new PhysicalFile("Gripper.kop"));
                uploader.RegisterPackage(zip, new PhysicalFile("Gripper.zip"));

                Assert.True(uploader.IsPackageRegistered(kop));
                Assert.True(uploader.IsPackageRegistered(zip));
                // Only the outcome is asserted, not which of the two registrations matched.
                Assert.True(uploader.IsPackageRegistered(new Package("Gripper", "3.1", "option", null)));
            }
        }
    }
}
