using Xunit;

// The test classes hand their own host to Caliburn's IoC (a static): they run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
