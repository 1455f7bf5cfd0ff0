using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// Story level play as the program runs it: the Controller loads the first story level, the countdown
    /// runs, the gestures on the screen climb the rungs (a two-finger pinch moves nothing), deaths respawn at the
    /// checkpoint, the top wins and the stars go into the save and onto the post-story screen.
    /// </summary>
    public class LivelloStoryTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;

        /// <summary>The start with the debug flag that goes straight into the first story level, past the countdown.</summary>
        void AvviaLivello(bool aspettaCountdown = true)
        {
            Scena.Prepara();
            controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            Motore.Passo();
            if (aspettaCountdown) Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
        }

        static GameObject Schermo() { return GameObject.Find("InputGiocatore"); }

        static void Tap()
        {
            EventSystem.Premi(Schermo(), new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Rilascia();
        }

        /// <summary>Waits until the hands have landed and the player can move again.</summary>
        void Atterra()
        {
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        float Piolo(int indice) { return livello.pioli[indice].transform.position.y; }

        [Fact]
        public void IlControllerCaricaIlLivelloEIlContoAllaRovesciaLoFaPartire()
        {
            AvviaLivello(false);

            Assert.Equal("Livello_1", livello.livello.name);
            Assert.Equal(livello.livello.mappa.Length, livello.pioli.Length);
            Motore.Esegui(0.1f);
            Assert.Equal(Piolo(0), giocatore.manoSinistra.transform.position.y, 3);
            Assert.Equal(Piolo(1), giocatore.manoDestra.transform.position.y, 3);

            Motore.Esegui(2f);
            Assert.False(livello.partitaIniziata);
            Assert.False(giocatore.canTap);

            Motore.Esegui(1.2f);
            Assert.True(livello.partitaIniziata);
            Assert.True(giocatore.canTap);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void ConIComandiSiSaleFinoInCimaEStelleEMortiVannoNelSalvataggio()
        {
            AvviaLivello();

            // Swipe up: the lower hand climbs two rungs, past the other one.
            Swipe(Vector2.up);
            Atterra();
            Assert.Equal(Piolo(2), giocatore.manoSinistra.transform.position.y, 3);
            Assert.Same(livello.pioli[2], giocatore.manoSinistra.pioloCorrente);

            // Swipe right swaps the hands; a tap is a jump of the lower hand; swipe down brings the upper hand back.
            Swipe(Vector2.right);
            Atterra();
            Assert.Equal(Piolo(1), giocatore.manoSinistra.transform.position.y, 3);
            Assert.Equal(Piolo(2), giocatore.manoDestra.transform.position.y, 3);
            Tap();
            Atterra();
            Assert.Equal(Piolo(3), giocatore.manoSinistra.transform.position.y, 3);
            Swipe(Vector2.down);
            Atterra();
            Assert.Equal(Piolo(1), giocatore.manoSinistra.transform.position.y, 3);

            while (giocatore.PrendiManoPiuInAlto().transform.position.y < Piolo(9) - 0.01f) { Swipe(Vector2.up); Atterra(); }
            Assert.Equal(Piolo(9), giocatore.PrendiManoPiuInAlto().transform.position.y, 3);
            Assert.False(giocatore.vinto);

            // At the top a long press hangs the lower hand on the last rung too: the level is won.
            PressioneLunga();
            Assert.True(Motore.EseguiFinche(() => giocatore.vinto, 3f));
            Motore.Esegui(1f);

            ProgressoLivello progresso = controller.salvataggio.listaProgressoLivelli[controller.GetNumeroLivello(livello.livello)];
            Assert.True(progresso.isDone);
            Assert.Equal(3, progresso.stelline);
            Assert.Equal(0, progresso.numeroMorti);
            Assert.Contains("\"stelline\": 3", System.IO.File.ReadAllText(System.IO.Path.Combine(cartellaDati, controller.nomeSalvataggio + ".json")).Replace(":3", ": 3"));
            Assert.Contains("\"leaderboard_story\": " + controller.salvataggio.ContaStelle(), System.IO.File.ReadAllText(System.IO.Path.Combine(EasyMobile.GameServices.Cartella, "Profilo.json")));

            // The post-story screen lights three stars, shows the perfect badge, and the next level is the one to play.
            Assert.True(livello.menuPostStory.gameObject.activeSelf);
            Assert.All(livello.menuPostStory.incaviStelle, incavo => Assert.True(incavo.particella.gameObject.activeSelf));
            Assert.Equal("Livello_2", controller.listaLivelli[controller.salvataggio.PrendiLivelloDaGiocare() - 1].name);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnPinchADueDitaNonEUnoSwipeQuandoSiAlzanoLeDita()
        {
            AvviaLivello();
            Vector3 sinistra = giocatore.manoSinistra.transform.position, destra = giocatore.manoDestra.transform.position;

            // Two fingers pinch outwards; the finger lifted second, dragged quickly and far, ends with the gesture: no swipe.
            EventSystem.Premi(Schermo(), new Vector2(500, 500), 0);
            EventSystem.Premi(Schermo(), new Vector2(700, 500), 1);
            Motore.Passo();
            EventSystem.Trascina(new Vector2(300, 500), 0);
            Motore.Passo();
            EventSystem.Rilascia(1);
            EventSystem.Rilascia(0);
            Motore.Esegui(1f);
            Assert.Equal(sinistra, giocatore.manoSinistra.transform.position);
            Assert.Equal(destra, giocatore.manoDestra.transform.position);
        }

        [Theory]
        [InlineData(TipoPiolo.Spinato)]
        [InlineData(TipoPiolo.Incandescente)]
        [InlineData(TipoPiolo.Elettrico)]
        [InlineData(TipoPiolo.Ghiacciato)]
        [InlineData(TipoPiolo.Magnetico)]
        [InlineData(TipoPiolo.Nessuno)]
        public void OgniMorteUccideERinasceAlCheckpoint(TipoPiolo tipo)
        {
            AvviaLivello();
            Swipe(Vector2.up);
            Atterra();

            if (tipo == TipoPiolo.Nessuno)
                Swipe(Vector2.left);                  // Shimmy off the ladder: the hands find no rung and fall.
            else
            {
                livello.pioli[3].Inizializza(livello, new DatiPiolo { tipo = tipo });
                Swipe(Vector2.up);                    // The right hand reaches the deadly rung.
            }

            Assert.True(Motore.EseguiFinche(() => giocatore.isMorto, 3f));
            Motore.Esegui(0.2f);
            Assert.Equal(1, livello.morti);
            Assert.Equal(1, controller.salvataggio.listaProgressoLivelli[controller.GetNumeroLivello(livello.livello)].numeroMorti);

            // Back on the checkpoint (the rung the hands had passed; the electric rung holds the hand until the
            // shock, so that climb counts), and playing after the countdown.
            int checkpoint = tipo == TipoPiolo.Elettrico ? 2 : 1;
            Assert.True(Motore.EseguiFinche(() => !giocatore.isMorto && giocatore.canTap, 8f));
            Assert.Same(livello.pioli[checkpoint], livello.checkpointAttuale);
            Assert.Equal(Piolo(checkpoint), giocatore.manoSinistra.transform.position.y, 3);
            Assert.Equal(Piolo(checkpoint + 1), giocatore.manoDestra.transform.position.y, 3);
        }

        [Fact]
        public void LaComboCresceConLeMosseScadeEPortaAllaRageMode()
        {
            AvviaLivello();

            Swipe(Vector2.right);
            Atterra();
            Assert.True(giocatore.isCombo);
            Assert.True(giocatore.combo > 0);

            // No move for longer than the combo time: the combo is broken.
            Motore.Esegui(giocatore.sogliaTempoCombo + 0.2f);
            Assert.False(giocatore.isCombo);
            Assert.Equal(0, giocatore.combo);
            Assert.Equal(1, giocatore.comboInterrotte);

            // Moves in a quick row reach the rage threshold.
            for (int i = 0; i < 5 && !giocatore.isRageMode; i++) { Swipe(Vector2.right); Atterra(); }
            Assert.True(giocatore.isRageMode);

            // Rage ends with the combo time too, and is credited as a completed combo.
            Motore.Esegui(giocatore.sogliaTempoCombo + 0.2f);
            Assert.False(giocatore.isRageMode);
            Assert.Equal(1, giocatore.comboCompletate);
        }

        [Fact]
        public void UnaMorteLasciaDueStelleESoloDueSiAccendono()
        {
            AvviaLivello();
            livello.pioli[3].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Spinato });
            Swipe(Vector2.up);
            Atterra();
            Swipe(Vector2.up);
            Assert.True(Motore.EseguiFinche(() => giocatore.isMorto, 3f));
            Assert.True(Motore.EseguiFinche(() => !giocatore.isMorto && giocatore.canTap, 8f));
            livello.pioli[3].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Normale });

            for (int i = 0; i < 8 && !giocatore.vinto; i++)
            {
                if (giocatore.PrendiManoPiuInAlto().transform.position.y >= Piolo(9) - 0.01f) PressioneLunga(); else Swipe(Vector2.up);
                Atterra();
            }
            Assert.True(Motore.EseguiFinche(() => giocatore.vinto, 3f));
            Motore.Esegui(1f);

            Assert.Equal(2, controller.salvataggio.listaProgressoLivelli[controller.GetNumeroLivello(livello.livello)].stelline);
            Assert.False(livello.menuPostStory.diamante.activeSelf);
            Assert.True(livello.menuPostStory.incaviStelle[1].particella.gameObject.activeSelf);
            Assert.False(livello.menuPostStory.incaviStelle[2].particella.gameObject.activeSelf);
        }

        [Fact]
        public void LaPanoramicaSaleFinoInCimaSenzaScattoAllaFine()
        {
            AvviaLivello();
            ControllerCamera telecamera = giocatore.controllerCamera;
            // The pan's reference heights: the ladder's foot and its top rung.
            telecamera.rotazioneVelocitaNormale.SetParent(null);
            telecamera.rotazioneVelocitaMassima.SetParent(null);
            telecamera.rotazioneVelocitaNormale.position = Vector3.zero;
            telecamera.rotazioneVelocitaMassima.position = new Vector3(0f, Piolo(9), 0f);

            float? fine = null;
            telecamera.Panoramica(0.5f, 1f, AnimationCurve.Linear(0, 0, 1, 1), 0f, () => fine = telecamera.transform.position.y);
            float ultima = telecamera.transform.position.y;
            while (fine == null) { ultima = telecamera.transform.position.y; Motore.Passo(); }

            // From mid ladder up to the top: the last frame of the ease is already there, no jump to it.
            Assert.True(fine.Value - ultima < 0.2f, "scatto di " + (fine.Value - ultima));
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaDiscesaConCuiParteIlSaltoNonCompletaUnAzionePrimaDellAtterraggio()
        {
            AvviaLivello();

            // Taps locked for the jump, as the player's own jump does; the hand's descent ends at 0.7 s, the jump at 1 s.
            giocatore.canTap = false;
            giocatore.manoDestra.Salta();
            Motore.Esegui(0.85f);
            Assert.False(giocatore.canTap);
            Assert.False(giocatore.isMorto);
        }

        [Theory]
        [InlineData(0, 3)]
        [InlineData(2, 2)]
        [InlineData(3, 1)]
        public void LeStelleScendonoConLeMorti(int morti, int stelle)
        {
            GameObject oggetto = new GameObject("ControllerLivello");
            oggetto.SetActive(false);
            ControllerLivello controllerLivello = oggetto.AddComponent<ControllerLivello>();
            controllerLivello.giocatore = oggetto.AddComponent<Giocatore>();
            controllerLivello.giocatore.vinto = true;
            controllerLivello.morti = morti;

            Assert.Equal(stelle, controllerLivello.TrovaStelleStory());

            controllerLivello.giocatore.vinto = false;
            Assert.Equal(0, controllerLivello.TrovaStelleStory());
        }
    }
}
