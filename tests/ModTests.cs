using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.SelvaFen;
using Celeste.Mod.SelvaFen.Entities;
using Celeste.Mod.SelvaFen.Triggers;
using Microsoft.Xna.Framework;
using Monocle;
using Xunit;

// The boss timings are static fields, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModTests : IDisposable
{
    const float Frame = 1 / 60f;
    readonly SelvaFenModule module = new();

    public ModTests() {
        // As the loader does before it loads the mod.
        module._Settings = (EverestModuleSettings)Activator.CreateInstance(module.SettingsType);
        module._Session = (EverestModuleSession)Activator.CreateInstance(module.SessionType);
        module._SaveData = (EverestModuleSaveData)Activator.CreateInstance(module.SaveDataType);
        module.Load();
    }

    public void Dispose() => module.Unload();

    static EntityData Placement(int pattern, float delay, float offset, float windup, float inter) => new() {
        Values = { ["patternIndex"] = pattern, ["attackDelay"] = delay, ["attackOffset"] = offset, ["shotWindup"] = windup, ["interShots"] = inter }
    };

    static void Run(FinalBoss boss, float seconds) {
        boss.StartAttacking();
        for (int frame = 0; frame < Math.Round(seconds / Frame); frame++)
            boss.Update();
    }

    // expected: "what@seconds, ..."; a time within two frames of the expected one counts as equal.
    static void AssertAttacks(string expected, FinalBoss boss) {
        string[] times = expected.Split(", ", StringSplitOptions.RemoveEmptyEntries).Select(a => a.Split('@')[1]).ToArray();
        Assert.Equal(expected, string.Join(", ", boss.Attacks.Select((a, i) => a.What + "@" +
            (i < times.Length && Math.Abs(a.Time - float.Parse(times[i], CultureInfo.InvariantCulture)) <= 2 * Frame
                ? times[i] : a.Time.ToString(CultureInfo.InvariantCulture)))));
    }

    static IEnumerator ShootEverySecond(FinalBoss boss) {
        while (true) {
            boss.Shoot();
            yield return 1f;
        }
    }

    [Fact]
    public void LoaderCreatesAndLoadsTheModAndUnloadRestoresTheStockStart() {
        Assert.Same(module, SelvaFenModule.Instance);
        Assert.Equal(LogLevel.Verbose, Logger.Levels[nameof(SelvaFenModule)]);
        var boss = new BadelineCustomTimings(Placement(1, 2f, 0f, .5f, 0f), Vector2.Zero);
        module.Unload();
        Run(boss, 1f);
        AssertAttacks("stock pattern 1@0", boss);
    }

    [Theory]
    // 0 and 1: the offset, then a charge, the windup, a shot and the delay less the windup.
    [InlineData(0, 2f, 1f, .5f, 0f, 4f, "charge@1, shot@1.5, charge@3, shot@3.5")]
    // A delay no greater than the windup is waited in full after each shot.
    [InlineData(1, .5f, .25f, 1f, 0f, 3f, "charge@0.25, shot@1.25, charge@1.75, shot@2.75")]
    // 2: a beam (1.5 s), the delay less 1.5 s, a charge, the windup, a shot, the delay less the windup.
    [InlineData(2, 2f, 0f, .5f, 0f, 4.5f, "beam@0, charge@2, shot@2.5, beam@4")]
    [InlineData(3, 2f, .5f, 0f, 0f, 5f, "beam@0.5, beam@2.5, beam@4.5")]
    // 4: pairs of shots interShots apart, the second without a windup.
    [InlineData(4, 2f, 0f, .5f, .25f, 3.5f, "charge@0, shot@0.5, charge@0.75, shot@0.75, charge@2.25, shot@2.75, charge@3, shot@3")]
    [InlineData(5, 2f, 0f, .5f, .25f, 3f, "")]
    // Above 5 the coroutine that ran before, which shoots every second, goes on.
    [InlineData(6, 2f, 0f, .5f, .25f, 2.5f, "shot@0, shot@1, shot@2")]
    public void PlacedBossAttacksWithItsPatternAndTimings(int pattern, float delay, float offset, float windup, float inter, float seconds, string expected) {
        var boss = new BadelineCustomTimings(Placement(pattern, delay, offset, windup, inter), Vector2.Zero);
        boss.attackCoroutine.Replace(ShootEverySecond(boss));
        Run(boss, seconds);
        AssertAttacks(expected, boss);
    }

    [Fact]
    public void BossBuiltInCodeTakesItsTimingsFromItsArguments() {
        var boss = new BadelineCustomTimings(Vector2.Zero, new Vector2[0], 1, 0f, false, false, false, false, 1f, .5f, .25f, 0f);
        Run(boss, 2f);
        AssertAttacks("charge@0.5, shot@0.75, charge@1.5, shot@1.75", boss);
    }

    [Fact]
    public void StockBossKeepsTheStockStart() {
        var boss = new FinalBoss(Placement(4, 2f, 0f, .5f, .25f), Vector2.Zero);
        Run(boss, 1f);
        AssertAttacks("stock pattern 4@0", boss);
    }

    [Fact]
    public void MissingTimingsWaitZeroSeconds() {
        // Pattern 4 waits on all four timings; a zero wait lasts until the next frame.
        var boss = new BadelineCustomTimings(new EntityData { Values = { ["patternIndex"] = 4 } }, Vector2.Zero);
        Run(boss, 5 * Frame);
        AssertAttacks("charge@0, shot@0, charge@0.05, shot@0.05, charge@0.05", boss);
    }

    [Fact]
    public void LaserTurretHasTheSampleSpriteAndACentredBox() {
        GFX.SpriteBank = new SpriteBank(Path.Combine(AppContext.BaseDirectory, "Graphics", "Sprites.xml"));
        var turret = new LaserTurret(new EntityData { Position = new Vector2(40, 24) }, new Vector2(100, 0));
        Assert.Equal("sampleEntity", Assert.Single(turret.Components.OfType<Sprite>()).Id);
        Assert.Equal((new Vector2(140, 24), 16f, 16f, new Vector2(-8, -8)), Box(turret));
    }

    static (Vector2, float, float, Vector2) Box(Entity entity) {
        var box = Assert.IsType<Hitbox>(entity.Collider);
        return (entity.Position, box.Width, box.Height, box.Position);
    }

    [Fact]
    public void SampleEntitiesTakeThePlacement() {
        var data = new EntityData { Position = new Vector2(16, 8), Width = 24, Height = 32 };
        var offset = new Vector2(100, 200);
        Assert.Equal(new Vector2(116, 208), new SampleActor(data, offset).Position);
        var solid = new SampleSolid(data, offset);
        Assert.True(solid.Safe);
        Assert.Equal((new Vector2(116, 208), 24f, 32f, Vector2.Zero), Box(solid));
        Assert.Equal((new Vector2(116, 208), 24f, 32f, Vector2.Zero), Box(new SampleTrigger(data, offset)));
    }
}
