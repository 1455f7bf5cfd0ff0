using TMPro;
using UnityEngine;

public class MenuArcade : MenuInterfaccia
{
    public TMP_Text scrittaPunteggio;

    public override void Start()
    {
	base.Start();
	// A stored best score of zero or less, including a fresh save, shows an empty label instead
	// of "0".
	scrittaPunteggio.text = (Controller.Instance.salvataggio.recordArcade <= 0) ? "" : "" + Controller.Instance.salvataggio.recordArcade;
    }

    public void PremiPulsantePlay()
    {
	Controller.Instance.CaricaLivello(Modalita.Arcade.ToString(), Modalita.Arcade);
    }
}
