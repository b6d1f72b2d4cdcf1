/*
 * An empty component with no members; only its presence on an object can matter.
 */
using UnityEngine;

public class SoundImpactor : MonoBehaviour
{
}
