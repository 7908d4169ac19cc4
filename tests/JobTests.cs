using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Actors.Enemies;
using Assets.Scripts.Actors.Enemies;
using Example;
using HarmonyLib;
using UnityEngine;
using Xunit;

// The plug-in keeps its state in statics, as it does in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arachnophobia.Tests;

/// <summary>The jobs of ../shared/jobs.md, with the plug-in loaded once as the loader does it and the game's calls patched.</summary>
public class JobTests
{
    /// <summary>
    /// The console output of the single plug-in load, kept for the start test since later tests
    /// redirect the console.
    /// </summary>
    private static readonly string StartLog;
    /// <summary>
    /// Fresh for each test, because xUnit builds a new instance per test; the constructor points
    /// the console here.
    /// </summary>
    private readonly StringWriter log = new();
    private readonly List<EnemyData> records = Records.All();
    private Dictionary<EEnemy, Look> own;

    /// <summary>
    /// Runs once for the whole class, so the plug-in is loaded and patched exactly once, as the
    /// loader does it.
    /// </summary>
    static JobTests()
    {
        var start = new StringWriter();
        Console.SetOut(start);
        new Plugin().Load();
        StartLog = start.ToString();
    }

    public JobTests()
    {
        // A test may leave the setting off; this sets it back, and ConfigEntry raises
        // SettingChanged only if the value actually changes. It runs before the console is
        // redirected, so anything it prints stays out of this test's log.
        Plugin.Enabled.Value = true;
        Console.SetOut(log);
    }

    /// <summary>Notes each kind's own look, then loads the records through the game's patched call.</summary>
    private void Load()
    {
        // Read before the patched load, which would otherwise overwrite these looks with the
        // donors'.
        own = records.ToDictionary(d => d.enemyName, Look.Read);
        new DataManager().Load(records);
    }

    /// <summary>
    /// First throws when the kind has been removed, so tests that remove a kind never ask for it.
    /// </summary>
    private EnemyData Of(EEnemy kind) => records.First(d => d.enemyName == kind);

    /// <summary>Width, box bottom, horizontal centre and hitbox of a look, in the world.</summary>
    private static float[] Placed(Look l)
    {
        var s = Swaps.Measure(l.Animation, l.RendererRotation);
        var o = l.RendererOffset;
        // Every value is multiplied by the scale; for example, the miniboss's collider radius of
        // 0.75 at scale 1.5 gives 1.125.
        return [.. new[] { s.Width, o.y + s.Center.y - s.Extents.y, o.x + s.Center.x, o.z + s.Center.z,
            l.ColliderRadius, l.ColliderCenter.y, l.OverrideHeight > 0 ? l.OverrideHeight : s.Height }.Select(v => v * l.RendererScale)];
    }

    [Fact]
    public void StartBindsTheSettingAndPatchesTheGamesDataLoad()
    {
        Assert.Contains("[Info   :Arachnophobia] Loaded (enabled=True)", StartLog);
        Assert.NotEmpty(Plugin.Enabled.Description);
        Assert.True(Harmony.HasAnyPatches(Plugin.Guid));
        Load();
        Assert.Same(Of(EEnemy.Spider).animation, Of(EEnemy.DesertScorpion).animation);
    }

    [Fact]
    public void DataLoadGivesEachTargetTheDonorsLookAtItsOwnSizeAndSpot()
    {
        Load();
        foreach (var s in Swaps.All)
        {
            EnemyData target = Of(s.Target), donor = Of(s.Donor);
            Assert.Same(donor.animation, target.animation);
            Assert.Equal(donor.rendererRotationOffset, target.rendererRotationOffset);
            Assert.Equal(s.Red ? donor.material.name + " (red)" : donor.material.name, target.material.name);
            // Compared to four decimal places, so the donor's look must keep the target's own
            // world size, footing and centre.
            float[] was = Placed(own[s.Target]), now = Placed(Look.Read(target));
            for (int i = 0; i < was.Length; i++)
                Assert.Equal(was[i], now[i], 4);
        }
        // The three donors must come through unchanged.
        foreach (var kind in new[] { EEnemy.Spider, EEnemy.Eyeballer, EEnemy.RollerSnake })
            Assert.Equal(own[kind], Look.Read(Of(kind)));
        Assert.Contains("DesertScorpion: w=3 h=1 -> Spider w=1 h=1, drawn 3x larger", log.ToString());
        Assert.Contains("enemy data loaded: replaced 4 of 4 enemy looks", log.ToString());
    }

    [Fact]
    public void MinibossGetsARedCopyWhileTheDonorKeepsItsOwnMaterial()
    {
        var albedo = (Texture2D)Of(EEnemy.Spider).material.GetTexture("_AlbedoMap");
        // Captured before the load so the last assertion can show the donor's pixels were left
        // untouched.
        var pixels = albedo.GetPixels32();
        Load();

        var red = Of(EEnemy.ScorpionMiniboss).material;
        var copy = (Texture2D)red.GetTexture("_AlbedoMap");
        Assert.Same(copy, red.GetTexture("_MainTex"));
        // The copy is expected to hold the donor's pixels with their red and green channels
        // swapped.
        Assert.Equal(pixels.Select(c => new Color32(c.g, c.r, c.b, c.a)), copy.GetPixels32());
        Assert.Same(albedo, Of(EEnemy.Spider).material.GetTexture("_AlbedoMap"));
        Assert.Same(albedo, Of(EEnemy.Spider).material.mainTexture);
        Assert.Equal(pixels, albedo.GetPixels32());
    }

    [Fact]
    public void BorrowedAssetsAreKeptFromUnloading()
    {
        Load();
        foreach (var d in Swaps.All.Select(s => Of(s.Target)))
        {
            UnityEngine.Object[] kept = [d.material, d.material.GetTexture("_AlbedoMap"), d.material.mainTexture, d.animation,
                .. d.animation.Animations[0].Meshes];
            Assert.All(kept, o => Assert.True(o.hideFlags.HasFlag(HideFlags.DontUnloadUnusedAsset)));
        }
    }

    [Fact]
    public void FirstEnemySwapsOnlyWhileNoSwapHasRun()
    {
        // As in a game whose enemy data is not loaded yet.
        Swaps.Tried = false;
        // The new manager has no records yet, so the first enemy cannot swap.
        var dm = new DataManager();
        new Enemy().InitEnemy(null);
        Assert.Contains("first enemy: enemy data not loaded yet", log.ToString());

        // Assigned directly, bypassing the patched Load, so that only the first-enemy path can do
        // the swap.
        dm.unsortedEnemies = records;
        new Enemy().InitEnemy(records[0]);
        Assert.Same(Of(EEnemy.Spider).animation, Of(EEnemy.DesertScorpion).animation);

        var later = Records.All();
        dm.unsortedEnemies = later;
        new Enemy().InitEnemy(later[0]);
        // Once a swap has run, a later first enemy leaves the new records alone: index 4 is Spider
        // and index 0 is DesertScorpion.
        Assert.NotSame(later[4].animation, later[0].animation);
    }

    [Fact]
    public void SettingOffRestoresEachOwnLookAndOnGivesTheDonorsAgain()
    {
        Load();
        var swapped = records.ToDictionary(d => d.enemyName, Look.Read);
        // A second pass checks that the looks stored the first time still restore and reapply
        // correctly.
        for (int i = 0; i < 2; i++)
        {
            Plugin.Enabled.Value = false;
            Assert.All(records, d => Assert.Equal(own[d.enemyName], Look.Read(d)));
            Plugin.Enabled.Value = true;
            Assert.All(records, d => Assert.Equal(swapped[d.enemyName], Look.Read(d)));
        }
        Assert.Contains("setting changed: restored 4 of 4 enemy looks", log.ToString());
    }

    [Fact]
    public void AMissingKindOrAFailedFitLeavesThatTargetAsItIsAndSwapsTheOthers()
    {
        // With RollerSnake gone, CochinConvoy must stay as it is; with its frames cleared,
        // ExplodingForestSpider's fit must fail.
        records.RemoveAll(d => d.enemyName == EEnemy.RollerSnake);
        Of(EEnemy.ExplodingForestSpider).animation.Animations[0].Meshes.Clear();
        Load();

        Assert.Equal(own[EEnemy.CochinConvoy], Look.Read(Of(EEnemy.CochinConvoy)));
        Assert.Equal(own[EEnemy.ExplodingForestSpider], Look.Read(Of(EEnemy.ExplodingForestSpider)));
        Assert.Same(Of(EEnemy.Spider).animation, Of(EEnemy.ScorpionMiniboss).animation);
        Assert.Contains("enemy data loaded: replaced 2 of 4 enemy looks", log.ToString());
    }

    [Fact]
    public void AnExceptionInAPatchIsLoggedAndNotThrownIntoTheGame()
    {
        var enabled = Plugin.Enabled;
        // A null setting makes the patch throw; finally puts it back so the shared static does not
        // break later tests.
        Plugin.Enabled = null;
        try
        {
            Load();
            Assert.Contains("[Error  :Arachnophobia] enemy data loaded: System.NullReferenceException", log.ToString());
        }
        finally
        {
            Plugin.Enabled = enabled;
        }
    }
}
