using Xunit;

// Tests that drive the engine share its static state and run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
