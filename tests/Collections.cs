using Xunit;

// Tests that touch the engine or the game's static state in-process run one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
