namespace VELTEREL
{
    /// <summary>
    /// The HeaderStackable attribute as written qualified: testo framed by the carattere character, with two
    /// layout numbers kept as given.
    /// </summary>
    public class HeaderStackableAttribute : global::HeaderStackableAttribute
    {
        public char carattere;
        public int valore1;
        public int valore2;

        public HeaderStackableAttribute(char carattere, int valore1, int valore2, string testo) : base(testo)
        {
            this.carattere = carattere;
            this.valore1 = valore1;
            this.valore2 = valore2;
        }
    }
}
