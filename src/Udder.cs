using UnityEngine;

/// <summary>
/// Marks the goat's udder; Goat.Milk puts both hands on it. Has no behaviour.
/// </summary>
public class Udder : MonoBehaviour
{
}
