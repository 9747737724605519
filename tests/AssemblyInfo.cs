// Mono's WinForms is not thread-safe: tests that create controls must not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
