using UnityEngine;
using NaughtyAttributes;
using System;

/// <summary>
/// A plain serializable class, not a component, so Unity never calls OnDrawGizmos here by itself;
/// the owner must call Disegna.
/// </summary>
[Serializable]
public class CurvaBezier {
    /// <summary>
    /// True se la curva deve usare dei punti transform per disegnarsi (tipicamente punti in Overworld) oppure usare i punti di partenza e di arrivo
    /// </summary>
    [Tooltip("True se la curva deve usare dei punti transform per disegnarsi (tipicamente punti in Overworld) oppure usare i punti di partenza e di arrivo")]
    public bool usaTransform = false;
    /// <summary>
    /// NaughtyAttributes greys out these vectors in the inspector while usaTransform is true.
    /// </summary>
    [EnableIf("usaTransform", false)]
    [Space]
    public Vector3 puntoIniziale;
    [EnableIf("usaTransform", false)]
    public Vector3 manigliaIniziale;
    [EnableIf("usaTransform", false)]
    public Vector3 manigliaFinale;
    [EnableIf("usaTransform", false)]
    public Vector3 puntoFinale;

    [EnableIf("usaTransform", true)]
    public Transform puntoInizialeTransform;
    [EnableIf("usaTransform", true)]
    public Transform manigliaInizialeTransform;
    [EnableIf("usaTransform", true)]
    public Transform manigliaFinaleTransform;
    [EnableIf("usaTransform", true)]
    public Transform puntoFinaleTransform;

    /// <summary>
    /// Disegna la curva di bezier (richiede il link all'interno degli assets del plugin)
    /// </summary>
    private void OnDrawGizmos() {
        Disegna(30);
    }

    /// <summary>
    /// Restituisce il punto in posizione percentuale più la posizione nel mondo del target
    /// </summary>
    /// <param name="percentuale"></param>
    /// <returns></returns>
    public Vector3 GetPosizione(float percentuale) {
        // The transforms are read in play mode with usaTransform, the four vectors otherwise.
        if ((Application.isPlaying && usaTransform)) {
            // Nested lerps give the cubic Bézier; at percentuale 0.5 the weights of the four
            // points are 1/8, 3/8, 3/8, 1/8.
            return Vector3.Lerp(Vector3.Lerp(Vector3.Lerp(puntoInizialeTransform.position, manigliaInizialeTransform.position, percentuale), Vector3.Lerp(manigliaInizialeTransform.position, manigliaFinaleTransform.position, percentuale), percentuale), Vector3.Lerp(Vector3.Lerp(manigliaInizialeTransform.position, manigliaFinaleTransform.position, percentuale), Vector3.Lerp(manigliaFinaleTransform.position, puntoFinaleTransform.position, percentuale), percentuale), percentuale);
        }
        else {
            return Vector3.Lerp(Vector3.Lerp(Vector3.Lerp(puntoIniziale, manigliaIniziale, percentuale), Vector3.Lerp(manigliaIniziale, manigliaFinale, percentuale), percentuale), Vector3.Lerp(Vector3.Lerp(manigliaIniziale, manigliaFinale, percentuale), Vector3.Lerp(manigliaFinale, puntoFinale, percentuale), percentuale), percentuale);
        }
    }

    public void AssegnaTransform(Transform puntoIniziale, Transform manigliaIniziale, Transform manigliaFinale, Transform puntoFinale) {
        this.puntoInizialeTransform = puntoIniziale;
        this.manigliaInizialeTransform = manigliaIniziale;
        this.manigliaFinaleTransform = manigliaFinale;
        this.puntoFinaleTransform = puntoFinale;
        usaTransform = true;
    }

    public void Aggiorna() {
        // Copies the current transform positions into the vectors; all four transforms must be
        // non-null.
        puntoIniziale = puntoInizialeTransform.position;
        manigliaIniziale = manigliaInizialeTransform.position;
        manigliaFinale = manigliaFinaleTransform.position;
        puntoFinale = puntoFinaleTransform.position;
    }

    public void Disegna(LineRenderer lineRenderer, int risoluzione = 30) {
        // Only the line's start color is used; the LineRenderer's positions are not touched.
        Disegna(risoluzione, lineRenderer.startColor);
    }

    /// <summary>
    /// Disegna la curva di bezier (richiede il link all'interno degli assets del plugin)
    /// </summary>
    /// <param name="risoluzione"></param>
    /// <param name="colore"></param>
    public void Disegna(int risoluzione = 30, Color? colore = null) {
        Vector3 puntoPrecedente;
        // The start point falls back to the vector when no transform is set, but GetPosizione
        // below still needs the transforms.
        if(usaTransform && puntoInizialeTransform!=null) 
            puntoPrecedente = puntoInizialeTransform.position;
        else
            puntoPrecedente = puntoIniziale;

        if (colore==null) 
            Gizmos.color = Color.green;
        else
            Gizmos.color = (Color)colore;

        // Draws risoluzione segments from t=1/risoluzione to 1; 30 gives 30 lines, and 0 or less
        // draws nothing.
        for(int i = 1; i <= risoluzione; i++) {
            Gizmos.DrawLine(puntoPrecedente, GetPosizione((float)i / risoluzione));
            puntoPrecedente = GetPosizione((float)i / risoluzione);
        }
    }
}
