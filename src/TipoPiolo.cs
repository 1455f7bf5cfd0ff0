/// <summary>
/// Enumeratore che rappresenta il tipo di piolo.
/// </summary>
public enum TipoPiolo
{
    /// <summary>
    /// Nessuno is 0, so an unset rung reads as no rung at all.
    /// </summary>
    Nessuno, Normale, Mezzo, Elettrico, Spezzato, Incandescente, Mobile, Ghiacciato,
    Salterino, Razzo, Ghost, Magnetico, Teletrasporto, Invertito, Spinato,
    ScaleNormali, MobileAlternato, RitardiNormali, LentoNormali, AccelerazioneNormali, DecelerazioneNormali,
    DistanzeNormali, CentraloTriangolo, MobileCentrale, MobileCentraleAlternato, JselfFlessibile
}
