/*
 * Keeps this UI canvas in pixel-perfect screen-space-camera mode on the GUI camera, and refreshes
 * it each time PixelPerfectWatcher raises Updated. Awake caches the Canvas and CanvasScaler that
 * RequireComponent guarantees, so Refresh can use them from OnEnable. The subscription lasts only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Camera
{
    [RequireComponent(typeof (CanvasScaler))]
    [RequireComponent(typeof (Canvas))]
    public class PixelPerfectCanvas : MonoBehaviour
    {
        private Canvas canvas;

        private CanvasScaler canvasScaler;

        private void Awake()
        {
            this.canvas = this.GetComponent<Canvas>();
            this.canvas.pixelPerfect = true;

            this.canvasScaler = this.GetComponent<CanvasScaler>();
            this.canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
        }

        private void OnDisable()
        {
            PixelPerfectWatcher.Updated -= this.Refresh;
        }

        private void OnEnable()
        {
            PixelPerfectWatcher.Updated += this.Refresh;
            this.Refresh();
        }

        private void Refresh()
        {
            // The render mode is set before the camera is assigned. With no GUI camera the canvas
            // still switches mode and keeps whatever worldCamera it had.
            this.canvas.renderMode = RenderMode.ScreenSpaceCamera;

            var guiCameraSingletone = GUICameraSingletone.Instance;
            if (guiCameraSingletone)
            {
                this.canvas.worldCamera = guiCameraSingletone.GUICamera;
            }
            else
            {
                Global.Logger.Write(
                    "GUI camera not found. This is maybe not an error if this happens on the logo screen/language selection screen.",
                    GameEngine.Common.Logging.LogSeverity.Fail);
            }

            this.canvasScaler.enabled = false;
        }
    }
}
