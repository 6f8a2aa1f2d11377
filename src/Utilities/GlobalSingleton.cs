using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
    /// <summary>
    /// One instance for the whole process, kept across level loads. InitGame creates it on a
    /// hidden object; Instance returns that one, or creates one the same way if none exists.
    /// </summary>
    public abstract class GlobalSingleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject(typeof(T).Name);
                    gameObject.hideFlags = HideFlags.HideAndDontSave;
                    instance = gameObject.AddComponent<T>();
                }

                return instance;
            }
        }

        protected virtual void Awake()
        {
            this.Register();
        }

        /// <summary>
        /// Also registers here, for subclasses whose Awake does not call the base.
        /// </summary>
        private void OnEnable()
        {
            this.Register();
        }

        private void Register()
        {
            if (instance == null)
            {
                instance = this as T;
            }
        }
    }
}
