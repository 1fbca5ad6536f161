using System;
using System.Linq;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using Xunit;

public class DependencyCheckerTests
{
    /// <summary>
    /// Two installed packages that require each other (A needs Base and B, B needs A): the hierarchy of Base ends
    /// where the cycle comes back to A instead of recursing until the stack overflows.
    /// </summary>
    [Fact]
    public void CycleBelowTheRootEndsTheHierarchy()
    {
        var a = Package("A", "Base", "B");
        var b = Package("B", "A");
        var root = new OptionPackageDependency("Base", new Version(1, 0, 0), true);

        new DependencyChecker().FillDependencyHierarchy(root, new[] { a, b });

        var childA = Assert.Single(root.DependentChildren);
        var childB = Assert.Single(childA.DependentChildren);
        Assert.Equal(new[] { "A", "B" }, new[] { childA.Name, childB.Name });
        Assert.Equal("A", Assert.Single(childB.DependentChildren).Name);
        Assert.Empty(childB.DependentChildren.Single().DependentChildren);
    }

    private static LandaliaOptionPackage Package(string name, params string[] requires)
    {
        var data = new OptionData(name, "1.0.0");
        data.Dependencies.AddRange(requires.Select(r => new Dependency { DependencyType = DependencyType.Requires, Identifier = r }));
        return new LandaliaOptionPackage(data);
    }
}
