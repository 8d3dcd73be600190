/*
 * Mirrors the PlayerController's aim on the player sprite. The arrow rotates with Angle, and the
 * direction visual's sprites tint from their starting colours toward MaxColor as force charges.
 * The visual shows at a valid touch start and hides on a fire or a cancel. When a shot fires, the
 * head turns by the final angle and the animator gets that angle normalised to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class PlayerHeadView : MonoBehaviour
{
    [Header("References")]
    public GameObject Arrow;
    public GameObject DirectionVisual;
    public GameObject Head;

    [Header("Modifiers")]
    public Color MaxColor;



    private float lastAngle;
    
    private Animator anim;

    /// <summary>
    /// Starting colours of DirectionVisual's child sprites, indexed in the same order in which
    /// ColorChange walks those children.
    /// </summary>
    private List<Color> defaultColors;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        defaultColors = new List<Color>();
        
        lastAngle = 0;

        foreach (SpriteRenderer s in DirectionVisual.GetComponentsInChildren<SpriteRenderer>()){
            defaultColors.Add(s.color);
        }

        GetComponent<PlayerController>()
        .Angle
        .Subscribe(x => {
               AngleChange(x);
        });    

        GetComponent<PlayerController>()
        .ForceMultiplier
        .Subscribe(x => {
               ColorChange(x);
        });
        
        GetComponent<PlayerController>()
        .CanceledShoot
        .Subscribe(b => {
               CanceledShoot(b);
        });
        
        
        GetComponent<PlayerController>().ValidShootBegan.Subscribe(_ => OnTouchBegan());
        GetComponent<PlayerController>().ValidShootEnded.Subscribe(_ => {
            if(!GetComponent<PlayerController>().CanceledShoot.Value)
            {
                 OnTouchEnded();
            }
        });
    }

    void AngleChange(float angle){
        // Rotate is relative, so only the change since the last angle is applied; going from 10 to
        // 25 rotates the arrow by 15.
        float increment = angle - lastAngle;
        Arrow.transform.Rotate(Vector3.back, increment);
        lastAngle = angle;
    }

    void ColorChange(float f){

        int i = 0;

        // Force as a fraction of ForceMax: with ForceMax 4, a force of 2 tints halfway, and
        // Color.Lerp clamps rates above 1.
        float rate = f / DataBase.GetInstance().Player.Data.Value.ForceMax;

        foreach (SpriteRenderer s in DirectionVisual.GetComponentsInChildren<SpriteRenderer>()){
            s.color = Color.Lerp(defaultColors[i], MaxColor, rate);
            i++;
        }
    }

    void OnTouchBegan()
    {
        // Clears the previous shot's head rotation and animator angle before showing the aim
        // visual.
        ResetHead();
        DirectionVisual.SetActive(true);
        
    }
    
    void OnTouchEnded()
    {
        // Maps lastAngle from MinAngle..MaxAngle onto 0..1, e.g. MinAngle -45, MaxAngle 45 and
        // lastAngle 0 give 0.5.
        float angle = (lastAngle + Mathf.Abs(GetComponent<PlayerController>().Data.Value.MinAngle))/(Mathf.Abs(GetComponent<PlayerController>().Data.Value.MinAngle) + GetComponent<PlayerController>().Data.Value.MaxAngle);
        anim.SetFloat("Angle", angle);
        DirectionVisual.SetActive(false);
        // Rotate is relative, so the head keeps this turn until ResetHead sets it back to identity
        // at the next touch start.
        Head.transform.Rotate(Vector3.back, lastAngle);
    }

    void CanceledShoot(bool b){
        if(b) {
            DirectionVisual.SetActive(false);
        }
    }

    public void ResetHead()
    {
        anim.SetFloat("Angle", 0);
        Head.transform.rotation = Quaternion.identity;
    }
}
