using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Uses left; the button acts only while Count is above zero.
    /// </summary>
    public ReactiveProperty<float> Count;

    public int Max = 3;

    public Button PowerUpButton;

    public List<Text> CountText;
    
    /// <summary>
    /// Static, so it spans scenes; each instance that ran Awake is in it until it is destroyed.
    /// </summary>
    public static  List<PowerUp> PowerUpList = new List<PowerUp>();

    void Awake(){
        PowerUpList.Add(this);
        Count = new ReactiveProperty<float>(Max);
    }

    void OnDestroy(){
        PowerUpList.Remove(this);
    }

    void Start()
    {
        foreach (Text t in CountText){
            Count.Subscribe(count => {
                t.text = "x"+count;
            });
        }

        PowerUpButton.OnClickAsObservable().Subscribe(_ => {
            if(Count.Value > 0){
                Use();
            }
        });
    }

    public virtual void Use()
    {
        Count.Value--;
    }
}
