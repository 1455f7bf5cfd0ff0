using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

/// <summary>
/// Cooldown timer component with no behaviour yet.
/// </summary>
public partial class TimerCooldown : MonoBehaviour
{
  
}
