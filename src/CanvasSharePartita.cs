/*
 * Fills the card that shares a finished game: Imposta sets the mode's icon, writes the title and
 * score onto each text and its shadow so both match, then refreshes the date badge.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasSharePartita : MonoBehaviour
{
    public Sprite iconaStoria;
    public Sprite iconaArcade;
    public Sprite iconaRace;
    public StringaTradotta[] stringheGiorni;
    public StringaTradotta stringaLivello;
    public StringaTradotta stringaMetri;

    public Transizione transizione;
    public TMP_Text scrittaTitolo;
    public TMP_Text ombraScrittaTitolo;
    public TMP_Text scrittaPunteggio;
    public TMP_Text ombraScrittaPunteggio;
    public Image icona;
    public BollinoData bollinoData;

    [SerializeField]
    private bool inspector_bottone_35;

    /// <summary>
    /// Fills the image to share: mode icon, title, score (levels in story, metres otherwise) and date badge.
    /// </summary>
    public void Imposta(Modalita modalita, string titolo, int punteggio)
    {
        // Any mode other than Arcade or Race falls back to the story icon.
        icona.sprite = modalita == Modalita.Arcade ? iconaArcade : modalita == Modalita.Race ? iconaRace : iconaStoria;
        scrittaTitolo.text = ombraScrittaTitolo.text = titolo;
        StringaTradotta unita = modalita == Modalita.Arcade || modalita == Modalita.Race ? stringaMetri : stringaLivello;
        // The translated unit label comes first, then a space and the score, so a Race score of
        // 250 shows the metres label followed by 250.
        scrittaPunteggio.text = ombraScrittaPunteggio.text = unita.GetStringaTradotta() + " " + punteggio;
        bollinoData.Imposta();
    }
}
