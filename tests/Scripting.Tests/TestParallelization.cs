using Xunit;

// The script runner tests start the runner as a program of its own; Mono on this machine now and then loses such a
// program's output while test classes run beside it in the same host, so the classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
