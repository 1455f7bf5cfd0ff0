/*
 * Builds a grayscale gradient texture by sampling an AnimationCurve across the image, and can save
 * the result as a PNG. Genera allocates the texture at risoluzione, picks the gradient axis from
 * the aspect ratio and colours every pixel through ColoraPixel. ColoraPixel turns the pixel
 * position into a 0..1 point, can mirror it, and uses the curve value, optionally inverted, as the
 * grey level. Salva regenerates the texture before writing it, so the file always matches the
 * current settings.
 */
using UnityEngine;

public class FalloffGenerator : MonoBehaviour
{
    [Tooltip("La curva che determina come il gradiente passa dal nero al bianco")]
    public AnimationCurve curva;

    [Tooltip("Il tipo di curva, quando la curva finisce vengono ripetuti il primo elemento e l'ultimo")]
    public WrapMode wrapCurva;

    [Tooltip("Il punto al quale calcolare la curva. Uso consigliato: 0.9 per mostrare lo sfondo sotto il gradiente oppure 1 per non sfumare totalmente il nero")]
    [Range(0,1)]
    public float intervalloCurva;

    [Tooltip("Inverte i colori del gradiente")]
    public bool inverti;

    [Tooltip("Crea un gradiente di due gradienti capovolti")]
    public bool rifletti;

    public enum Direzione
    {
        Orizzontale,
        Verticale
    }

    /// <summary>
    /// This field is hidden from the inspector and CalcolaDirezione overwrites it on every Genera,
    /// so the aspect ratio of risoluzione is what decides it.
    /// </summary>
    [Tooltip("Se è orizzontale il gradiente va da sinistra a destra, se è verticale il gradiente va dall'alto in basso")]
    private Direzione direzione;

    [Tooltip("La risoluzione della texture, in X e Y. Decidere la risoluzione prima di creare il gradiente")]
    public Vector2Int risoluzione;

    [Tooltip("Da qui si può selezionare la texture e vedere il risultato del gradiente")]
    public Texture2D texture;

    [Space]
    [ButtonInspector(nameof(Genera), "Genera")]
    [SerializeField]
    private bool inspector_bottone_11;
    [Space]
    [EnableIf(nameof(IsTextureCreata), true)]
    public string cartellaSalvataggio;
    [EnableIf(nameof(IsTextureCreata), true)]
    public string nomeImmagine;
    [EnableIf(nameof(IsTextureCreata), true)]
    [ButtonInspector(nameof(Salva), "Salva")]
    [SerializeField]
    private bool inspector_bottone_2;

    private bool IsTextureCreata()
    {
        return texture != null;
    }

    private bool IsOrizzontale()
    {
        return direzione == Direzione.Orizzontale;
    }

    private bool IsVerticale()
    {
        return direzione == Direzione.Verticale;
    }

    public Texture2D Genera()
    {
        texture = new Texture2D(risoluzione.x, risoluzione.y);
        texture.wrapMode = TextureWrapMode.Clamp;
        CalcolaDirezione();

        for (int x = 0; x < risoluzione.x; x++)
        {
            for (int y = 0; y < risoluzione.y; y++)
            {
                ColoraPixel(x, y);
            }
        }

        texture.Apply();
        return texture;
    }

    private void ColoraPixel(int x, int y)
    {
        // Dividing by the size rather than size - 1 keeps the point below 1: with a width of 4, x
        // = 3 gives 0.75.
        float percentualeX = (float)x / risoluzione.x;
        float percentualeY = (float)y / risoluzione.y;

        float punto;

        if (IsOrizzontale())
            punto = percentualeX;
        else
            punto = percentualeY;

        // Doubling and then ping-ponging folds the second half back. 0.25 becomes 0.5, while 0.75
        // becomes 1.5 and returns as 0.5, so both halves show the same part of the curve.
        if (rifletti)
            punto = Mathf.PingPong(punto * 2, 1);

        float value;

        value = curva.Evaluate(punto);

        if (inverti)
            value = Mathf.Abs(1 - value);

        texture.SetPixel(x, y, new Color(value, value, value, 1));
    }

    private void CalcolaDirezione()
    {
        // A square texture falls into the vertical branch.
        if (risoluzione.x > risoluzione.y)
        {
            direzione = Direzione.Orizzontale;
        }
        else
        {
            direzione = Direzione.Verticale;
        }
    }

    private void OnValidate()
    {
        // Copying the chosen wrap mode to both ends decides what Evaluate returns for points
        // outside the curve's key range.
        curva.preWrapMode = wrapCurva;
        curva.postWrapMode = wrapCurva;
    }

    private void Reset()
    {
        curva.preWrapMode = wrapCurva;
        curva.postWrapMode = wrapCurva;
    }

    public void Salva()
    {
        Texture2D immagineSalvata = Genera();

        // The trailing slash is added to the field itself, so it remains after the first save.
        if (!cartellaSalvataggio.EndsWith("/"))
            cartellaSalvataggio += "/";

        Utility.SalvaSpriteInFormatoPNG(immagineSalvata, Application.dataPath + "/" + cartellaSalvataggio + nomeImmagine + ".png");
    }
}
