using System;

/// <summary>
/// Base of the settings groups, and the wrapper that OpzioniManager writes to and reads from
/// Settings.json with the three groups inside.
/// </summary>
[Serializable]
public class Opzioni
{
    public OpzioniGrafiche opzioniGrafiche;
    public OpzioniAudio opzioniAudio;
    public OpzioniVarie opzioniVarie;
}
