// The test classes share static stores (the object store's command provider): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
