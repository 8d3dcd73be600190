/*
 * Plays the "res" animation trigger each time the player's Ressurect stream emits true.
 */
using System.Linq;
using UnityEngine;
using UniRx;

public class NuvemResView : MonoBehaviour
{

    AnimatorView AnimView;
    
    void Start()
    {
        var player = DataBase.GetInstance().Player;

        if (!AnimView)
        {
            AnimView = GetComponent<AnimatorView>();
        }

        AnimView.SetTrigger(player.Ressurect.Where(val => val), "res");
    }
}
