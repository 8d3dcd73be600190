/*
 * Redraws a life bar whenever the LifeController deals damage or its life returns to the initial
 * value. The fill shows the fraction of life left, and the color comes from the DataBase life
 * states.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class LifeView : MonoBehaviour
{

    [Tooltip("Barra de Vida")]
    public Image lifeBar;

    public LifeController stream;
	
    void Start()
    {
        stream.ondamage.Subscribe(_ =>
        {
            UpdateBar();
        });
        
        stream.oninitiallife.Subscribe(_ =>
        {
            UpdateBar();
        });
    }
    
    public void UpdateBar()
    {
        // Each state whose vida is at or above the current life overwrites the color, so the last
        // matching state in list order wins. With states 10, 5 and 2 and a life of 4, the color of
        // state 5 is used.
        foreach (LifeData.StateData state in DataBase.GetInstance().LifeColors)
        {
            if (stream.life.Value <= state.vida)
            {
                lifeBar.color = new Color(state.cor.r / 255f, state.cor.g / 255f, state.cor.b / 255f, lifeBar.color.a);
            }
        }
        // With 4 life out of a MaxLife of 10, the fill is 0.4. The alpha is kept from the current
        // color.
        lifeBar.fillAmount = (float)stream.life.Value / stream.MaxLife;
    }
}
