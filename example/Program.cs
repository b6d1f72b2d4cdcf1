/*
 * Builds a small scene and runs 150 frames of 0.02 s each, printing every glow's position and
 * light every 25 frames (0.5 s), then printing the water height and the splash count. The scene
 * holds a camera, a glow spawner, a floor, a reverb trigger chained to a second trigger, a water
 * box with an audio source, and a falling stone.
 */
using UnityEngine;

// The engine's part: a small scene, a click on the floor, three seconds of frames.
Add<Camera>(0, 2, -4);
Add<SoundLightSpawner>(0);
Add<BoxCollider>(0, -0.5f).transform.localScale = new(10, 1, 10);
SoundLightReverbTrigger echo = Add<BoxCollider>(1.5f).gameObject.AddComponent<SoundLightReverbTrigger>();
echo.nextTrigger = Add<SoundLightReverbTrigger>(-3);
BoxCollider waterBox = Add<BoxCollider>(8);
waterBox.isTrigger = true;
AudioSource audio = waterBox.gameObject.AddComponent<AudioSource>();
audio.clip = new AudioClip();
Water water = waterBox.gameObject.AddComponent<Water>();
Transform stone = Add<BoxCollider>(8, 2).transform;
stone.gameObject.AddComponent<SoundImpactor>();

// Screen point (320, 80) gives the ray direction (0, -0.5, 1) from the camera at (0, 2, -4), which
// meets the floor's top (y 0) at (0, 0, 0).
Input.Click(new(320, 80, 0));
for (int frame = 1; frame <= 150; frame++)
{
    // The stone's bottom starts at 1.5 and drops 0.02 a frame, so it reaches the water's top (0.5)
    // after about 50 frames.
    stone.position -= new Vector3(0, 0.02f, 0);
    Engine.Step(0.02f);
    if (frame % 25 == 0)
        foreach (SoundLight glow in UnityEngine.Object.FindObjectsOfType<SoundLight>())
        {
            Light light = glow.GetComponent<Light>();
            Console.WriteLine($"{Time.time:F2} s: glow at {glow.transform.position}, intensity {light.intensity:F2}, range {light.range:F2}");
        }
}
Console.WriteLine($"Water height: {water.GetWaterHeightAtLocation(8, 0):F2}; splashes played: {audio.played.Count}");

public partial class Program
{
    public static T Add<T>(float x, float y = 0, float z = 0) where T : Component, new()
    {
        GameObject gameObject = new(typeof(T).Name);
        gameObject.transform.position = new(x, y, z);
        return gameObject.AddComponent<T>();
    }
}
