using UnityEngine;

public class Water : MonoBehaviour
{
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // Load component AudioSource
        audioSource = GetComponent<AudioSource>();
    }

    public float GetWaterHeightAtLocation(float x, float z)
    {
        // Find the largest y value of the bounding box
        BoxCollider collider = GetComponent<BoxCollider>();
        // This is the box collider's top face in world space, with scale and rotation applied, so
        // it is the same for every x and z.
        float largestY = transform.TransformPoint(new Vector3(0, collider.size.y / 2 + collider.center.y, 0)).y;
        return largestY;
    }

    // Play a splash sound and spawn a sound light when a SoundImpactor enters the water
    void OnTriggerEnter(Collider collider)
    {
        // Searching parents lets child colliders of an impactor count. Each one entering triggers
        // its own splash.
        if (collider.GetComponentInParent<SoundImpactor>())
        {
            audioSource.PlayOneShot(audioSource.clip, 0.25f);

            SoundLight.Spawn(collider.transform.position, 1f, 0.1f, 1f);
        }
    }

    void OnTriggerExit(Collider collider)
    {
    }
}
