using System;
using System.Collections.Concurrent;
using LanviTix.Progress;
using LanviTix.Progress.ParallelProgress;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 090's parallel progress: the children handed out by one reporter report their average to
    /// the overall progress.
    /// </summary>
    public class ParallelProgressTests
    {
        [Fact]
        public void AChildReportIsAveragedWithTheOtherChildren()
        {
            var overall = new BlockingCollection<double>();
            var parallel = new ParallelProgressReporter(new ProgressReporter(data => overall.Add(data.Percentage)));
            IProgressReporter first = parallel.GetChildProgress();
            parallel.GetChildProgress();

            first.Report(1.0);

            Assert.True(overall.TryTake(out double percentage, TimeSpan.FromSeconds(10)));
            Assert.Equal(0.5, percentage);
        }
    }
}
