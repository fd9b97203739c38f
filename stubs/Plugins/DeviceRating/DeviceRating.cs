// Stand-in for the DeviceRating plug-in: rates this machine from its processor count and memory.
using System;
using UnityEngine;

namespace eageramoeba.DeviceRating
{
    public class DeviceRating : MonoBehaviour
    {
        public float totalScore;

        // Score = 2 per processor + 1 per 2 GiB of memory available, rounded down (WelcomeInit: 12 or less low,
        // up to 15 medium, 16 and more high); e.g. 4 cores and 8 GiB give 12, 8 cores and 16 GiB give 24.
        public void DetectScore()
        {
            double gib = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024.0 * 1024.0 * 1024.0);
            totalScore = (float)Math.Floor(Environment.ProcessorCount * 2 + gib / 2);
        }
    }
}
