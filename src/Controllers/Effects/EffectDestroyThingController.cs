/*
 * Plays a destroy effect at a given object's position using one clone of EffectGameObject, created
 * hidden in Start and hidden again half a second after each show. The first instance to be enabled
 * becomes the static Instance. ShowDestroyAnimation needs Start to have run, since the clone and
 * its Animator are made there.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectDestroyThingController : MonoBehaviour
    {
        public static EffectDestroyThingController Instance;

        public GameObject EffectGameObject;

        private GameObject effectGameObjectClone;

        private Animator effectAnimator;

        public void ShowDestroyAnimation(GameObject initiator)
        {
            this.effectGameObjectClone.SetActive(true);

            this.effectGameObjectClone.transform.position = initiator.transform.position;

            this.effectAnimator.SetTrigger("Destroy");

            // A second show within half a second starts another timer, so the earlier timer can
            // hide the clone sooner than 0.5 s after the second show.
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
