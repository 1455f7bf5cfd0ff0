using System;
using UnityEngine.Events;

/// <summary>
/// A UnityEvent that hands on a string, such as the text a counter shows or a value read from the network.
/// </summary>
[Serializable]
public class UnityEventStringa : UnityEvent<string>
{
}
