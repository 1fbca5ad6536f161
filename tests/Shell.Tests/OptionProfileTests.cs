using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using Xunit;

namespace Shell.Tests
{
    public class OptionProfileTests
    {
        /// <summary>
        /// The best-matching profile check (MatchingProfileChecker, as the profile switcher and the best-matching
        /// inspection make it over the option profile manager) on three installed profiles and a project using
        /// ArcTech 3.1 and SpotTech 4.0: only a profile holding both in these versions matches (a profile with
        /// ArcTech 3.0 does not); for a project using ArcTech alone the profile holding just ArcTech is the exact
        /// match, and an option held only across two profiles counts as installed.
        /// The profiles come from a stand-in manager: the option profile manager marks the active profile from
        /// TheApplication (014, WPF-bound), which Mono cannot load.
        /// </summary>
        [Fact]
        public void MatchingProfileHoldsEveryProjectOptionInItsVersion()
        {
            var arc = Profile("Arc", Option("ArcTech", "3.1.0"));
            var arcSpot = Profile("ArcSpot", Option("ArcTech", "3.1.0"), Option("SpotTech", "4.0.0"));
            var old = Profile("Old", Option("ArcTech", "3.0.0"), Option("SpotTech", "4.0.0"));
            var spot = Profile("Spot", Option("SpotTech", "4.0.0"));
            var manager = new CallRecorder<IOptionProfileManager>(new Dictionary<string, object>
            {
                ["GetProfiles"] = new List<ExtendedOptionProfile> { arc, arcSpot, old },
            });
            var checker = new MatchingProfileChecker(manager.Instance);
            var arcAndSpot = new[] { Used("ArcTech", 3, 1), Used("SpotTech", 4, 0) };

            Assert.Equal(new[] { arcSpot }, checker.GetMatchingProfiles(arcAndSpot));
            Assert.Empty(checker.GetExactMatchingProfiles(new[] { Used("ArcTech", 3, 0), Used("SpotTech", 4, 1) }));
            Assert.Equal(new[] { arc, arcSpot }, checker.GetMatchingProfiles(new[] { Used("ArcTech", 3, 1) }));
            Assert.Equal(new[] { arc }, checker.GetExactMatchingProfiles(new[] { Used("ArcTech", 3, 1) }));

            var split = new CallRecorder<IOptionProfileManager>(new Dictionary<string, object>
            {
                ["GetProfiles"] = new List<ExtendedOptionProfile> { arc, spot },
            });
            Assert.True(new MatchingProfileChecker(split.Instance).AreOptionsInstalled(arcAndSpot));
            Assert.Empty(new MatchingProfileChecker(split.Instance).GetMatchingProfiles(arcAndSpot));
        }

        /// <summary>
        /// Renaming and deleting an option profile as ProfileManagerViewModel's RenameProfileCommand and
        /// DeleteProfileCommand hand them to the option profile manager (the real one, on a profile folder the test
        /// makes; the commands themselves work on the view model's ProfileData, which Mono cannot create: it lists
        /// InstalledOptionData, which holds a WPF ImageSource): the profile's folder OptionPackages&lt;name&gt; moves with its
        /// packages, whose paths follow (the same name leaves it as it is); the default profile cannot be deleted,
        /// another is deleted with its folder.
        /// </summary>
        [Fact]
        public void ProfileIsRenamedWithItsPackagesAndDeleted()
        {
            // The manager trims separators off both ends of the profile path (written for drive paths such as C:\...),
            // so a rooted Unix path would lose its root: the folder is given relative to the working folder.
            string root = "Profiles" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(root);
            try
            {
                string robots = Path.Combine(root, "OptionPackagesRobots");
                string kop = Path.Combine(robots, "ArcTech", "ArcTech.kop");
                Directory.CreateDirectory(Path.GetDirectoryName(kop));
                File.WriteAllText(kop, "package");
                var arc = Option("ArcTech", "3.1.0");
                arc.Path = kop;
                var profile = Profile("Robots", robots, false, arc);
                var manager = new OptionProfileManager(null, new FileSystemAccess(), null);

                Assert.Same(profile, manager.RenameProfile(profile, "Robots"));
                Assert.True(Directory.Exists(robots));

                Assert.Same(profile, manager.RenameProfile(profile, "Welding"));
                string welding = Path.Combine(root, "OptionPackagesWelding");
                Assert.Equal("Welding", profile.Name);
                Assert.Equal(welding, profile.Path);
                Assert.False(Directory.Exists(robots));
                Assert.Equal(Path.Combine(welding, "ArcTech", "ArcTech.kop"), arc.Path);
                Assert.True(File.Exists(arc.Path));

                Assert.Throws<InvalidOperationException>(() => manager.DeleteProfile(Profile("Default", root, true)));
                manager.DeleteProfile(profile);
                Assert.False(Directory.Exists(welding));
                Assert.True(Directory.Exists(root));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// An option package whose dependency on another lists only an unsupported version range: the other package in
        /// a version outside that range can be used with it, one inside the range cannot.
        /// </summary>
        [Fact]
        public void DependencyOutsideItsOnlyUnsupportedRangeIsSupported()
        {
            var arcData = new OptionData("ArcTech", "3.1.0");
            arcData.Dependencies.Add(new BelneVel.Contracts.DeviceInfo.Dependency
            {
                Identifier = "SpotTech",
                Versions = new List<BelneVel.Contracts.DeviceInfo.DependencyVersion>
                {
                    new BelneVel.Contracts.DeviceInfo.DependencyVersion { Version = "[1.0;2.0)", IsSupported = false },
                },
            });
            var arc = new BelneVel.BrisaLio.OptionPackages.Logic.OptionPackage(new LandaliaOptionPackage(arcData));

            Assert.True(arc.IsSupportedDependency(new BelneVel.BrisaLio.OptionPackages.Logic.OptionPackage(Option("SpotTech", "3.0.0"))));
            Assert.False(arc.IsSupportedDependency(new BelneVel.BrisaLio.OptionPackages.Logic.OptionPackage(Option("SpotTech", "1.5.0"))));
        }

        private static LandaliaOptionPackage Option(string name, string version)
        {
            return new LandaliaOptionPackage(new OptionData(name, version));
        }

        /// <summary>An installed profile as the option profile manager builds it (its constructor is internal).</summary>
        private static ExtendedOptionProfile Profile(string name, params LandaliaOptionPackage[] options)
        {
            return Profile(name, "/profiles/" + name, false, options);
        }

        private static ExtendedOptionProfile Profile(string name, string path, bool isDefault, params LandaliaOptionPackage[] options)
        {
            return (ExtendedOptionProfile)Activator.CreateInstance(typeof(ExtendedOptionProfile), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { name, path, isDefault, options.ToList() }, null);
        }

        /// <summary>An option the project uses, with the least version it needs.</summary>
        private static IOptionDescription Used(string identifier, int major, int minor)
        {
            return new CallRecorder<IOptionDescription>(new Dictionary<string, object>
            {
                ["get_Identifier"] = identifier,
                ["get_MinVersion"] = new Version(major, minor, 0),
            }).Instance;
        }
    }
}
