/*
 * Tests two parts of project analysis: the small dependency container and the analyzer view model.
 * The container test registers a logger factory as a singleton and a concrete service with the
 * default lifetime, then builds a consumer twice through its constructor. The view model test adds
 * results and checks which are kept and that ids are formed from the analyzer name and the result
 * id. It also checks that an error result sets the state to Error, and how each way of clearing
 * decides what stays.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.ProjectAnalysis.View;
using Xunit;

namespace ProjectAnalysis.Tests
{
    public class ProjectAnalysisTests
    {
        private class Analyzer : IProjectAnalyzer
        {
            public Analyzer(string name) { this.Name = name; }
            public string Name { get; }
            public string Triggers { get; set; }
        }

        /// <summary>
        /// An Error result whose StillAvailableAfterNextAnalyzeCall always returns true, which is
        /// what lets it survive the non-forced clear.
        /// </summary>
        private class Fixed : AnalyzerResult, IFixedAnalyzerResult
        {
            public Fixed(IProjectAnalyzer source, string id) : base(source, id, ResultType.Error, "restart") { }
            public bool StillAvailableAfterNextAnalyzeCall() => true;
        }

        public class Service { }

        /// <summary>
        /// The constructor needs both a Service and a logger, so Create must resolve each from its
        /// registration.
        /// </summary>
        public class Consumer
        {
            public Consumer(Service service, IAnalyzerLogger logger) { this.Service = service; this.Logger = logger; }
            public Service Service { get; }
            public IAnalyzerLogger Logger { get; }
        }

        [Fact]
        public void Container_SingletonRegistrationIsSharedAndDefaultRegistrationIsNewEachTime()
        {
            // As the component's start fills it: the logger as a singleton, then analyzers created with it.
            var container = new Container();
            var factoryCalls = 0;
            // factoryCalls counts how often the factory runs; as a singleton it must run once
            // across both Create calls.
            container.Register<IAnalyzerLogger>(c => { factoryCalls++; return AnalyzerLogger.GetInstance(); }).WithLifetime(Lifetime.Singleton);
            container.Register<Service, Service>();

            var first = container.Create<Consumer>();
            var second = container.Create<Consumer>();

            Assert.Same(first.Logger, second.Logger);
            Assert.Equal(1, factoryCalls);
            Assert.NotNull(first.Service);
            Assert.NotSame(first.Service, second.Service);
            // The container resolves itself as IContainer without being registered for it.
            Assert.Same(container, container.Resolve<IContainer>());
        }

        [Fact]
        public void Notifications_IgnoredAndDuplicateResultsStayOut_ClearKeepsStillAvailableFixedResults()
        {
            var viewModel = new AnalyzerViewModel(null) { AutoNotify = true };
            var a = new Analyzer("A");
            var b = new Analyzer("B");
            var ignored = AnalyzerResult.Warning(a, "1", "ignored", new Solution[0]);
            // Solving the warning's last solution happens before it is added, and its id A#1 never
            // appears in the list.
            ignored.Solutions.Last().Solve(null);

            viewModel.AddNotification(ignored);
            viewModel.AddNotification(AnalyzerResult.Info(a, "2", "info", new Solution[0]));
            // Same analyzer and same result id give the same id A#2, which is not added a second
            // time.
            viewModel.AddNotification(AnalyzerResult.Info(a, "2", "same id", new Solution[0]));
            viewModel.AddNotification(AnalyzerResult.Warning(b, "3", "warning", new Solution[0]));
            viewModel.AddNotification(new Fixed(a, "4"));

            // Each id is the analyzer name, '#' and the result id.
            Assert.Equal(new[] { "A#2", "B#3", "A#4" }, viewModel.Notifications.Select(n => n.Id));
            Assert.Equal("Error", viewModel.State);
            Assert.True(viewModel.IsOpen);

            // Clearing by the name "A" removes A#2 but keeps the fixed result A#4.
            viewModel.ClearNotifications("A");
            Assert.Equal(new[] { "B#3", "A#4" }, viewModel.Notifications.Select(n => n.Id));

            // The non-forced clear keeps only fixed results that are still available after the
            // next analysis.
            viewModel.ClearNotifications(false);
            Assert.Equal(new[] { "A#4" }, viewModel.Notifications.Select(n => n.Id));

            // The forced clear removes everything, and the state falls back to None.
            viewModel.ClearNotifications(true);
            Assert.True(viewModel.IsEmpty);
            Assert.Equal("None", viewModel.State);
        }
    }
}
