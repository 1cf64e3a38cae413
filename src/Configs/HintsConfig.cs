using System;
using System.Collections.Generic;
using Levels.Path;
using UnityEngine;

namespace Configs
{
    // The hint sprite shown ahead of a path type, per side.
    public class HintsConfig : MonoBehaviour
    {
        private static HintsConfig instance;

        [SerializeField]
        private List<Hint> hints;

        public static Sprite GetSprite(PathType pathType, Vector3 side)
        {
            if (instance == null)
            {
                instance = FindObjectOfType<HintsConfig>();
            }
            foreach (Hint hint in instance.hints)
            {
                if (hint.pathType == pathType && hint.side == side)
                {
                    return hint.sprite;
                }
            }
            return null;
        }

        [Serializable]
        public struct Hint
        {
            public PathType pathType;

            public Vector3 side;

            public Sprite sprite;
        }
    }
}
