using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void Placeholder() { Engine.build = Scenes.Build; Engine.Load(1); Engine.Frame(); Assert.True(Scenes.miner); }
}
