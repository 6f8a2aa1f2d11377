/*
 * Keeps one UIHelpers that survives scene loads. The first instance marks itself
 * DontDestroyOnLoad, becomes Instance, and activates all its direct children. Any later instance
 * destroys its own GameObject in Awake.
 */
using Assets.BelnoFen.Scripts.Extensions;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class UIHelpers : MonoBehaviour
    {
        // Awake event occurs before Start

        private void Awake()
        {
            // register the singleton
            if (UIHelpers.Instance != null)
            {
                // Returning here stops the duplicate from replacing Instance or activating its
                // children.
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            UIHelpers.Instance = this;

            var thisTransform = transform;
            int childCount = thisTransform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                thisTransform.GetChild(i).gameObject.SetActive(true);
            }
        }

        public static UIHelpers Instance { get; private set; }
    }
}
