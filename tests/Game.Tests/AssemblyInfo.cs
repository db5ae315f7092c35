// The engine stand-in and the game's singletons are static: run the tests one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
