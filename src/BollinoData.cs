using UnityEngine;

/// <summary>
/// Shows the name of the current month, taken from today's date.
/// </summary>
public class BollinoData : MonoBehaviour
{
    [Header("UI")]
    [Header("Scritte")]
    [Header("Automatiche")]
    [Header("Data")]
    public TMPro.TMP_Text scritta;
    public StringaTradotta[] nomiMesi;

    public void Imposta()
    {
        if (scritta == null)
        {
            scritta = transform.GetComponent<TMPro.TMP_Text>();
        }
        // Month runs 1 to 12, so nomiMesi needs twelve entries starting with the first month;
        // March gives index 2.
        scritta.text = nomiMesi[System.DateTime.Now.Month - 1].GetStringaTradotta();
    }
}
