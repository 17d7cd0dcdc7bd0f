using Xunit;

// The tests share the registry switch of the log, environment variables and the native stand-ins.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
