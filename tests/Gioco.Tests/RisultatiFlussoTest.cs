using Avvio;
using EasyMobile;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The result screens' shared flow as the program runs it: a new record opens the polaroid of the match just
    /// recorded, which shares it; the lower bar's buttons restart the mode, go home and open the shop.
    /// </summary>
    public class RisultatiFlussoTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;

        /// <summary>The level the scene now holds, past its countdown.</summary>
        void AspettaLivello()
        {
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null && GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>() != livello, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
        }

        void Gioca(ControllerMenu controllerMenu, TipoMenu tipo)
        {
            controllerMenu.CambiaMenu(tipo);
            Motore.Esegui(0.5f);
            Clicca(controllerMenu.PrendiMenu(tipo).transform, "Play");
            AspettaLivello();
        }

        static void Clicca(Transform padre, string nome)
        {
            Assert.True(EventSystem.Clicca(padre.Find(nome).gameObject, Vector2.zero));
        }

        void SwipeEAtterra(Vector2 direzione)
        {
            Swipe(direzione);
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        /// <summary>A fall off the ladder, up to the death that stops the match.</summary>
        void Cadi()
        {
            SwipeEAtterra(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => !livello.partitaIniziata, 1f));
        }

        [Fact]
        public void UnNuovoRecordArcadeSiCondivideColLaPolaroidResetRicominciaEShopApreIlNegozio()
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            Gioca(controllerMenu, TipoMenu.Arcade);
            for (int i = 0; i < livello.pioli.Length; i++) livello.pioli[i].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Normale });
            for (int i = 0; i < 3; i++) SwipeEAtterra(Vector2.up);
            Cadi();

            // The first run is a record: the screen shows it and opens the polaroid on the match just played.
            MenuPostArcade menu = livello.menuPostArcade;
            Assert.True(Motore.EseguiFinche(() => menu.polaroid.isPronto, 5f));
            Assert.Equal(3, controller.salvataggio.recordArcade);
            Assert.Equal("3", menu.scrittaPunteggioRecord.text);
            Assert.True(menu.bloccoNewRecord.gameObject.activeSelf);
            Clicca(menu.polaroid.transform, "Condividi");
            Assert.True(Motore.EseguiFinche(() => !ShareManager.Instance.isExportingGIF, 5f));
            Assert.EndsWith(".gif", Assert.Single(Sharing.Condivisioni));

            // Closed, the polaroid lets the bars in; Reset plays the mode again.
            Clicca(menu.polaroid.transform, "Chiudi");
            Motore.Esegui(1f);
            Clicca(menu.gruppoInferiore.transform, "Reset");
            AspettaLivello();
            Assert.Equal(Modalita.Arcade, controller.modalita);

            // A revive adds to the save only the time played since.
            Motore.Esegui(1f);
            Cadi();
            menu = livello.menuPostArcade;
            Assert.True(Motore.EseguiFinche(() => menu.modaleRewardedAd.gameObject.activeSelf, 3f));
            float tempoSalvato = controller.salvataggio.tempoModalitaArcade;
            Clicca(menu.modaleRewardedAd.transform, "BottoneSi");
            Assert.True(Motore.EseguiFinche(() => livello.partitaIniziata, 8f));
            float inizio = Time.time;
            Cadi();
            float tempoSecondaVita = Time.time - inizio;
            Assert.True(Motore.EseguiFinche(() => menu.modaleRewardedAd.gameObject.activeSelf, 3f));
            Assert.Equal(tempoSalvato + tempoSecondaVita, controller.salvataggio.tempoModalitaArcade, 0.05);

            // Shop leaves the mode for the menu scene and enters its shop.
            Clicca(menu.modaleRewardedAd.transform, "BottoneNo");
            Motore.Esegui(1f);
            Clicca(menu.gruppoInferiore.transform, "Shop");
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null && ControllerMenu.Instance.tipoMenuAttivo == TipoMenu.Shop, 5f));
            Assert.Null(GameObject.Find("ControllerLivello"));
            Motore.Esegui(1f);
            Assert.True(ControllerMenu.Instance.PrendiMenu(TipoMenu.Shop).gameObject.activeSelf);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaPrimaRaceDelGiornoEUnRecordApreLaPolaroidEHomeTornaAlMenuDoveSiRitiraIlDiamanteDelGiorno()
        {
            // A seed that draws the day's race objective of first place and the podium.
            Random.InitState(3);
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            Assert.Equal(EventoDailyReward.PiazzaCorsaPrimo, controller.dailyRewardManager.obiettivoRace.eventoUno);
            Gioca(controllerMenu, TipoMenu.Race);
            SaliInCima(livello);
            PressioneLunga();

            MenuPostRace menu = livello.menuPostRace;
            Assert.True(Motore.EseguiFinche(() => menu.polaroid.isPronto, 5f));
            int giorno = (int)System.DateTime.Now.DayOfWeek.ConvertiGiornoSettimana();
            Assert.Equal(livello.risultatiRace.tempoOttenuto, controller.salvataggio.recordRace[giorno]);
            Clicca(menu.polaroid.transform, "Chiudi");
            Assert.True(Motore.EseguiFinche(() => menu.bloccoNewRecord.activeSelf, 3f));

            Clicca(menu.gruppoInferiore.transform, "Home");
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            Assert.Null(GameObject.Find("ControllerLivello"));
            Assert.Equal(TipoMenu.Main, ControllerMenu.Instance.tipoMenuAttivo);

            // First on the day's board, on the podium: the race objective is done and the race menu's button claims its diamond once.
            Motore.Esegui(0.2f);
            Transform bottone = RuotaCollezioniTest.Apri<MenuRace>(TipoMenu.Race).transform.Find("DailyReward");
            Assert.True(bottone.Find("Badge").gameObject.activeSelf);
            int diamanti = controller.salvataggio.diamanti;
            Clicca(bottone.parent, "DailyReward");
            Clicca(bottone.parent, "DailyReward");
            Assert.Equal(diamanti + 1, controller.salvataggio.diamanti);
            Assert.Equal(StatoDailyReward.Completata, controller.salvataggio.dailyReward.race);
            Assert.True(bottone.Find("ComeBackTomorrow").gameObject.activeSelf);
            Modale modale = controller.dailyRewardManager.modaleDailyReward;
            Assert.Equal(controller.dailyRewardManager.stringaTitoloRace.GetStringaTradotta(), modale.scrittaTitolo.text);
            Clicca(modale.transform, "BottoneSi");
            Assert.False(modale.gameObject.activeSelf);
            Assert.Equal(0, Motore.Errori);
        }
    }
}
