/*
 * Drives the glow components through the stub engine with fixed frame lengths, then checks lights,
 * echoes, reverb chains, click spawning, water height and splashes. The constructor empties the
 * engine's static state, because xUnit builds a fresh instance for each test; without it, objects
 * and the clock would carry over between tests.
 */
using UnityEngine;
using Xunit;
using static Program;

public class JobTests
{
    public JobTests() => Engine.Clear();

    static SoundLight[] Glows() => UnityEngine.Object.FindObjectsOfType<SoundLight>();

    [Fact]
    public void GlowFadesInHoldsFadesOutGrowsAndGoes()
    {
        Light light = SoundLight.Spawn(new(1, 2, 3)).GetComponent<Light>();
        // Frame lengths add up, so the checks fall at 0.05, 1, 2 and 2.5 s after the spawn.
        Engine.Step(0.05f);
        Assert.Equal((LightType.Point, new Color(0.3f, 0.3f, 1f), 0.5f), (light.type, light.color, light.intensity));
        Engine.Step(0.95f);
        Assert.Equal(1f, light.intensity);
        Engine.Step(1f);
        Assert.Equal(0.5f, light.intensity, 4);
        Assert.Equal(1.62f, light.range, 4);
        Engine.Step(0.5f);
        Assert.Empty(Glows());
    }

    [Fact]
    public void GlowEdgeSetsOffEachTriggerOnceAndEchoesSetOffNothing()
    {
        SoundLightReverbTrigger trigger = Add<BoxCollider>(1.5f).gameObject.AddComponent<SoundLightReverbTrigger>();
        (trigger.minRadius, trigger.maxRadius) = (0.5f, 1.5f);
        Add<BoxCollider>(2.2f).gameObject.AddComponent<SoundLightReverbTrigger>(); // only an echo reaches it
        SoundLight.Spawn(new(0, 0, 0));
        // At 0.125 s a frame, the echo must appear at frame 15 (1.875 s), and the first glow must
        // be gone by frame 20 (2.5 s). A count that never exceeds 2 shows that neither trigger
        // fires twice.
        for (int frame = 1; frame <= 30; frame++)
        {
            Engine.Step(0.125f);
            Assert.Equal(frame < 15 || frame >= 20 ? 1 : 2, Glows().Length);
        }
        SoundLight echo = Assert.Single(Glows());
        Assert.Equal((trigger.transform.position, 0.5f, 1.5f, false), (echo.transform.position, echo.minRadius, echo.maxRadius, echo.triggerReverbs));
    }

    [Fact]
    public void TriggerSetsOffItsNextTriggerAfterTheDelay()
    {
        SoundLightReverbTrigger first = Add<SoundLightReverbTrigger>(1), next = Add<SoundLightReverbTrigger>(5);
        (first.nextTrigger, first.nextTriggerDelay) = (next, 0.5f);
        first.Activate();
        Engine.Step(0.25f);
        Assert.Single(Glows());
        Engine.Step(0.25f);
        Assert.Contains(Glows(), g => g.transform.position == next.transform.position);
    }

    [Fact]
    public void ClickSpawnsGlowOnlyWhereItsRayMeetsACollider()
    {
        Add<Camera>(0, 0, -10).gameObject.AddComponent<SoundLightSpawner>();
        Add<BoxCollider>(0);
        // Screen (0, 0) gives the direction (-1, -0.75, 1), which passes 9.5 units wide of the
        // unit box. The screen centre gives (0, 0, 1), which hits the box's near face at z -0.5.
        Input.Click(new(0, 0, 0));
        Engine.Step(0.1f);
        Assert.Empty(Glows());
        Input.Click(new(320, 240, 0));
        Engine.Step(0.1f);
        Assert.Equal(new Vector3(0, 0, -0.5f), Assert.Single(Glows()).transform.position);
    }

    [Fact]
    public void WaterHeightIsTheTopOfItsScaledBox()
    {
        BoxCollider box = Add<BoxCollider>(0, 1);
        (box.center, box.transform.localScale) = (new(0, 0.5f, 0), new(1, 2, 1));
        // The box middle is position (0, 1, 0) plus the centre scaled to (0, 1, 0). The half
        // height is 2 × 0.5 = 1, so the top is 3, even though the query point lies outside the
        // box.
        Assert.Equal(3f, box.gameObject.AddComponent<Water>().GetWaterHeightAtLocation(5, 5));
    }

    [Fact]
    public void ImpactorComingIntoWaterSplashesOnce()
    {
        BoxCollider water = Add<BoxCollider>(0);
        water.isTrigger = true;
        AudioSource audio = water.gameObject.AddComponent<AudioSource>();
        water.gameObject.AddComponent<Water>();
        // This box overlaps the water but has no SoundImpactor on itself or above it, so it must
        // not splash.
        Add<BoxCollider>(0.2f);
        Transform stone = Add<BoxCollider>(0.3f).transform;
        stone.parent = Add<SoundImpactor>(9, 9, 9).transform;
        Engine.Step(0.1f);
        // In the second frame the stone is still inside, so the pair enters only once.
        Engine.Step(0.1f);
        Assert.Equal(0.25f, Assert.Single(audio.played));
        SoundLight glow = Assert.Single(Glows());
        Assert.Equal((stone.position, 1f), (glow.transform.position, glow.duration));
    }
}
