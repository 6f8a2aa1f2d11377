using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.Camera
{
    /// <summary>
    /// Sits on the scene's UI camera, so canvases and the debug keys can reach that camera.
    /// </summary>
    public class GUICameraSingletone : SceneSingleton<GUICameraSingletone>
    {
        /// <summary>
        /// The camera on this object.
        /// </summary>
        public UnityEngine.Camera GUICamera { get; private set; }

        private void Awake()
        {
            this.GUICamera = this.GetComponent<UnityEngine.Camera>();
        }
    }
}
