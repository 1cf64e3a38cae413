using UnityEngine;

namespace Configs
{
    // The scene's layers: the ground the path parts stand on, and the layer cameras ignore.
    public class LayerConfig : MonoBehaviour
    {
        private static LayerConfig instance;

        public LayerMask GroundLayer;

        public int CameraIgnoreLayerIndex;

        public static LayerConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<LayerConfig>();
                }
                return instance;
            }
        }
    }
}
