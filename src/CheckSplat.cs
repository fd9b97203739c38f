/*
 * Swaps a layer-10 object's materials to its SplatChange set while it is inside this trigger, and
 * back to the grass material on exit.
 */
using UnityEngine;

public class CheckSplat: MonoBehaviour
{
    public Material grass;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 10)
        {
            if (other.gameObject.GetComponent<SplatChange>())
                other.gameObject.GetComponent<MeshRenderer>().sharedMaterials = other.gameObject.GetComponent<SplatChange>().materials;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 10)
        {
            if (other.gameObject.GetComponent<SplatChange>())
                other.gameObject.GetComponent<MeshRenderer>().sharedMaterial = grass;
        }
    }

}
