/*
 * Caches the attached SpriteRenderer in Awake for other code to use.
 */
using UnityEngine;

public class TebakIconItem : MonoBehaviour
{
    public SpriteRenderer _sprite;
    void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }
}
