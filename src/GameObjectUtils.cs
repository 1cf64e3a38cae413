using UnityEngine;

public static class GameObjectUtils
{
    public static void SetLayerRecursively(GameObject gameObject, int layer)
    {
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layer;
        }
    }
}
