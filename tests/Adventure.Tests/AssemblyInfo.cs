using Xunit;

// The client's tables, the network task queue and the game's content are static: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
