using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class CoroutineManager : GlobalSingleton<CoroutineManager>
    {
        private readonly Dictionary<Func<IEnumerator>, IEnumerator> routines = new Dictionary<Func<IEnumerator>, IEnumerator>();

        /// <summary>
        /// Calls func each time, so each start gets a fresh enumerator; the last one is kept for
        /// StopUnityCoroutine.
        /// </summary>
        public void StartUnityCoroutine(Func<IEnumerator> func)
        {
            this.StartCoroutine(this.routines[func] = func());
        }

        /// <summary>
        /// Stops the enumerator that StartUnityCoroutine last started from func.
        /// </summary>
        public void StopUnityCoroutine(Func<IEnumerator> func)
        {
            IEnumerator routine;
            if (this.routines.TryGetValue(func, out routine))
            {
                this.routines.Remove(func);
                this.StopCoroutine(routine);
            }
        }
    }
}
