/*
 * Makes the wood spider hang from a drawn web line. Start spawns the web object and finds the
 * anchor by casting up to 100 units against the masked layers. Each frame, Update stretches the
 * line from that anchor down to the spider's height. Once the data object reports death, the web
 * clone is destroyed.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyWoodSpider : EnemyModel
    {
        public GameObject WebContainer;

        private GameObject webClone;
        private Vector3 startPosition;
        private LineRenderer webRenderer;
        /// <summary>
        /// Bit mask of layers 9 and 14, the only layers the upward raycast can hit.
        /// </summary>
        private LayerMask startPointLayer = (1 << 9) | (1 << 14);

        protected override void Start()
        {
            base.Start();
            webClone = Instantiate(WebContainer, transform.position, Quaternion.identity) as GameObject;
            startPosition = transform.position;
            webRenderer = webClone.GetComponent<LineRenderer>();
            webRenderer.sortingLayerName = "C4";
            webRenderer.sortingOrder = 1;
            SetWebStartPoint();
        }

        protected override void Update ()
        {
            base.Update();
            if (webRenderer != null)
            {
                webRenderer.SetPosition(0, new Vector3(startPosition.x, startPosition.y));
                // The second point keeps the anchor's x, so the line stays vertical even when the
                // spider moves sideways.
                webRenderer.SetPosition(1, new Vector3(startPosition.x, transform.position.y));
            }

            if (DataObject.IsDead)
            {
                Destroy(webClone);
            }
        }

        private void SetWebStartPoint()
        {
            RaycastHit2D castStatus = Physics2D.Raycast(transform.position, Vector2.up, 100, startPointLayer);
            // With no hit, the anchor stays at the spider's starting position.
            if (castStatus)
            {
                startPosition = castStatus.centroid;
            }
        }
    }
}
