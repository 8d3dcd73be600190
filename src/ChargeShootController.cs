using UnityEngine;

/// <summary>
/// Empty Start and Update; behaviour comes only from ShootController.
/// </summary>
public class ChargeShootController : ShootController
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
