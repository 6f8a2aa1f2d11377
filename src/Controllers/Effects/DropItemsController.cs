/*
 * Spawns every prefab in DroppedItems at this object's position and throws each one with a random
 * velocity plus an upward impulse. Each prefab needs a Rigidbody2D, because its velocity is set
 * right after it is created.
 */
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class DropItemsController : MonoBehaviour
    {
        public GameObject[] DroppedItems;

        public float droppedItemJumpImpulseMin = 2f;

        public float droppedItemJumpImpulseMax = 4f;

        public float droppedItemJumpAngleMin = -90f;

        public float droppedItemJumpAngleMax = 90f;

        private void Start () {}

        private void Update () {}

        public void DropItem()
        {
            if (this.DroppedItems.Length > 0)
            {
                foreach (var droppedItemPrefab in this.DroppedItems)
                {
                    var droppedItem = Instantiate(droppedItemPrefab, new Vector3(this.transform.position.x, this.transform.position.y), Quaternion.identity) as GameObject;

                    var droppedItemRigidbody = droppedItem.GetComponent<Rigidbody2D>();

                    // Random.Range with ints leaves out the maximum, so x falls in -5..4 and y in
                    // 1..4. The vector is then turned about the world Y axis by a random angle
                    // between the two angle fields.
                    Vector3 jumpVector = Quaternion.AngleAxis(MathUtilities.RandomFloat(this.droppedItemJumpAngleMin, this.droppedItemJumpAngleMax), Vector3.up) * new Vector3(Random.Range(-5, 5), Random.Range(1, 5));

                    droppedItemRigidbody.velocity = jumpVector*Random.Range(this.droppedItemJumpImpulseMin, this.droppedItemJumpImpulseMax);

                    droppedItemRigidbody.AddForce(new Vector2(Random.Range(-1, 1), Random.Range(this.droppedItemJumpImpulseMin, droppedItemJumpImpulseMax) * 10f), ForceMode2D.Impulse);
                }
            }
        }
    }
}
