using Xunit;

// The engine stand-in and the game's singletons are static: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
