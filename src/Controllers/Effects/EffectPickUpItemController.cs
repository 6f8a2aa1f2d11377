/*
 * Shows a pick-up effect where a given object stands, reusing one hidden clone of EffectGameObject
 * that Start creates and a timer hides 0.5 s after each show. Only the first enabled instance is
 * stored in Instance. ShowPickUpAnimation needs Start to have run first.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectPickUpItemController : MonoBehaviour
    {
        public static EffectPickUpItemController Instance;

        public GameObject EffectGameObject;

        private GameObject effectGameObjectClone;

        private Animator effectAnimator;

        public void ShowPickUpAnimation(GameObject initiator)
        {
            this.effectGameObjectClone.SetActive(true);

            this.effectGameObjectClone.transform.position = initiator.transform.position;

            this.effectAnimator.SetTrigger("Pickup");

            // Each call starts its own timer, so calls less than half a second apart let the first
            // timer hide the clone early.
            this.StartCoroutine(this.ShowTimer());
        }

        private void DisableAfterShowed()
        {
            this.effectGameObjectClone.SetActive(false);
        }

        private void OnEnable()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            this.effectGameObjectClone = Instantiate(this.EffectGameObject);
            this.effectGameObjectClone.SetActive(false);

            this.effectAnimator = this.effectGameObjectClone.GetComponent<Animator>();
        }

        private IEnumerator ShowTimer()
        {
            yield return new WaitForSeconds(0.5f);

            this.DisableAfterShowed();
        }
    }
}
