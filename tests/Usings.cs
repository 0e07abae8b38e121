global using DataConfig;
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
