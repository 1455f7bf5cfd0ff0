using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;

/// <summary>
/// Story menu screen; it adds nothing to MenuInterfaccia.
/// </summary>
public partial class MenuStory : MenuInterfaccia
{
    
}
