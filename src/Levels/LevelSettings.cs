using UnityEngine;

namespace Levels
{
    // A level's asset: its scene, music tracks, star goals and the progress reached.
    public class LevelSettings : ScriptableObject
    {
        public static LevelSettings Current { get; set; }

        public string SceneName;

        public string[] AudioIDs;

        public float Star1Percents;

        public float Star2Percents;

        public float Star3Percents;

        public float Progress;
    }
}
