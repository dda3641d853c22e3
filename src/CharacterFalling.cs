/*
 * Drops the character to world Y -300 in half a second.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterFalling : MonoBehaviour
{
    
    public void doFalling()
    {
        transform.DOMoveY(-300f, 0.5f).SetEase(Ease.Linear).SetDelay(0.1f);
    }

}
