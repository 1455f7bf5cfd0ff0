using System;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

/****************************************************************************/

/**
    Class that manages the materials and scene skybox.
*/
public class GestoreMateriali : SingletonIstanziabile<GestoreMateriali> {

    /************************************************************************/
    // ATTRIBUTES
    /************************************************************************/

    [OnValueChanged("ImpostaMaterialeEditor")]
    public AssetAmbientazione asset;

    [Header(" Attributes for camera materials management ")]
    public Material [] materialiConCielo;

    public Material materialeCieloMenu;

    // Bottom and top sky colors in the menu
    private Color coloreInAltoMenu;
    private Color coloreInBassoMenu;

    /************************************************************************/

    private void Start() {

        // Initializing the bottom and top sky colors in the menu
        coloreInBassoMenu = new Color(0.7803921568627451f, 1, 0.8f, 1f);
        // Components are in the 0 to 1 range, so 0.3333 stands for 85 out of 255.
        coloreInAltoMenu  = new Color(0.33333333333333333333333333333333f, 0.788235294117647f, 0.517647058823529f, 1f);
    }

    /************************************************************************/

    private void ImpostaMaterialeEditor() {

        // Runs from the inspector callback, where the field may just have been cleared.
        if (asset != null)
            ImpostaMateriali(asset);
    }

    /************************************************************************/

    public void ImpostaMateriali(AssetAmbientazione asset) {

        // Material to be imposed to the scene
        Material materiale = asset.materiale;

        // Materials to be imposed on the scene objects
        Material[] materialiProt     = asset.materialiProtagonista;
        Material[] materialiIostruzz = asset.materialiIostruzzo;

        // Setting the scene materials
        RenderSettings.skybox  = materiale;
        RenderSettings.ambientLight = new Color(1, 1, 1, 1);

        // Setting the materials of the objects with sky
        foreach (Material m in materialiConCielo)
            m.shader = materiale.shader;

        // Setting the materials of the main objects, each protagonist's sphere the one of its index
        List <GameObject> protagonisti = new List<GameObject>(GameObject.FindGameObjectsWithTag(Costanti.TAG_PROTAGONISTA));
        for (int i = 0; i < materialiProt.Length; i++)
            foreach (GameObject protagonista in protagonisti)
                if (protagonista.GetComponent<Protagonista>().Indice == i)
                    protagonista.transform.Find(Costanti.NOME_SFERA + protagonista.GetComponent<Protagonista>().Indice).GetComponent<MeshRenderer>().material = materialiProt[i];

        // Each obstacle takes the whole list, one material a slot
        List <GameObject> iostruzzi = new List<GameObject>(GameObject.FindGameObjectsWithTag(Costanti.TAG_IOSTRUZZO));
        if (materialiIostruzz.Length > 0)
            foreach (GameObject iostruzzo in iostruzzi)
                iostruzzo.GetComponentInChildren<MeshRenderer>().materials = materialiIostruzz;

        // The setting's sky: bottom colour first, top colour last.
        ImpostaColoreInBasso(asset.coloreCielo.coloreInBasso);
        ImpostaColoreInAlto(asset.coloreCielo.coloreInAlto);
    }

    /************************************************************************/

    private void ImpostaColoreInBasso(Color colore) {

        RenderSettings.skybox.SetColor("_GradientBottom", colore);
        // With a bottom colour of (1, 1, 1), the ambient sky comes out as 0.6 per channel.
        RenderSettings.ambientSkyColor = new Color(colore.r * 0.6f, colore.g * 0.6f, colore.b * 0.6f, 1f);
    }

    /************************************************************************/

    private void ImpostaColoreInAlto(Color colore) {

        RenderSettings.skybox.SetColor("_GradientTop", colore);
        // This overwrites the ambient sky colour set from the bottom colour, so whichever of the
        // two runs last decides it.
        RenderSettings.ambientSkyColor = new Color(colore.r * 0.35f, colore.g * 0.35f, colore.b * 0.35f, 1f);
    }

    /************************************************************************/

    public void ResettaMaterialeMenu() {

        // Uses the colours set in Start, and before Start runs both are all zero.
        materialeCieloMenu.SetColor("_GradientTop", coloreInAltoMenu);
        materialeCieloMenu.SetColor("_GradientBottom", coloreInBassoMenu);
    }
}

/****************************************************************************/
/****************************************************************************/

/**
    Class representing the data regarding the consented moves.
*/
[Serializable]
public class DatiMosseConsentite {

    // Boolean attributes to indicate if the moves are available
    public bool saliAttivo;
    public bool scendiAttivo;
    public bool scambiaManiAttivo;
    public bool saltaAttivo;
    public bool shimmyAttivo;
    public bool appendiAttivo;
    public bool sparaDestra;
    public bool sparaSinistra;

    /************************************************************************/

    /**
        Copies the data of the move passed as a parameter.

        Parameters:

            mosseConsentite: moves to be copied.
    */
    public void CopiaDati(DatiMosseConsentite mosseConsentite) {

        // Every public field is read as a bool, so a field of any other type added here makes the
        // cast throw. The move is OR-ed in rather than overwritten, so copying never turns an
        // allowed move off.
        foreach(var campoConsentito in GetType().GetFields()) {

            // Obtaining information about the move
            bool campo = (bool) campoConsentito.GetValue(this);
            bool campoDaCopiare = (bool) mosseConsentite.GetType().GetField(campoConsentito.Name).GetValue(mosseConsentite);

            // Copying the move
            campoConsentito.SetValue(this, campo || campoDaCopiare);
        }
    }

    /************************************************************************/

    /**
        Returns the union of the moves passed as parameters.

        Parameters:

            a, b: the moves between which we want to perform a union.
    */
    public static DatiMosseConsentite operator+(DatiMosseConsentite a, DatiMosseConsentite b) {

        // A new instance starts with every move false, so after both copies the result holds each
        // move allowed in a or b. Neither operand is changed, and a null operand throws on its
        // field lookup.
        DatiMosseConsentite mosseConsentite = new DatiMosseConsentite();
        mosseConsentite.CopiaDati(a);
        mosseConsentite.CopiaDati(b);

        return mosseConsentite;
    }
}
