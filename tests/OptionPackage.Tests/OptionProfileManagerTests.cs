using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using Xunit;

public class OptionProfileManagerTests : IDisposable
{
    // Relative to the working folder: the manager trims separators off both ends of a profile path.
    private readonly string root = "Profiles" + Guid.NewGuid().ToString("N");

    public void Dispose() => Directory.Delete(this.root, true);

    /// <summary>
    /// Renaming profile Robots to Welding while the folder OptionPackagesWelding of another profile exists fails and
    /// leaves both profiles' packages where they were (instead of copying one profile into the other and deleting it).
    /// </summary>
    [Fact]
    public void RenameOntoAnExistingProfileFolderKeepsBothProfiles()
    {
        string robotsKop = Kop("OptionPackagesRobots", "ArcTech");
        string weldingKop = Kop("OptionPackagesWelding", "SpotTech");
        var robots = (ExtendedOptionProfile)Activator.CreateInstance(typeof(ExtendedOptionProfile), BindingFlags.Instance | BindingFlags.NonPublic, null,
            new object[] { "Robots", Path.Combine(this.root, "OptionPackagesRobots"), false, new List<LandaliaOptionPackage>() }, null);

        Assert.Null(new OptionProfileManager(null, new FileSystemAccess(), null).RenameProfile(robots, "Welding"));

        Assert.True(File.Exists(robotsKop));
        Assert.False(File.Exists(Path.Combine(this.root, "OptionPackagesWelding", "ArcTech", "ArcTech.kop")));
        Assert.True(File.Exists(weldingKop));
    }

    private string Kop(string profileFolder, string option)
    {
        string kop = Path.Combine(this.root, profileFolder, option, option + ".kop");
        Directory.CreateDirectory(Path.GetDirectoryName(kop));
        File.WriteAllText(kop, "package");
        return kop;
    }
}
