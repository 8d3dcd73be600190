/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class ChangeScreen : MonoBehaviour
{
}
