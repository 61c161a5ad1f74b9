// The game keeps static state and its ports are fixed: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
