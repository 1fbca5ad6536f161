// Under Mono a type that cannot be set up (a WPF member) fails differently when two test classes reach it on two
// threads at once; the classes of this assembly run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
