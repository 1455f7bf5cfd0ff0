using UnityEngine;

public class ControllerLivello : MonoBehaviour
{
}
