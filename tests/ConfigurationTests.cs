using System.Collections.Generic;
using System.IO;
using Mivezo.Configuration;
using UnityEngine;
using Xunit;

public class ConfigurationTests
{
    private static readonly string[] FileNames = { "Rusty", "Pebble", "Thorn", "Marsh" };

    private static HashSet<string> Draw(MobNamesConfiguration config)
    {
        HashSet<string> names = new HashSet<string>();
        for (int i = 0; i < 100; i++)
        {
            names.Add(config.GetRandomMobName());
        }
        return names;
    }

    [Fact]
    public void MobNames_ReadsTheNamesOfItsFile()
    {
        Scene.Start();
        MobNamesConfiguration config = new MobNamesConfiguration();
        config.Initialize();

        HashSet<string> names = Draw(config);
        Assert.Subset(new HashSet<string>(FileNames), names);
        Assert.True(names.Count >= 2);
    }

    [Fact]
    public void MobNames_WithoutItsFile_KeepsTheNamesItHad_OrFallsBack()
    {
        Scene.Start();
        MobNamesConfiguration config = new MobNamesConfiguration();
        config.Initialize();
        string empty = Directory.CreateTempSubdirectory().FullName;
        EngineHost.Start(empty, null, null);

        config.Initialize();
        Assert.Subset(new HashSet<string>(FileNames), Draw(config));

        MobNamesConfiguration fresh = new MobNamesConfiguration();
        fresh.Initialize();
        Assert.Equal(new HashSet<string> { "ouups!" }, Draw(fresh));
    }
}
