using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

/// <summary>
/// Cooldown timer component; its fields and the countdown are in TimerCooldown.cs.
/// </summary>
public partial class TimerCooldown : MonoBehaviour
{
  
}
