using UnityEngine;

public class SoundLightReverbTrigger : MonoBehaviour
{
    public SoundLightReverbTrigger nextTrigger;
    public float minRadius = 0.1f;
    public float maxRadius = 1f;
    public float nextTriggerDelay = 1f;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Activate()
    {
        SoundLight soundLight = SoundLight.Spawn(transform.position, 2.5f, minRadius, maxRadius);
        // Echo glows never activate other triggers. Chaining happens only through nextTrigger.
        soundLight.triggerReverbs = false;

        // Activate the next trigger after nextTriggerDelay seconds
        if (nextTrigger)
        {
            StartCoroutine(ActivateNextTrigger());
        }
    }

    System.Collections.IEnumerator ActivateNextTrigger()
    {
        // If the nextTrigger links form a loop, activation keeps cycling with this delay per link.
        yield return new WaitForSeconds(nextTriggerDelay);
        nextTrigger.Activate();
    }
}
