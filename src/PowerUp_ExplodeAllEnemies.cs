/*
 * A power-up whose use spends one charge and destroys every object tagged Enemy, first playing
 * ExplosionSound at each enemy's position.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class PowerUp_ExplodeAllEnemies : PowerUp
{
    public AudioClip ExplosionSound;

    public override void Use()
    {
        Count.Value--;
        GameObject[] EnemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");

       foreach (GameObject enemy in EnemiesInScene)
       {
            ExplosionEffect(enemy.transform);
            Destroy(enemy);
       }
    }

    public void ExplosionEffect(Transform target)
    {
        AudioSource.PlayClipAtPoint(ExplosionSound, target.position);
    }
}
