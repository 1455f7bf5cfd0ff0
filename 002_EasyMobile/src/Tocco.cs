using UnityEngine;

public class Tocco : MonoBehaviour
{
}
