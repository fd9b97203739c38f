// Stand-in for the DigitalRuby RainMaker plug-in: the rain component and its intensity.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        public float RainIntensity;
    }
}
