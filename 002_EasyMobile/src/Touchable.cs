using UnityEngine;

public class Touchable : MonoBehaviour
{
}
