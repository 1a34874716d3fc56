using Xunit;

// Several tests share the scratch Documents folder (HOME).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
