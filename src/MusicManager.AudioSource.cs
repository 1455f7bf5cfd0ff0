using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Unity adds an AudioSource automatically wherever this component is attached.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public partial class MusicManager : SingletonIstanziabile<MusicManager>
{
    
}
