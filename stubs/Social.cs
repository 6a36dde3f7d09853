// Stand-in for the store's game service: prints each achievement report and answers it accepted.
using System;

namespace UnityEngine {
    public static class Social {

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("Achievements: " + achievementID + " reported at " + progress + "%");
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms { }
