/*
 * OnSpawn sets Movement2D's type and speed from the EnemyData in data; a speed word other than
 * lento, medio or rapido leaves Speed as it was, and data that is not an EnemyData throws
 * NullReferenceException. EnemyDie adds the enemy's points to DataBase's player, then destroys it.
 */
using UnityEngine;

/// <summary>
/// Moves by its EnemyData and gives its points to the player when it dies.
/// </summary>
public class EnemyController : Controller
{
    [Header("Modifiers")]
    public string EnemyName;

    public override void OnSpawn()
    {
        EnemyData enemy = data as EnemyData;
        Movement2D movement = GetComponent<Movement2D>();

        movement.CurrentType = enemy.movimento;
        if (enemy.velocidade == "lento")
        {
            movement.Speed = movement.SpeedSlow;
        }
        else if (enemy.velocidade == "medio")
        {
            movement.Speed = movement.SpeedMedium;
        }
        else if (enemy.velocidade == "rapido")
        {
            movement.Speed = movement.SpeedFast;
        }
    }

    public void EnemyDie()
    {
        DataBase.GetInstance().Player.IncreaseScore((data as EnemyData).pontos);
        Destroy(gameObject);
    }
}
