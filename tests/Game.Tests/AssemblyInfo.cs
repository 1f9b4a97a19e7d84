// The engine stand-in keeps global state (objects, clock), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
