using TMPro;
using UnityEngine;

public class MenuArcade : MenuInterfaccia
{
    public TMP_Text scrittaPunteggio;

    public override void Start()
    {
	base.Start();
	// A stored best score of zero or less, including a missing key, shows an empty label instead
	// of "0".
	scrittaPunteggio.text = (PlayerPrefs.GetInt("maxPunteggioClimb_(Arcade)", 0) <= 0) ? "" : "" + PlayerPrefs.GetInt("maxPunteggioClimb_(Arcade)", 0);
    }

    public void PremiPulsantePlay()
    {
	Controller.instance.LoadScene(1);
    }
}
