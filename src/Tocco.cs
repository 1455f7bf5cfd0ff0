using UnityEngine;

/// <summary>
/// One finger (or the mouse) on a Touchable: added to the touched object when the finger goes down,
/// removed when it comes up. Positions are in pixels on the screen and in world units on the camera
/// plane of the touched object.
/// </summary>
public class Tocco : MonoBehaviour
{
    [HideInInspector] public Touchable manager;
    [HideInInspector] public int idDito;
    [HideInInspector] public Vector2 posizioneSchermoIniziale;
    [HideInInspector] public Vector2 posizioneSchermo;
    [HideInInspector] public Vector2 posizioneSchermoPrecedente;
    [HideInInspector] public Vector3 posizioneWorld;
    [HideInInspector] public Vector3 posizioneWorldPrecedente;
    [HideInInspector] public float tempoInizio;
    [HideInInspector] public bool isTrascinando;
    [HideInInspector] public bool hasLongPressed;
    [HideInInspector] public bool isDentro;
    /// <summary>
    /// Main direction of the movement from the press, set on each move.
    /// </summary>
    [HideInInspector] public Direzione direzione;

    public float Durata { get { return Time.time - this.tempoInizio; } }
    public Vector2 Spostamento { get { return this.posizioneSchermo - this.posizioneSchermoIniziale; } }

    public void Inizializza(Touchable manager, int idDito, Vector2 posizione)
    {
        this.manager = manager;
        this.idDito = idDito;
        this.posizioneSchermoIniziale = this.posizioneSchermo = this.posizioneSchermoPrecedente = posizione;
        this.posizioneWorld = this.posizioneWorldPrecedente = PosizioneWorld(posizione);
        this.tempoInizio = Time.time;
        this.isDentro = true;
    }

    public void Aggiorna(Vector2 posizione)
    {
        this.posizioneSchermoPrecedente = this.posizioneSchermo;
        this.posizioneSchermo = posizione;
        this.posizioneWorldPrecedente = this.posizioneWorld;
        this.posizioneWorld = PosizioneWorld(posizione);
        Vector2 spostamento = this.Spostamento;
        if (Mathf.Abs(spostamento.x) >= Mathf.Abs(spostamento.y))
            this.direzione = spostamento.x >= 0 ? Direzione.Right : Direzione.Left;
        else
            this.direzione = spostamento.y >= 0 ? Direzione.Up : Direzione.Down;
    }

    private Vector3 PosizioneWorld(Vector2 posizione)
    {
        Camera telecamera = Camera.main;
        if (telecamera == null) return posizione;
        float distanza = telecamera.transform.InverseTransformPoint(this.transform.position).z;
        return telecamera.ScreenToWorldPoint(new Vector3(posizione.x, posizione.y, distanza));
    }

    /// <summary>
    /// Takes the touch off its object.
    /// </summary>
    public void Rimuovi()
    {
        Destroy(this);
    }
}
