using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CellsSceneTests
{
    public CellsSceneTests() => StandIn.Reset();

    [Fact]
    public void HudCountsEachFactionThatUnitsHolds()
    {
        LevelManager level = Scenes.Cells();
        StandIn.Frames(3);

        Units units = level.units;
        Assert.Equal(3, units.unitFactions.Count);
        string[] names = { "Player", "Rogue", "Faction 2" };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(names[i] + ": " + units.unitFactions[i].Count, level.drawHUD.text[i].text);
        }
        Assert.Equal(100, units.unitFactions[0].Count);
    }
}
