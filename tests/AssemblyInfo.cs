// The game runs on one engine stand-in per process: tests start it one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
