using UnityEngine;

public class SoundLight : MonoBehaviour
{
    private float time;
    private Light light;

    public float duration = 1.0f; // Total lifetime of the light in seconds
    public float minRadius = 0.1f;
    public float maxRadius = 2f;

    public float fadeInTime = 0.1f; // Time in seconds for the light to fade in
    public float fadeOutTime = 0.25f; // Time in seconds for the light to fade out

    public bool triggerReverbs = true;

    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
        UpdateLight();
    }

    // OnEnable is called when the object is activated
    void OnEnable()
    {
        // Time is reset here because this runs inside AddComponent in Spawn, before Start, and
        // again whenever the object is re-enabled.
        time = 0.0f;
    }

    private void UpdateLight()
    {
        // Fade-in is checked first, so it wins even when it overlaps the fade-out window. With
        // duration 1 and fadeOutTime 1, intensity rises to 1 by 0.1 s, then drops (0.89 at 0.11
        // s).
        if (time <= fadeInTime)
        {
            float fadeFactor = time / fadeInTime;
            light.intensity = fadeFactor;
        }
        else if (time > duration - fadeOutTime)
        {
            // With duration 2.5 and fadeOutTime 1, fade-out starts at 1.5 s. At 2.0 s intensity is
            // 1 - 0.5/1 = 0.5.
            float fadeFactor = 1 - ((time - (duration - fadeOutTime)) / fadeOutTime);
            light.intensity = fadeFactor;
        }
        else
        {
            light.intensity = 1f;
        }

        // Get previous light range
        float previousLightRange = light.range;

        // Adjust the light's radius based on elapsed time, min radius and max radius
        light.range = minRadius + (maxRadius - minRadius) * (time / duration);

        if (triggerReverbs)
        {
            // Get all reverb triggers within the new radius
            Collider[] colliders = Physics.OverlapSphere(transform.position, light.range);
            foreach (Collider collider in colliders)
            {
                SoundLightReverbTrigger trigger = collider.GetComponent<SoundLightReverbTrigger>();
                if (trigger)
                {
                    // Activate the trigger only if it was outside the previous radius and is inside the new one
                    float triggerDistance = Vector3.Distance(trigger.transform.position, transform.position);
                    // Range only grows, so each trigger fires at most once per light, on the frame
                    // the edge crosses it.
                    if (previousLightRange < triggerDistance && light.range >= triggerDistance)
                    {
                        trigger.Activate();
                    }
                }
            }
        }
    }

    // Update is called once per frame, and is disabled when the sound light is deactivated
    void Update()
    {
        time += Time.deltaTime;

        UpdateLight();

        if (time >= duration)
        {
            Destroy(gameObject);
        }
    }

    public static SoundLight Spawn(Vector3 position, float duration = 2.5f, float minRadius = 0.1f, float maxRadius = 2f, float fadeInTime = 0.1f, float fadeOutTime = 1.0f)
    {
        GameObject soundLightObj = new GameObject("SoundLight");
        Light light = soundLightObj.AddComponent<Light>();
        light.type = LightType.Point;
        light.color = new Color(0.3f, 0.3f, 1f);
        // Fields set after AddComponent still apply, because Start runs later and reads them in
        // its first UpdateLight.
        SoundLight soundLight = soundLightObj.AddComponent<SoundLight>();
        soundLight.transform.position = position;
        soundLight.duration = duration;
        soundLight.minRadius = minRadius;
        soundLight.maxRadius = maxRadius;
        soundLight.fadeInTime = fadeInTime;
        soundLight.fadeOutTime = fadeOutTime;
        return soundLight;
    }
}
