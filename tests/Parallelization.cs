using Xunit;

// The bridge keeps process-wide singletons (the shared cal-kit manager, the cached services) and the
// native invalid-index count: tests that read them run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
