/*
 * A weapon controller that adds no behaviour to the inherited WeaponController.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponRaptorClawsController : WeaponController
    {
    }
}
