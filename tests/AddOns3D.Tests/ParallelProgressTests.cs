using LanviTix.Progress;
using LanviTix.Progress.ParallelProgress;
using Moq;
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
            var overall = new Mock<IProgressReporter>();
            var parallel = new ParallelProgressReporter(overall.Object);
            IProgressReporter first = parallel.GetChildProgress();
            parallel.GetChildProgress();

            first.Report(1.0);

            overall.Verify(p => p.Report(It.IsAny<string>(), 0.5), Times.Once());
        }
    }
}
