using Xunit;

// The tests share one database, portal and client working folder: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
