using Xunit;

// The engine stand-in and the game's state are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
