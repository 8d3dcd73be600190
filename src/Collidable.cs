/*
 * Holds the damage LifeController applies when this object's tag is in its hitTags.
 */
using UnityEngine;

public class Collidable : MonoBehaviour
{
    public int damage;
}
