using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.Contracts.DeviceInfo;
using Xunit;

public class KopFileMapperTests
{
    /// <summary>
    /// A platform-dependent update action followed by one that depends on an option only: the second is mapped as
    /// its own entry instead of a second copy of the first one's platform wrapper.
    /// </summary>
    [Fact]
    public void UpdateActionWithoutPlatformAfterAPlatformGroupKeepsItsOwnEntry()
    {
        var platform = new DependencyFileInfo();
        platform.DependencyNodeDatas.Add(new PlatformDependencyNodeData(ControllerType.KSS, "8.6"));
        var option = new DependencyFileInfo();
        option.DependencyNodeDatas.Add(new OptionDependencyNodeData("Other"));

        var metadata = KopFileMapper.MapExtendedFileUpdateActionsToBaseFileUpdateActionsMetadata(new[]
        {
            new DependencyFileInfoContainer<FileUpdateAction>(platform, new FileUpdateAction { Name = "A.upg" }),
            new DependencyFileInfoContainer<FileUpdateAction>(option, new FileUpdateAction { Name = "B.upg" }),
        });

        Assert.Equal(2, metadata.Count);
        Assert.Equal("A.upg", Assert.Single(Assert.IsType<PlatformFileUpdateActionMetaData>(metadata[0]).FileUpdateActions).Name);
        Assert.Equal("B.upg", Assert.IsType<FileUpdateActionsMetadata>(metadata[1]).Name);
    }
}
