// The FDT container keeps its DTM catalog in one file per user; the tests that update it run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
