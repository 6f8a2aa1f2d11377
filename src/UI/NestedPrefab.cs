using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// Instances a prefab on enable, destroys it on disable and puts the instance in the place of the GameObject that
    /// this script is attached to.
    /// </summary>
    public class NestedPrefab : MonoBehaviour
    {
        public GameObject Prefab;

        private GameObject instance;

        /*
         * MonoBehaviours
         */

        public void OnDisable()
        {
            // The instance is destroyed on disable, so each enable builds a new one and state
            // inside it is lost.
            Destroy(instance);
        }

        public void OnEnable()
        {
            instance = Instantiate(Prefab);
            var instanceTransform = instance.transform;
            // Parented under this object at its origin with a unit scale, so the instance takes
            // this object's place in the layout.
            instanceTransform.parent = transform;
            instanceTransform.localPosition = Vector3.zero;
            instanceTransform.localScale = Vector3.one;
        }
    }
}
