/*
 * Component whose Start and Update are empty, so it does no work in either.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Input
{
    public class RewiredInputManagerActivator : MonoBehaviour
    {
        #region Mono Events

        private void Start()
        {
            
        }

        private void Update()
        {
            
        }

        #endregion
    }
}
