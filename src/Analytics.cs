using System.Collections.Generic;
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Reports the player's progress to the analytics service, one named event per call.
    /// </summary>
    public class Analytics : MonoBehaviour
    {
        public void LevelLoaded(LevelNumber levelNumber)
        {
            // The explicit string cast gives every event the same level format.
            Send("LevelLoaded", new Dictionary<string, object> { { "Level", (string)levelNumber } });
        }

        public void LevelCleared(LevelNumber levelNumber, float time, int score, int stars, int moves, int hints)
        {
            Send("LevelCleared", new Dictionary<string, object>
            {
                { "Level", (string)levelNumber },
                { "Time", time },
                { "Score", score },
                { "Stars", stars },
                { "Moves", moves },
                { "Hints", hints },
            });
        }

        public void LevelUnlocked(LevelNumber levelNumber)
        {
            Send("LevelUnlocked", new Dictionary<string, object> { { "Level", (string)levelNumber } });
        }

        public void ResetProgress()
        {
            // An empty dictionary, not null: the event is sent with no parameters.
            Send("ResetProgress", new Dictionary<string, object>());
        }

        public void UseHints(LevelNumber levelNumber, string action, int count)
        {
            Send("UseHints", new Dictionary<string, object>
            {
                { "Level", (string)levelNumber },
                { "Action", action },
                { "Count", count },
            });
        }

        public void HintBonus(string reason, int count)
        {
            Send("HintBonus", new Dictionary<string, object> { { "Reason", reason }, { "Count", count } });
        }

        private static void Send(string eventName, IDictionary<string, object> values)
        {
            // The service's result is ignored, so a failed send goes unnoticed here.
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, values);
        }
    }
}
