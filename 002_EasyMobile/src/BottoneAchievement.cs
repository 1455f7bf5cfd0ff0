using UnityEngine;

/// <summary>
/// A round button that has no fields of its own.
/// </summary>
public class BottoneAchievement : MonoBehaviour
{
}
