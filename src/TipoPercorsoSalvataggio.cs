/// <summary>
/// Enum che rappresenta il tipo di percorso di salvataggio dei miei file. In realtà non notavo
/// alcuna differenza in fase di test su Android, quindi l'unica opzione che uso è Automatico.
/// Lascio la possibilità di scegliere per sicurezza, in caso qualche device non permetta la lettura
/// e il salvataggio nel percorso Automatico (che scrive in persist data).
/// </summary>
public enum TipoPercorsoSalvataggio
{
    /// <summary>
    /// Automatico is 0, so an unset field already selects the option in use.
    /// </summary>
    Automatico, Portable, Manuale, CartellaProgetto, Desktop, SullaSD
}
