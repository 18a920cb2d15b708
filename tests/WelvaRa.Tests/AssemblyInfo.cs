// The engine stand-in and GameContext are static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
