/*
 * Holds a single public Enabled flag and no behaviour of its own.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectWaterEnvironment : MonoBehaviour
    {
        public bool Enabled;
    }
}
