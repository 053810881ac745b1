global using Assert = Xunit.Assert;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
