namespace Staccati.constants
{
    /// <summary>
    /// Names of the members of Transizione that its EnableIf attributes test, so the names are written once.
    /// </summary>
    public static class CampoCondizionale
    {
        public const string ON_ENTRATA = "ENTRATA";
        public const string ON_USCITA = "USCITA";
        public const string ON_SCALA = "SCALA";
        public const string ON_MOVIMENTO = "MOVIMENTO";
        public const string ON_ROTAZIONE = "ROTAZIONE";
        public const string ON_OPACITA = "OPACITA";
        public const string ON_SUONO = "SUONO";
        public const string TIPO_MOVIMENTO = "tipoMovimento";
        public const string HAS_MATERIAL = "hasMaterial";
    }
}
