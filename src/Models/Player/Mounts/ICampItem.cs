/*
 * Camp item contract that returns its GameObject and sprites for its available and unavailable
 * states.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public interface ICampItem
    {
        GameObject Self { get; }

        Sprite GetItemCampAvailableSprite();

        Sprite GetItemCampNotAvailableSprite();
    }
}
