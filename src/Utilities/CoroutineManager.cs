using System;
using System.Collections;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class CoroutineManager : GlobalSingleton<CoroutineManager>
    {
        /// <summary>
        /// Calls func each time, so each start gets a fresh enumerator.
        /// </summary>
        public void StartUnityCoroutine(Func<IEnumerator> func)
        {
            this.StartCoroutine(func());
        }

        /// <summary>
        /// StopCoroutine with a new enumerator from func is not the one StartUnityCoroutine
        /// started.
        /// </summary>
        public void StopUnityCoroutine(Func<IEnumerator> func)
        {
            this.StopCoroutine(func());
        }
    }
}
