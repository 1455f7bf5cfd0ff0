namespace VELTEREL
{
    /// <summary>
    /// The ButtonInspector attribute as written qualified, with named arguments only: funzione is the method
    /// to call with parametri, testoNormale the caption and testoClick the caption after a first click. When
    /// seExistsAltrimentiDisabilita is set the button is disabled if funzione does not exist.
    /// </summary>
    public class ButtonInspectorAttribute : global::ButtonInspectorAttribute
    {
        public string testoClick;
        public object[] parametri;
        public bool seExistsAltrimentiDisabilita;

        public string funzione
        {
            get { return nomeMetodo; }
            set { nomeMetodo = value; }
        }

        public string testoNormale
        {
            get { return etichetta; }
            set { etichetta = value; }
        }
    }
}
