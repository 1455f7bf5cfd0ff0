using System;
using UnityEngine.Events;

/// <summary>
/// A UnityEvent that hands on a string, such as the text a counter shows or a value read from the network.
/// </summary>
[Serializable]
public class UnityEventStringa : UnityEvent<string>
{
    /// <summary>The two parts of the text, such as the FPS and the milliseconds of the counter.</summary>
    public string stringa1;
    public string stringa2;

    /// <summary>Hands on the two parts joined by a space.</summary>
    public void DaiIlTuaString()
    {
        Invoke((stringa1 + " " + stringa2).Trim());
    }
}
