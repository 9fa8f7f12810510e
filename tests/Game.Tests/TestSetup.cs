using Xunit;

// Tests share one engine stand-in scene (static state), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
