using UnityEngine;
using UniRx;

/// <summary>
/// Base of ChargeShootController; Start and Update are empty.
/// </summary>
public class ShootController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
