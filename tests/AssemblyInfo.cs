using Xunit;

// The engine stand-in and the table manager are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
