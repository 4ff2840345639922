/*
 * Extension wrappers for keeping objects across loads, destroying them and setting layers.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class GameObjectExtension
    {
        public static void DontDestroyOnLoad(this GameObject gameObject)
        {
            Object.DontDestroyOnLoad(gameObject);
        }

        public static void DestroySelf(this GameObject gameObject, float delay = 0)
        {
            // Even with delay 0, the object is removed after the current update, not at once.
            Object.Destroy(gameObject, delay);
        }

        /// <summary>
        /// Puts the object and all its children on the layer.
        /// </summary>
        public static void SetLayer(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                // Iterating a Transform yields only direct children, so the recursion is what
                // reaches grandchildren and deeper.
                child.gameObject.SetLayer(layer);
            }
        }
    }
}
