/*
 * Moves the camera after a target inside a BoxCollider2D's bounds and holds the target inside them
 * as well. Start finds the Player-tagged object when no Target is set, caches the bounds and
 * places the camera at the player. Each Update pushes the target back inside the side and top
 * edges and deals it huge damage at the bottom edge. LateUpdate then moves the camera after that
 * frame's movement: X follows the target exactly, Y eases toward it, and both are clamped by half
 * the view size.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Models.Player;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class CameraMovementController : SceneSingleton<CameraMovementController>
    {
        public static readonly Vector2 MinimalCameraMovement = new Vector2(1f, 1f);

        public BoxCollider2D CameraBounds;

        public Transform Target;

        public float CameraSpeed = 1f;

        private const bool IsRoundCameraCoordinatesToPixelPerfect = false;

        private Transform cachedTransform;

        private UnityEngine.Camera camera;

        private float aspectRatio;

        private float pixelPerUnitScale;

        /// <summary>
        /// The computed camera position. Tracking keeps updating it even while IsFollowing is
        /// false, so following resumes from where tracking has reached.
        /// </summary>
        private Vector3 lastUnroundedPosition;

        private Vector3 max;

        private Vector3 min;

        public bool IsFollowing { get; set; }

        public UnityEngine.Camera Camera { get { return this.camera; } }

        /// <summary>
        /// Both axes subtract aspectRatio, so the start position is offset by 5/3 from the
        /// player. CameraTracking corrects this on the next LateUpdate.
        /// </summary>
        public void CameraFocusOnPlayer()
        {
            var pos = this.Target.transform.position;
            var cameraTransformPosition = this.cachedTransform.position;

            this.lastUnroundedPosition = this.cachedTransform.position = new Vector3(pos.x - this.aspectRatio, pos.y - this.aspectRatio, cameraTransformPosition.z);
        }

        public void CameraTracking()
        {
            var xCamera = this.lastUnroundedPosition.x;
            var yCamera = this.lastUnroundedPosition.y;

            if (!ReferenceEquals(this.Target, null))
            {
                xCamera = this.Target.position.x;

                // Once the Y gap is within MinimalCameraMovement.y × deltaTime (about 0.017 at 60
                // fps), the camera snaps to the target's Y. Larger gaps close by a deltaTime ×
                // CameraSpeed fraction of the gap each frame.
                if (Mathf.Abs(yCamera - this.Target.position.y) > MinimalCameraMovement.y * Time.deltaTime)
                {
                    yCamera = Mathf.Lerp(yCamera, this.Target.position.y, Time.deltaTime * this.CameraSpeed);
                }
                else
                {
                    yCamera = this.Target.position.y;
                }
            }

            // Half the view width is aspect × orthographic size (5/3 × 15 = 25 with the watcher's
            // values), and half the height is 15. Clamping by them keeps the view's edges within
            // the bounds.
            xCamera = Mathf.Clamp(xCamera, this.min.x + this.aspectRatio * Global.CamerasOrthographicSize, this.max.x - this.aspectRatio * Global.CamerasOrthographicSize);
            yCamera = Mathf.Clamp(yCamera, this.min.y + Global.CamerasOrthographicSize, this.max.y - Global.CamerasOrthographicSize);

            this.lastUnroundedPosition = new Vector3(xCamera, yCamera, this.lastUnroundedPosition.z);

            if (this.IsFollowing)
            {
                this.cachedTransform.position = this.lastUnroundedPosition;
            }
        }

        private void SetBorderForPlayer()
        {
            if (!this.Target)
            {
                return;
            }

            if (this.Target.position.x < this.min.x)
            {
                this.Target.position = new Vector3(this.min.x, this.Target.position.y);
            }

            if (this.Target.position.x > this.max.x)
            {
                this.Target.position = new Vector3(this.max.x, this.Target.position.y);
            }

            if (this.Target.position.y <= this.min.y)
            {
                // The bottom edge deals damage instead of clamping, so the target must carry a
                // PlayerModel.
                this.Target.GetComponent<PlayerModel>().DataObject.TakeDamage(1000000f);
            }

            if (this.Target.position.y >= this.max.y)
            {
                this.Target.position = new Vector3(this.Target.position.x, this.max.y);
            }
        }

        private void Start()
        {
            if (this.Target == null)
            {
                this.Target = GameObject.FindGameObjectWithTag("Player").transform;
            }

            this.camera = this.GetComponent<UnityEngine.Camera>();
            this.cachedTransform = this.transform;

            this.IsFollowing = true;

            this.aspectRatio = 5f / 3f;

            this.max = CameraBounds.bounds.max;
            this.min = CameraBounds.bounds.min;

            this.CameraFocusOnPlayer();
        }

        private void Update()
        {
            this.SetBorderForPlayer();
        }

        private void LateUpdate()
        {
            this.CameraTracking();
        }
    }
}
