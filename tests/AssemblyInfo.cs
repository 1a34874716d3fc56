using Xunit;

// Several tests share the scratch Documents folder (HOME) and the wrapper's static mail pipe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
