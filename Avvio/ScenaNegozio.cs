using System.Collections.Generic;
using System.Linq;
using EasyMobile;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;


namespace Avvio
{
    /// <summary>
    /// The shop's part of the scenes, built in code as their scene files would: in the first scene the rarities, the skin
    /// names, the IAPManager's products and the share manager that renders the polaroid of a new hand; in the menu scene
    /// the shop wheel, the collections and the black market. The tests reach these menus through the same scenes.
    /// </summary>
    public static class ScenaNegozio
    {
        /// <summary>
        /// The Controller's rarity colours and names, the name of each skin's data, the products the IAPManager
        /// lists, each handing its value to the Controller's save when paid, and the share manager.
        /// </summary>
        public static void PrimaScena(Controller controller)
        {
            controller.coloriRarita = new[] { Color.white, Color.blue, Color.magenta, Color.yellow };
            controller.traduzioniRarita = new[] { "Common", "Rare", "Epic", "Legendary" }.Select(r => Resources.Load<StringaTradotta>("Traduzioni/Rarita" + r)).ToArray();
            foreach (Skin skin in System.Enum.GetValues(typeof(Skin)))
                Risorse.PrendiDatiSkin(skin).nomeSkin = Resources.Load<StringaTradotta>("Traduzioni/Skin" + skin);
            controller.iAPManager.listaProdotti = new[]
            {
                Prodotto(Controller.IAPStringDiamanti_1(), ProductType.Consumable, controller.CompraDiamondPackTiny),
                Prodotto(Controller.IAPStringDiamanti_2(), ProductType.Consumable, controller.CompraDiamondPackMedium),
                Prodotto(Controller.IAPStringDiamanti_3(), ProductType.Consumable, controller.CompraDiamondPackLarge),
                Prodotto(Controller.IAPStringDiamanti_4(), ProductType.Consumable, controller.CompraDiamondPackHuge),
                Prodotto(Controller.IAPStringRemoveAds(), ProductType.NonConsumable, controller.CompraRimuoviAd)
            };

            // The share manager stays with the Controller through the scene changes: each scene it loads holds the
            // cameras it records through.
            ShareManager share = Scena.Nuovo("ShareManager", null, typeof(ShareManager), typeof(Recorder)).GetComponent<ShareManager>();
            share.recorderMano = share.GetComponent<Recorder>();
            share.setNewHand = Scena.Nuovo("SetNewHand", share.transform);
            share.manoPrefab = PrefabMano("ManoNewHand").GetComponent<ManoGrafica>();
            share.scrittaNomeMano = Nuovo<TextMeshProUGUI>("NomeMano", share.transform);
            share.bollinoDataNewHand = Nuovo<BollinoData>("Bollino", share.transform);
            share.bollinoDataNewHand.scritta = Nuovo<TextMeshProUGUI>("Mese", share.transform);
            share.bollinoDataNewHand.nomiMesi = Enumerable.Range(0, 12).Select(i => ScriptableObject.CreateInstance<StringaTradotta>()).ToArray();
            Sveglia(share.gameObject, share.setNewHand);
        }

        /// <summary>
        /// Wires the shop, the collections and the black market that the menu scene lists, with the cameras the share
        /// manager records through; the objects shown later are added to spenti.
        /// </summary>
        public static void MenuDellaScena(ControllerMenu controllerMenu, List<GameObject> spenti)
        {
            // The first scene's share manager records the new hand and the match through the scene's two tagged cameras.
            GameObject cameraMano = Scena.Nuovo("CameraMano", null, typeof(Camera));
            cameraMano.tag = "Camera_Mano";
            GameObject cameraGameplay = Scena.Nuovo("CameraGameplay", null, typeof(Camera));
            cameraGameplay.tag = "Camera_Gameplay";
            Sveglia(cameraMano);
            Sveglia(cameraGameplay);

            Negozio((MenuShop)controllerMenu.PrendiMenu(TipoMenu.Shop), spenti);
            Collezioni((MenuCollections)controllerMenu.PrendiMenu(TipoMenu.Collection));
            MercatoNero((MenuBlackMarket)controllerMenu.PrendiMenu(TipoMenu.BlackMarket));
        }

        /// <summary>
        /// The shop's views (all but the buy view leave as the shop enters), the wheel of hands under TapView/Mani with the
        /// tap button under the view's title, the new hand's description and polaroid, and the equip and retry modals.
        /// </summary>
        static void Negozio(MenuShop negozio, List<GameObject> spenti)
        {
            Transform oggetto = negozio.transform;
            negozio.viewBuy = Vista("BuyView", oggetto);
            negozio.scrittaManiPossedute = Nuovo<TextMeshProUGUI>("ManiPossedute", negozio.viewBuy.transform);
            negozio.scrittaDiamantiPosseduti = Nuovo<TextMeshProUGUI>("DiamantiPosseduti", negozio.viewBuy.transform);
            negozio.bottoneCompra = Scena.Nuovo("Compra", negozio.viewBuy.transform, typeof(RectTransform));
            Bottone(negozio.bottoneCompra, negozio.BottoneCompraPremuto);
            negozio.bottoneTuttoSbloccato = Scena.Nuovo("TuttoSbloccato", negozio.viewBuy.transform);
            negozio.suonoMoneta = Scena.Suono("Moneta");

            negozio.viewTap = Vista("TapView", oggetto);
            Scena.Nuovo("Mani", negozio.viewTap.transform);
            negozio.titolo = Vista("Titolo", negozio.viewTap.transform);
            // A tap spins the wheel once: the title leaves with the button until the next spin is paid.
            Bottone(Scena.Nuovo("Tap", negozio.titolo.transform, typeof(RectTransform)), negozio.Tap, negozio.titolo.BottoneScompari);
            Bottone(Scena.Nuovo("Aargh", negozio.viewTap.transform, typeof(RectTransform)), negozio.BottoneAarghPremuto);
            negozio.fascioLuce = Vista("FascioLuce", negozio.viewTap.transform);
            negozio.prefabManoRuota = PrefabMano("ManoRuota");
            negozio.distanzaTraMani = 3f;
            negozio.velocitaMovimentoManiMassima = 40f;
            negozio.sogliaSuonoRuota = 2f;
            negozio.numeroMani = 7;
            negozio.numeroManiOscurate = 2;
            negozio.particelleVittoria = Scena.Nuovo("ParticelleVittoria", negozio.viewTap.transform, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
            negozio.particelleSconfitta = Scena.Nuovo("ParticelleSconfitta", negozio.viewTap.transform, typeof(ParticleSystem), typeof(AudioSource)).GetComponent<ParticleSystem>();
            negozio.suonoRuota = Scena.Suono("Ruota");
            negozio.suonoManoNuova = Scena.Suono("ManoNuova");
            negozio.suonoEpslosioneNuova = Scena.Suono("EsplosioneNuova");
            negozio.suonoEpslosioneVecchia = Scena.Suono("EsplosioneVecchia");
            negozio.suonoManoVecchia = Scena.Suono("ManoVecchia");

            negozio.viewAgain = Vista("AgainView", oggetto);
            Bottone(Scena.Nuovo("Nice", negozio.viewAgain.transform, typeof(RectTransform)), negozio.BottoneNicePremuto);
            Bottone(Scena.Nuovo("Ancora", negozio.viewAgain.transform, typeof(RectTransform)), negozio.BottoneCompraPremuto);
            negozio.viewNewHand = Vista("NewHandView", oggetto);
            negozio.bloccoDescrizioneMano = BloccoDescrizione(negozio.viewNewHand.transform);
            negozio.polaroidCondividiMano = ScenaModalita.Polaroid(negozio.viewNewHand.transform);
            Bottone(Scena.Nuovo("Equipaggia", negozio.viewNewHand.transform, typeof(RectTransform)), negozio.BottoneEquipaggiaPremuto);
            negozio.viewResult = Vista("ResultView", oggetto);
            negozio.modaleEquipaggia = Modale("ModaleEquipaggia", oggetto, "ShopEquipaggia", negozio.BottoneEquipaggiaOraPremuto, negozio.BottoneNonEquipaggiarePremuto);
            negozio.modaleRetry = Modale("ModaleRetry", oggetto, "ShopRetry", negozio.BottoneRetryPremuto, negozio.BottoneAdRifiutato);
            // The retry modal's yes asks for the ad and closes the modal.
            UnityEventTools.AddPersistentListener(negozio.modaleRetry.transform.Find("BottoneSi").GetComponent<Bottone>().callback.onTap.evento, negozio.modaleRetry.Chiudi);
            negozio.modaleRetry.impostaOnStart = true;
            // As the shop enters through its transition, every view but the buy one leaves.
            foreach (Transizione vista in new[] { negozio.viewTap, negozio.viewAgain, negozio.viewNewHand, negozio.viewResult })
                UnityEventTools.AddPersistentListener(oggetto.GetChild(0).GetComponent<Transizione>().animazioneEntrata.eventoAnimazioneIniziata.evento, vista.BottoneScompari);
            spenti.AddRange(new[] { negozio.modaleEquipaggia.gameObject, negozio.modaleRetry.gameObject, negozio.polaroidCondividiMano.gameObject });

            // The species shop: the two purses, the hourglass the species go to, and a button for each species at its price.
            GestioneSoldi soldi = Scena.Nuovo("GestioneSoldi", oggetto, typeof(GestioneSoldi)).GetComponent<GestioneSoldi>();
            soldi.Reponti = 50f;
            soldi.Denaroso = 100f;
            negozio.clessidra = Scena.Nuovo("Clessidra", oggetto, typeof(Clessidra)).GetComponent<Clessidra>();
            Transform specie = Scena.Nuovo("Specie", oggetto, typeof(RectTransform)).transform;
            UnityEventTools.AddFloatPersistentListener(Bottone(Scena.Nuovo(EVAS.Singorum.ToString(), specie, typeof(RectTransform))).callback.onTap.evento, negozio.IlDenaro, 40f);
            UnityEventTools.AddFloatPersistentListener(Bottone(Scena.Nuovo(EVAS.Raxador.ToString(), specie, typeof(RectTransform))).callback.onTap.evento, negozio.IlDenaro2, 60f);
            UnityEventTools.AddFloatPersistentListener(Bottone(Scena.Nuovo(EVAS.Tarmaker.ToString(), specie, typeof(RectTransform))).callback.onTap.evento, negozio.IlDenaro3, 80f);
            UnityEventTools.AddFloatPersistentListener(Bottone(Scena.Nuovo(EVAS.Motendon.ToString(), specie, typeof(RectTransform))).callback.onTap.evento, negozio.IlDenaro4, 100f);
        }

        /// <summary>
        /// The collections' two views: the choice of the hand type and the skin carousel, which opens on a placeholder
        /// card that the menu replaces with the cards of the skins, and whose button goes back to the choice.
        /// </summary>
        static void Collezioni(MenuCollections menu)
        {
            menu.viewSelectHand = Nuovo<Transizione>("SelectHand", menu.transform);
            menu.viewSelectLeftRight = Nuovo<Transizione>("SelectLeftRight", menu.transform);
            menu.scrittaManiCollezionateSinistra = Nuovo<TextMeshProUGUI>("CollezionateSinistra", menu.viewSelectHand.transform);
            menu.scrittaManiCollezionateDestra = Nuovo<TextMeshProUGUI>("CollezionateDestra", menu.viewSelectHand.transform);
            menu.posizioneManoSinistra = Scena.Nuovo("PosizioneSinistra", menu.viewSelectHand.transform).transform;
            menu.posizioneManoDestra = Scena.Nuovo("PosizioneDestra", menu.viewSelectHand.transform).transform;
            menu.prefabManoSelezioneDirezione = PrefabMano("ManoSelezione");
            menu.carosello = Nuovo<GestoreCarosello>("Carosello", menu.viewSelectLeftRight.transform);
            menu.carosello.blocco = Scena.Nuovo("Blocco", menu.carosello.transform).transform;
            menu.carosello.curvaInerzia = AnimationCurve.EaseInOut(0, 0, 1, 1);
            Scena.AreaTocco(menu.carosello);
            GameObject segnaposto = Scena.Nuovo("Segnaposto", menu.carosello.blocco, typeof(RectTransform));
            Scena.Nuovo("Grafica", segnaposto.transform);
            menu.carosello.listaSchede.Add(segnaposto.transform);
            menu.prefabSchedaCarosello = PrefabSchedaCollezione();
            menu.stringaTradottaLeft = Resources.Load<StringaTradotta>("Traduzioni/ManoSinistra");
            menu.stringaTradottaRight = Resources.Load<StringaTradotta>("Traduzioni/ManoDestra");
            menu.scrittaTitolo = Nuovo<TextMeshProUGUI>("Titolo", menu.viewSelectLeftRight.transform);
            menu.bloccoDescrizioneMano = BloccoDescrizione(menu.viewSelectLeftRight.transform);
            Bottone(Scena.Nuovo("SceltaMano", menu.viewSelectLeftRight.transform, typeof(RectTransform)), menu.TornaAllaSelezioneLeftRight);
        }

        /// <summary>
        /// The black market: a row for each diamond pack and one for removing the ads, each with the amount, the
        /// store's price and the button that buys it, the diamonds owned, and the row shown once the ads are removed.
        /// </summary>
        static void MercatoNero(MenuBlackMarket menu)
        {
            menu.scrittaDiamantiTiny = Riga("Tiny", menu.transform, Controller.IAPStringDiamanti_1(), menu.CompraDiamantiTiny);
            menu.scrittaDiamantiMedium = Riga("Medium", menu.transform, Controller.IAPStringDiamanti_2(), menu.CompraDiamantiMedium);
            menu.scrittaDiamantiLarge = Riga("Large", menu.transform, Controller.IAPStringDiamanti_3(), menu.CompraDiamantiLarge);
            menu.scrittaDiamantiHuge = Riga("Huge", menu.transform, Controller.IAPStringDiamanti_4(), menu.CompraDiamantiHuge);
            menu.rigaRemoveAd = Riga("RemoveAd", menu.transform, Controller.IAPStringRemoveAds(), menu.CompraRemoveAds).transform.parent.gameObject;
            menu.rigaAdRimossi = Scena.Nuovo("AdRimossi", menu.transform, typeof(RectTransform));
            menu.iconaDiamantiPosseduti = Scena.Nuovo("IconaDiamanti", menu.transform, typeof(RectTransform), typeof(Image));
            menu.scrittaDiamantiAttuali = Nuovo<TextMeshProUGUI>("DiamantiAttuali", menu.transform);
            Bottone(Scena.Nuovo("Ripristina", menu.transform, typeof(RectTransform), typeof(Image)), menu.RestorePurchases);
        }

        /// <summary>A row of the black market; returns its amount's text.</summary>
        static TMP_Text Riga(string nome, Transform padre, string idProdotto, UnityAction compra)
        {
            GameObject riga = Scena.Nuovo("Riga" + nome, padre, typeof(RectTransform));
            PrezzoLocalizzato prezzo = Scena.Nuovo("Prezzo", riga.transform, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Scritta), typeof(PrezzoLocalizzato)).GetComponent<PrezzoLocalizzato>();
            prezzo.idProdotto = idProdotto;
            Bottone(Scena.Nuovo("Compra", riga.transform, typeof(RectTransform), typeof(Image)), compra);
            return Nuovo<TextMeshProUGUI>("Quantita", riga.transform);
        }

        /// <summary>A button that calls azioni when tapped: inspector calls, which a menu made afresh from its copy keeps.</summary>
        static Bottone Bottone(GameObject oggetto, params UnityAction[] azioni)
        {
            return ScenaModalita.Pulsante(oggetto, azioni).GetComponent<Bottone>();
        }

        static ProdottoIAP Prodotto(string id, ProductType tipo, UnityAction callback)
        {
            var prodotto = new ProdottoIAP { id = id, tipoProdotto = tipo, prezzo = "0,99", callbackSuccesso = new UnityEvent() };
            prodotto.callbackSuccesso.AddListener(callback);
            return prodotto;
        }

        /// <summary>The hand prefab: ManoGrafica over a skin hand with its two texture children.</summary>
        static GameObject PrefabMano(string nome)
        {
            GameObject baseMano = Motore.NuovoPrefab(nome + "Base");
            SkinMano skin = baseMano.AddComponent<SkinMano>();
            Scena.Nuovo("Texture", baseMano.transform);
            Scena.Nuovo("TextureBascoSpark", baseMano.transform);
            skin.animatorMano = baseMano.AddComponent<Animator>();
            skin.meshRenderer = Scena.Nuovo("Mesh", baseMano.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            skin.materialiMano = new[] { Resources.Load<Material>("Mani/Mano"), Resources.Load<Material>("Mani/ManoRetro") };
            skin.manoBruciataMaterial = Resources.Load<Material>("Mani/ManoBruciata");
            skin.manoElettrizzataMaterial = Resources.Load<Material>("Mani/ManoElettrizzata");
            GameObject prefab = Motore.NuovoPrefab(nome);
            prefab.AddComponent<ManoGrafica>().manoBaseDaDuplicare = baseMano;
            Sveglia(baseMano);
            Sveglia(prefab);
            return prefab;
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
            scheda.bottone = Scena.Nuovo("Equipaggia", prefab.transform, typeof(RectTransform), typeof(Image), typeof(Bottone)).GetComponent<Bottone>();
            scheda.bottone.AttivaInterazione();
            UnityEventTools.AddPersistentListener(scheda.bottone.callback.onTap.evento, scheda.Equipaggia);
            scheda.bloccoLock = Scena.Nuovo("Lock", prefab.transform);
            scheda.fascioLuce = Vista("FascioLuce", prefab.transform);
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
            blocco.fasciaColorata = Scena.Nuovo("Fascia", blocco.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            blocco.stelline = Enumerable.Range(0, 3).Select(i => Scena.Nuovo("Stellina" + i, blocco.transform, typeof(Animator))).ToArray();
            return blocco;
        }

        /// <summary>A modal whose texts are the translations named testi + Titolo, Sottotitolo, Si and No, with its yes and no buttons.</summary>
        static Modale Modale(string nome, Transform padre, string testi, UnityAction si, UnityAction no)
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
            Bottone(Scena.Nuovo("BottoneSi", modale.transform, typeof(RectTransform)), si);
            Bottone(Scena.Nuovo("BottoneNo", modale.transform, typeof(RectTransform)), no);
            return modale;
        }

        /// <summary>
        /// A view: it enters growing from nothing and leaves shrinking to nothing, staying on (Transizione.Appari does not
        /// switch an inactive object back on).
        /// </summary>
        static Transizione Vista(string nome, Transform padre)
        {
            Transizione vista = Scena.Animata(Nuovo<Transizione>(nome, padre), true);
            vista.animazioneEntrata.scala.scala = vista.animazioneUscita.scala.scala = Vector3.zero;
            return vista;
        }

        static T Nuovo<T>(string nome, Transform padre) where T : Component
        {
            return Scena.Nuovo(nome, padre, typeof(RectTransform), typeof(T)).GetComponent<T>();
        }

        /// <summary>A new object under padre, inactive until its scene is woken.</summary>

        /// <summary>Wakes a built hierarchy: every object active but those shown later.</summary>
        static void Sveglia(GameObject radice, params GameObject[] spenti)
        {
            foreach (Transform t in radice.GetComponentsInChildren<Transform>(true))
                if (!spenti.Contains(t.gameObject)) t.gameObject.SetActive(true);
        }
    }
}
