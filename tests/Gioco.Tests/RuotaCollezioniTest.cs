using System.Linq;
using Avvio;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The shop wheel (MenuShop) and the collections (MenuCollections), in the menu scene the start reaches, with
    /// the Controller's save.
    /// </summary>
    public class RuotaCollezioniTest : TestMotore
    {
        static Controller Avvia()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => SceneManager.GetSceneByName(Scena.SelezioneStoria).isLoaded, 5f));
            controller.coloriRarita = new[] { Color.white, Color.blue, Color.magenta, Color.yellow };
            controller.traduzioniRarita = new[] { "Common", "Rare", "Epic", "Legendary" }.Select(r => Resources.Load<StringaTradotta>("Traduzioni/Rarita" + r)).ToArray();
            foreach (Skin skin in System.Enum.GetValues(typeof(Skin)))
                Risorse.PrendiDatiSkin(skin).nomeSkin = Resources.Load<StringaTradotta>("Traduzioni/Skin" + skin);
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            return controller;
        }

        // The objects the menus reference, as their scene holds them.

        /// <summary>A new object under padre, inactive until its menu is woken.</summary>
        static GameObject Nuovo(string nome, Transform padre, params System.Type[] componenti)
        {
            var oggetto = new GameObject(nome);
            oggetto.SetActive(false);
            if (padre != null) oggetto.transform.SetParent(padre, false);
            foreach (System.Type tipo in componenti) oggetto.AddComponent(tipo);
            return oggetto;
        }

        /// <summary>Wakes a built menu as its scene does: every object active but those shown later.</summary>
        static void Sveglia(GameObject radice, params GameObject[] spenti)
        {
            foreach (Transform t in radice.GetComponentsInChildren<Transform>(true))
                if (!spenti.Contains(t.gameObject)) t.gameObject.SetActive(true);
        }

        static T Nuovo<T>(string nome, Transform padre) where T : Component
        {
            return Nuovo(nome, padre, typeof(RectTransform), typeof(T)).GetComponent<T>();
        }

        static Transizione Vista(string nome, Transform padre)
        {
            Transizione vista = Nuovo<Transizione>(nome, padre);
            vista.statico = true;
            return vista;
        }

        /// <summary>The hand prefab: ManoGrafica over a skin hand with its two texture children.</summary>
        static GameObject PrefabMano(string nome)
        {
            GameObject baseMano = Motore.NuovoPrefab(nome + "Base");
            SkinMano skin = baseMano.AddComponent<SkinMano>();
            Nuovo("Texture", baseMano.transform);
            Nuovo("TextureBascoSpark", baseMano.transform);
            skin.animatorMano = baseMano.AddComponent<Animator>();
            skin.meshRenderer = Nuovo("Mesh", baseMano.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            skin.materialiMano = new[] { Resources.Load<Material>("Mani/Mano"), Resources.Load<Material>("Mani/ManoRetro") };
            skin.manoBruciataMaterial = Resources.Load<Material>("Mani/ManoBruciata");
            skin.manoElettrizzataMaterial = Resources.Load<Material>("Mani/ManoElettrizzata");
            GameObject prefab = Motore.NuovoPrefab(nome);
            prefab.AddComponent<ManoGrafica>().manoBaseDaDuplicare = baseMano;
            Sveglia(baseMano);
            Sveglia(prefab);
            return prefab;
        }

        static BloccoDescrizioneMano BloccoDescrizione(Transform padre)
        {
            BloccoDescrizioneMano blocco = Nuovo<BloccoDescrizioneMano>("BloccoDescrizioneMano", padre);
            blocco.scrittaRarita = Nuovo<TextMeshProUGUI>("Rarita", blocco.transform);
            blocco.scrittaNomeMano = Nuovo<TextMeshProUGUI>("NomeMano", blocco.transform);
            blocco.scrittaDirezione = Nuovo<TextMeshProUGUI>("Direzione", blocco.transform);
            blocco.stringaLeft = Resources.Load<StringaTradotta>("Traduzioni/ManoSinistra");
            blocco.stringaRight = Resources.Load<StringaTradotta>("Traduzioni/ManoDestra");
            blocco.fasciaColorata = Nuovo("Fascia", blocco.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            blocco.stelline = Enumerable.Range(0, 3).Select(i => Nuovo("Stellina" + i, blocco.transform, typeof(Animator))).ToArray();
            return blocco;
        }

        static Modale Modale(string nome, Transform padre, string testi)
        {
            Modale modale = Nuovo<Modale>(nome, padre);
            modale.datiModale = ScriptableObject.CreateInstance<DatiModale>();
            modale.datiModale.titolo = Resources.Load<StringaTradotta>("Traduzioni/" + testi + "Titolo");
            modale.datiModale.sottotitolo = Resources.Load<StringaTradotta>("Traduzioni/" + testi + "Sottotitolo");
            modale.datiModale.si = Resources.Load<StringaTradotta>("Traduzioni/" + testi + "Si");
            modale.datiModale.no = Resources.Load<StringaTradotta>("Traduzioni/" + testi + "No");
            modale.scrittaTitolo = Nuovo<TextMeshProUGUI>("Titolo", modale.transform);
            modale.scrittaSottotitolo = Nuovo<TextMeshProUGUI>("Sottotitolo", modale.transform);
            modale.scrittaBottoneSi = Nuovo<TextMeshProUGUI>("Si", modale.transform);
            modale.scrittaBottoneNo = Nuovo<TextMeshProUGUI>("No", modale.transform);
            modale.iconaSi = Nuovo<Image>("IconaSi", modale.transform);
            return modale;
        }

        /// <summary>The share manager with the set that shows a new hand, and the polaroid that plays its clip.</summary>
        static PolaroidShare Polaroid(Transform padre)
        {
            ShareManager share = Nuovo("ShareManager", null, typeof(ShareManager), typeof(Recorder)).GetComponent<ShareManager>();
            share.recorderMano = share.GetComponent<Recorder>();
            share.setNewHand = Nuovo("SetNewHand", share.transform);
            share.manoPrefab = PrefabMano("ManoNewHand").GetComponent<ManoGrafica>();
            share.scrittaNomeMano = Nuovo<TextMeshProUGUI>("NomeMano", share.transform);
            share.bollinoDataNewHand = Nuovo<BollinoData>("Bollino", share.transform);
            share.bollinoDataNewHand.scritta = Nuovo<TextMeshProUGUI>("Mese", share.transform);
            share.bollinoDataNewHand.nomiMesi = Enumerable.Range(0, 12).Select(i => ScriptableObject.CreateInstance<StringaTradotta>()).ToArray();
            Sveglia(share.gameObject, share.setNewHand);

            PolaroidShare polaroid = Nuovo<PolaroidShare>("Polaroid", padre);
            polaroid.clipPlayer = Nuovo<ClipPlayerUI>("Clip", polaroid.transform);
            polaroid.spinnerLoading = Nuovo("Spinner", polaroid.transform);
            polaroid.bottone = Nuovo("Condividi", polaroid.transform, typeof(RectTransform), typeof(Image), typeof(Bottone)).GetComponent<Bottone>();
            polaroid.scrittaShare = Nuovo<Text>("ScrittaShare", polaroid.transform);
            polaroid.thumbnailLoading = Nuovo<RawImage>("Thumbnail", polaroid.transform);
            return polaroid;
        }

        static AudioClip Suono(string nome)
        {
            return Resources.Load<AudioClip>("Suoni/" + nome);
        }

        static MenuShop Negozio()
        {
            GameObject oggetto = Nuovo("MenuShop", null, typeof(RectTransform));
            Nuovo<Transizione>("Transizione", oggetto.transform);
            MenuShop negozio = oggetto.AddComponent<MenuShop>();
            negozio.tipoMenu = TipoMenu.Shop;
            negozio.viewBuy = Vista("BuyView", oggetto.transform);
            negozio.scrittaManiPossedute = Nuovo<TextMeshProUGUI>("ManiPossedute", negozio.viewBuy.transform);
            negozio.scrittaDiamantiPosseduti = Nuovo<TextMeshProUGUI>("DiamantiPosseduti", negozio.viewBuy.transform);
            negozio.bottoneCompra = Nuovo("Compra", negozio.viewBuy.transform);
            negozio.bottoneTuttoSbloccato = Nuovo("TuttoSbloccato", negozio.viewBuy.transform);
            negozio.suonoMoneta = Suono("Moneta");

            negozio.viewTap = Vista("TapView", oggetto.transform);
            Nuovo("Mani", negozio.viewTap.transform);
            negozio.titolo = Vista("Titolo", negozio.viewTap.transform);
            negozio.fascioLuce = Vista("FascioLuce", negozio.viewTap.transform);
            negozio.prefabManoRuota = PrefabMano("ManoRuota");
            negozio.distanzaTraMani = 3f;
            negozio.velocitaMovimentoManiMassima = 40f;
            negozio.sogliaSuonoRuota = 2f;
            negozio.numeroMani = 7;
            negozio.numeroManiOscurate = 2;
            negozio.particelleVittoria = Nuovo("ParticelleVittoria", negozio.viewTap.transform, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
            negozio.particelleSconfitta = Nuovo("ParticelleSconfitta", negozio.viewTap.transform, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
            negozio.suonoRuota = Suono("Ruota");
            negozio.suonoManoNuova = Suono("ManoNuova");
            negozio.suonoEpslosioneNuova = Suono("EsplosioneNuova");
            negozio.suonoEpslosioneVecchia = Suono("EsplosioneVecchia");
            negozio.suonoManoVecchia = Suono("ManoVecchia");

            negozio.viewAgain = Vista("AgainView", oggetto.transform);
            negozio.viewNewHand = Vista("NewHandView", oggetto.transform);
            negozio.bloccoDescrizioneMano = BloccoDescrizione(negozio.viewNewHand.transform);
            negozio.polaroidCondividiMano = Polaroid(negozio.viewNewHand.transform);
            negozio.viewResult = Vista("ResultView", oggetto.transform);
            negozio.modaleEquipaggia = Modale("ModaleEquipaggia", oggetto.transform, "ShopEquipaggia");
            negozio.modaleRetry = Modale("ModaleRetry", oggetto.transform, "ShopRetry");
            Sveglia(oggetto, negozio.modaleEquipaggia.gameObject, negozio.modaleRetry.gameObject, negozio.polaroidCondividiMano.gameObject);
            return negozio;
        }

        /// <summary>The collection card prefab: the card with its hand, rotation, button, lock and light.</summary>
        static GameObject PrefabSchedaCollezione()
        {
            GameObject prefab = Motore.NuovoPrefab("SchedaCollezione");
            prefab.AddComponent<RectTransform>();
            SchedaCaroselloCollection scheda = prefab.AddComponent<SchedaCaroselloCollection>();
            GameObject mano = Object.Instantiate(PrefabMano("ManoScheda"), prefab.transform);
            scheda.manoGrafica = mano.GetComponent<ManoGrafica>();
            scheda.rotazione = mano.AddComponent<Rotazione>();
            scheda.bottone = Nuovo("Equipaggia", prefab.transform, typeof(RectTransform), typeof(Image), typeof(Bottone)).GetComponent<Bottone>();
            scheda.bloccoLock = Nuovo("Lock", prefab.transform);
            scheda.fascioLuce = Vista("FascioLuce", prefab.transform);
            Sveglia(prefab);
            return prefab;
        }

        static MenuCollections Collezioni()
        {
            GameObject oggetto = Nuovo("MenuCollections", null, typeof(RectTransform));
            Nuovo<Transizione>("Transizione", oggetto.transform);
            MenuCollections menu = oggetto.AddComponent<MenuCollections>();
            menu.tipoMenu = TipoMenu.Collection;
            menu.viewSelectHand = Nuovo<Transizione>("SelectHand", oggetto.transform);
            menu.viewSelectLeftRight = Nuovo<Transizione>("SelectLeftRight", oggetto.transform);
            menu.scrittaManiCollezionateSinistra = Nuovo<TextMeshProUGUI>("CollezionateSinistra", menu.viewSelectHand.transform);
            menu.scrittaManiCollezionateDestra = Nuovo<TextMeshProUGUI>("CollezionateDestra", menu.viewSelectHand.transform);
            menu.posizioneManoSinistra = Nuovo("PosizioneSinistra", menu.viewSelectHand.transform).transform;
            menu.posizioneManoDestra = Nuovo("PosizioneDestra", menu.viewSelectHand.transform).transform;
            menu.prefabManoSelezioneDirezione = PrefabMano("ManoSelezione");
            menu.carosello = Nuovo<GestoreCarosello>("Carosello", menu.viewSelectLeftRight.transform);
            menu.carosello.blocco = Nuovo("Blocco", menu.carosello.transform).transform;
            GameObject segnaposto = Nuovo("Segnaposto", menu.carosello.blocco, typeof(RectTransform));
            Nuovo("Grafica", segnaposto.transform);
            menu.carosello.listaSchede.Add(segnaposto.transform);
            menu.prefabSchedaCarosello = PrefabSchedaCollezione();
            menu.stringaTradottaLeft = Resources.Load<StringaTradotta>("Traduzioni/ManoSinistra");
            menu.stringaTradottaRight = Resources.Load<StringaTradotta>("Traduzioni/ManoDestra");
            menu.scrittaTitolo = Nuovo<TextMeshProUGUI>("Titolo", menu.viewSelectLeftRight.transform);
            menu.bloccoDescrizioneMano = BloccoDescrizione(menu.viewSelectLeftRight.transform);
            Sveglia(oggetto);
            return menu;
        }

        [Fact]
        public void LeCollezioniScelgonoIlTipoDiManoEQuipaggianoLaSkin()
        {
            Controller controller = Avvia();
            controller.salvataggio.AggiungiManoAllaCollezione(Skin.Punk, TipoMano.Destra);
            MenuCollections menu = Collezioni();
            Motore.Esegui(2f);
            Assert.Equal(18, menu.carosello.listaSchede.Count);
            Assert.Equal("Collezione: Sinistra", menu.scrittaTitolo.text);
            SchedaCaroselloCollection punk = menu.listaSchede.Single(s => s.skin == Skin.Punk);
            Assert.True(punk.bloccoLock.activeSelf);

            menu.ManoSelezionata(TipoMano.Sinistra);
            Motore.Esegui(1f);
            ElementoManoSelezioneDirezione destra = menu.GetComponentsInChildren<ElementoManoSelezioneDirezione>().Single(e => e.GetComponent<ManoGrafica>().tipo == TipoMano.Destra);
            Assert.True(EventSystem.Clicca(destra.gameObject, Vector2.zero));
            Motore.Esegui(2f);
            Assert.Equal("Collezione: Destra", menu.scrittaTitolo.text);
            Assert.Equal(18, menu.carosello.listaSchede.Count);
            Assert.False(punk.bloccoLock.activeSelf);

            punk.SetFocus(true);
            Assert.Equal("PUNK", menu.bloccoDescrizioneMano.scrittaNomeMano.text);
            punk.Equipaggia();
            Assert.Equal(Skin.Punk, controller.salvataggio.manoDestraEquipaggiata);
            Assert.Equal(Skin.Normale, controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(-1, PlayerPrefs.GetInt("ManoSceltaFantasma"));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaRuotaSpendeDiamantiGiraRallentaERegalaUnaManoDaEquipaggiare()
        {
            Controller controller = Avvia();
            Random.InitState(3);
            controller.salvataggio.diamanti = 150;
            MenuShop negozio = Negozio();
            Motore.Esegui(0.1f);
            Assert.Equal("150", negozio.scrittaDiamantiPosseduti.text);
            Assert.Equal("2/36", negozio.scrittaManiPossedute.text);

            negozio.BottoneCompraPremuto();
            Motore.Esegui(1f);
            Assert.Equal(50, controller.salvataggio.diamanti);
            ManoGrafica[] ruota = negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>();
            Assert.Equal(7, ruota.Length);

            negozio.Tap();
            float x = ruota[0].transform.localPosition.x;
            Motore.Passo();
            float primoPasso = Mathf.Abs(ruota[0].transform.localPosition.x - x);
            Motore.Esegui(4f);
            x = ruota[0].transform.localPosition.x;
            Motore.Passo();
            Assert.True(Mathf.Abs(ruota[0].transform.localPosition.x - x) < primoPasso / 20f);

            negozio.BottoneAarghPremuto();
            Assert.True(Motore.EseguiFinche(() => negozio.polaroidCondividiMano.isPronto, 5f));
            Assert.Equal(3, controller.salvataggio.ContaManiPossedute());
            ManoSbloccata vinta = controller.salvataggio.listaManiSbloccate.Single(m => m.sbloccata && m.skin != Skin.Normale);
            Assert.Equal(vinta.skin.ToString(), ShareManager.Instance.scrittaNomeMano.text);

            negozio.BottoneNicePremuto();
            Assert.Equal(Risorse.PrendiDatiSkin(vinta.skin).nomeSkin.GetStringaTradotta().ToUpper(), negozio.bloccoDescrizioneMano.scrittaNomeMano.text);
            negozio.BottoneEquipaggiaPremuto();
            Assert.True(negozio.modaleEquipaggia.gameObject.activeSelf);
            negozio.BottoneEquipaggiaOraPremuto();
            Motore.Esegui(0.5f);
            Assert.False(negozio.modaleEquipaggia.gameObject.activeSelf);
            Assert.Equal(vinta.skin, vinta.tipo == TipoMano.Destra ? controller.salvataggio.manoDestraEquipaggiata : controller.salvataggio.manoSinistraEquipaggiata);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void SenzaDiamantiLAdOffreUnGiroEUnAdFallitoNo()
        {
            Controller controller = Avvia();
            controller.salvataggio.diamanti = 20;
            MenuShop negozio = Negozio();
            Motore.Esegui(2f);

            negozio.BottoneCompraPremuto();
            Assert.True(negozio.modaleRetry.gameObject.activeSelf);
            Advertisement.EsitoProssimoAnnuncio = ShowResult.Failed;
            negozio.BottoneRetryPremuto();
            Motore.Esegui(3f);
            Assert.Empty(negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>());

            negozio.BottoneRetryPremuto();
            Motore.Esegui(4f);
            Assert.Equal(7, negozio.viewTap.transform.Find("Mani").GetComponentsInChildren<ManoGrafica>().Length);
            Assert.Equal(20, controller.salvataggio.diamanti);
            Assert.Equal(2, Advertisement.AnnunciMostrati.Count);
        }
    }
}
