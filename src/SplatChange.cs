/*
 * Holds the material set that CheckSplat applies inside its trigger.
 */
using UnityEngine;

public class SplatChange: MonoBehaviour
{

    public Material[] materials;
}
