/// <summary>
/// Enumeratore che rappresenta i mesi dell'anno. Attenzione a non cambiarli di posizione
/// perchè li ho scelti uguali ai relativi mesi del modulo per la data (gennaio è 1 anzichè 0),
/// quindi passandoli come int non vengono necessarie trasformazioni.
/// </summary>
public enum Mese
{
    /// <summary>
    /// Members run 1 to 12, so inserting or reordering one shifts every later value.
    /// </summary>
    Gennaio = 1, Febbraio, Marzo, Aprile, Maggio, Giugno, Luglio, Agosto, Settembre, Ottobre, Novembre, Dicembre
}
