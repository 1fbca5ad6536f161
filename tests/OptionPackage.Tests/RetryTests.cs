using System;
using System.IO;
using BelneVel.DeploymentPackage.Installer.Helper;
using Xunit;

public class RetryTests
{
    /// <summary>
    /// A maximum pause shorter than half the pause between retries allows no retry, so a retryable
    /// failure of the only attempt must reach the caller instead of being swallowed.
    /// </summary>
    [Fact]
    public void FailureIsRethrownWhenMaximumPauseAllowsNoRetry()
    {
        var retry = new Retry(() => throw new IOException("locked"));

        var exception = Assert.Throws<IOException>(
            () => retry.While(ex => true, TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(100)));

        Assert.Equal("locked", exception.Message);
    }
}
