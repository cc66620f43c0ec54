/*
 * Sets a GameObject's layer, then recurses over each child transform so every descendant gets it
 * too.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetLayerRecursively(this GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform transform in go.transform)
        {
            transform.gameObject.SetLayerRecursively(layer);
        }
    }
}
