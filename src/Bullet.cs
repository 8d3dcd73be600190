/*
 * A fired projectile that plays its firing sound, follows the game's pause state and explodes
 * after a fixed delay. Start subscribes to the screen stream and schedules Explode. Explode kills
 * enemies or triggers the start text inside ExplosionRadius, swaps the visuals, freezes the body
 * and schedules FinishExplosion, which destroys the object. With the defaults the bullet exists
 * for 0.5 + 0.2 = 0.7 seconds.
 */
using UnityEngine;
using UniRx;
using System;

[RequireComponent(typeof(Rigidbody2D))]
public class Bullet : MonoBehaviour {
    [Header ("References")]
    public GameObject ExplosionVisual;
    public GameObject MainVisual;
    
    [Header ("Modifiers")]
    [Tooltip ("Depois dos segundos especificados, a bullet explodirá")]
    public float AutoDestructAfterSeconds = 0.5f;
    [Tooltip ("Depois dos segundos especificados, a bullet irá sumir")]
    public float ExplosionDuration = 0.2f;
    [Tooltip ("Raio que define o círculo de explosão (todos os inimigos dentro serão afetados)")]
    public float ExplosionRadius = 1;

    // Start is called before the first frame update
    void Start() {

        //Comportamento de Game and Pause
        ScreenManager.GetInstance().CurrentScreen.Subscribe(screen => {

                // The screen stream outlives the bullet; AddTo ends this subscription when the
                // bullet is destroyed.
                if (this != null) {
                    // Only Game and Pause change activation; any other screen type leaves the
                    // bullet as it is.
                    if (screen == ScreenManager.ScreenType.Game) {
                        gameObject.SetActive(true);

                    } else if (screen == ScreenManager.ScreenType.Pause) { 
                        gameObject.SetActive(false);
                    }
                }
        }).AddTo(this);

        AudioManager.GetInstance().shotFiringAudio.Play();

        // Explode runs AutoDestructAfterSeconds after Start; with the default 0.5 the explosion
        // begins half a second after firing.
        Observable.Timer(TimeSpan.FromSeconds(AutoDestructAfterSeconds))
        .Subscribe(_ => {
            Explode();
        });
    }

    private void Explode() {

        AudioManager.GetInstance().shotFiringAudio.Stop();
        AudioManager.GetInstance().explodingShotAudio.Play();

        // The fixed buffer means at most 10 overlapping colliders are handled; unused slots stay
        // null, which the loop skips.
        Collider2D[] colliders = new Collider2D[10];

        Physics2D.OverlapCircle(transform.position, ExplosionRadius, new ContactFilter2D().NoFilter(), colliders);

        foreach (Collider2D collider in colliders) {
            if(collider != null && collider.gameObject != null) {
                
                // Enemies are killed, while the StartText object plays its Start animation and
                // switches from the start track to the main track.
                if(collider.gameObject.tag == "Enemy") {

                    collider.gameObject.GetComponent<EnemyController>().EnemyDie();

                }else if(collider.gameObject.tag == "StartText") {

                    collider.gameObject.GetComponent<Animator>().SetTrigger("Start");

                    AudioManager.GetInstance().trackStart.Stop();
                    AudioManager.GetInstance().trackMain.Play();
                    AudioManager.GetInstance().clickStartSFX.Play();
                }

                
            }
        }

        ExplosionVisual.SetActive(true);
        MainVisual.SetActive(false);
        // Freezing position and rotation keeps the explosion visual where the bullet detonated.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

        Observable.Timer(TimeSpan.FromSeconds(ExplosionDuration))
        .Subscribe(_ => {
            FinishExplosion();
        });
    }

    private void FinishExplosion() {
        ExplosionVisual.SetActive(false);
        Destroy(this.gameObject);
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.red; 
        Gizmos.DrawWireSphere(transform.position, ExplosionRadius);
    }
}
