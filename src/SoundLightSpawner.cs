using UnityEngine;

public class SoundLightSpawner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only clicks that hit a collider spawn a glow, placed at the hit point.
            if (Physics.Raycast(ray, out hit))
            {
                SoundLight.Spawn(hit.point);
            }
        }
    }
}
