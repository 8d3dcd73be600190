/*
 * Runs one wave of enemies as a spawned Controller. Spawner.Spawn calls OnSpawn, which starts the
 * SpawnEnemy coroutine and watches for the Resultado or Start screen. On either of those screens
 * the wave sets Main's cooldown flag and destroys itself. The coroutine walks the wave's spawner
 * entries in order: it waits for the Game screen, applies the revival cooldown if flagged, spawns
 * the entry's enemy, places it in the Spawner's area and waits the entry's tempo. When every entry
 * has run, die emits true and the wave destroys itself.
 */
using System;
using UniRx;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveController : Controller
{
    [Tooltip("O valor máximo (cujo negativo é o mínimo) que o spawn de um inimigo pode ser setado no json")]
    public int MaxSpawnRange = 100;

    public void Awake()
    {
        // Unity runs Awake when an active object is instantiated, so die exists before Spawn calls
        // OnSpawn. As a ReplaySubject, it hands the end-of-wave value to subscribers that attach
        // late.
        die = new ReplaySubject<bool>();
    }

    public override void OnSpawn()
    {
        ScreenManager.GetInstance().CurrentScreen
                                .Where(  screen => screen == ScreenManager.ScreenType.Resultado ||
                                                   screen == ScreenManager.ScreenType.Start   )
                                .Subscribe(screen =>
                                {
                                    // AddTo ends this subscription when the controller is
                                    // destroyed.
                                    if (this)
                                    {
                                        // Reaching the results screen makes the next spawn wait
                                        // RevivalCooldown, and returning to Start clears that
                                        // wait.
                                        if (screen == ScreenManager.ScreenType.Resultado)
                                            Main.GetInstance().ShouldCooldownBeforeSpawn = true;
                                        else
                                            Main.GetInstance().ShouldCooldownBeforeSpawn = false;
                                        // Destroying the object also stops the SpawnEnemy
                                        // coroutine.
                                        Destroy(this.gameObject);
                                    }
                                }).AddTo(this);
        StartCoroutine(SpawnEnemy());
    }

    IEnumerator SpawnEnemy()
    {
        WaveData d = data as WaveData;

        // First throws when no DataBase wave has this name, which ends the coroutine before
        // anything spawns.
        var wave = DataBase.GetInstance().Waves.First(w => w.nome == d.nome);

        foreach (var e in d.spawner)
        {
            // This check runs before every entry, so spawning holds while any other screen, such
            // as Pause, is shown.
            yield return new WaitUntil(() => ScreenManager.GetInstance().CurrentScreen.Value == ScreenManager.ScreenType.Game);

            if (Main.GetInstance().ShouldCooldownBeforeSpawn)
            {
                // The flag is cleared after one wait, so only the first spawn after it was set is
                // delayed.
                yield return new WaitForSeconds(Main.GetInstance().RevivalCooldown);
                Main.GetInstance().ShouldCooldownBeforeSpawn = false;
            }

            // The entry id picks both the enemy data (by Key) and the prefab (by EnemyName); a
            // missing match throws and ends the coroutine.
            GameObject o = Main.GetInstance().spawner.Spawn(DataBase.GetInstance().Enemies.First(en => en.Key == e.id).Value,
                                                            DataBase.GetInstance().EnemyPrefabs.First(enp => enp.EnemyName == e.id));
            Spawner s = Main.GetInstance().spawner;
            Vector3 pos = Vector3.zero;

            // Values outside ±MaxSpawnRange pick a random point in the spawn box; exactly
            // ±MaxSpawnRange counts as in range.
            if (e.x > MaxSpawnRange || e.x < -MaxSpawnRange ||
                e.y > MaxSpawnRange || e.y < -MaxSpawnRange) // Setando por range nos limites
            {
                // The range from xMin - width/2 to xMax - width/2 equals x - width/2 to x +
                // width/2, which is the box the Spawner gizmo draws. With an x of -2 and a width
                // of 4, that is -4 to 0 relative to the spawner.
                pos.x = UnityEngine.Random.Range(  s.transform.position.x + s.SpawnArea.xMin - s.SpawnArea.width  / 2,
                                                 s.transform.position.x + s.SpawnArea.xMax - s.SpawnArea.width / 2);
                pos.y = UnityEngine.Random.Range(s.transform.position.y + s.SpawnArea.yMin - s.SpawnArea.height / 2,
                                                 s.transform.position.y + s.SpawnArea.yMax - s.SpawnArea.height / 2);
            }
            else // Setando no range que a gente ta usando
            {
                // Maps x from [-MaxSpawnRange, MaxSpawnRange] onto the box. With a MaxSpawnRange
                // of 100, an x of 50 gives t = 0.75, so in a -4 to 0 box the enemy lands at -1.
                pos.x = s.transform.position.x + Mathf.Lerp(s.SpawnArea.xMin - s.SpawnArea.width  / 2,
                                                            s.SpawnArea.xMax - s.SpawnArea.width  / 2, 
                                                            (MaxSpawnRange + e.x) / (2f * MaxSpawnRange));
                pos.y = s.transform.position.y + Mathf.Lerp(s.SpawnArea.yMin - s.SpawnArea.height / 2,
                                                            s.SpawnArea.yMax - s.SpawnArea.height / 2, 
                                                            (MaxSpawnRange + e.y) / (2f * MaxSpawnRange));
            }

            o.transform.position = pos;
            // Assigning parent keeps the world position just set, so the enemy starts at pos and
            // then follows the spawner.
            o.transform.parent = s.transform;

            // The next entry starts only after this entry's tempo has passed, in scaled seconds.
            yield return new WaitForSeconds(e.tempo);
        }
        
        // Avisando que a onda acabou
        // Emitted only when all entries have run. A wave ended by a screen change is destroyed
        // without emitting.
        (die as ReplaySubject<bool>).OnNext(true);

        Destroy(this.gameObject);
    }
}
