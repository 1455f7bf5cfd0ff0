using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The boss level as the program plays it: the Controller loads the shipped boss level, the boss enters
    /// with its two hands, the player's taps on either half of the screen fire that side's rocket launcher,
    /// the hands' meteors kill the player, and both hands dead win the level.
    /// </summary>
    public class BossTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;
        Boss boss;

        const float destra = 800f, sinistra = 200f;

        /// <summary>The start straight into the first story level, then the boss level loaded from it, past its countdown.</summary>
        void AvviaBoss()
        {
            Scena.Prepara();
            controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            Motore.Esegui(0.5f);
            controller.CaricaLivelloInRam("Livello_3");
            Assert.True(Motore.EseguiFinche(() => Object.FindObjectOfType<Boss>() != null, 5f));
            livello = Object.FindObjectOfType<ControllerLivello>();
            giocatore = livello.giocatore;
            boss = Object.FindObjectOfType<Boss>();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap && boss.controllerLivello != null, 6f));
        }

        static void Tap(float x)
        {
            EventSystem.Premi(Object.FindObjectOfType<Touchable>().gameObject, new Vector2(x, 960));
            Motore.Passo();
            EventSystem.Rilascia();
        }

        [Fact]
        public void UnToccoSuUnLatoSparaIlMissileDiQuelLatoSullaManoDelBoss()
        {
            AvviaBoss();
            Motore.Esegui(0.2f);
            ControllerLanciaRazzi lanciaRazzi = giocatore.controllerLanciaRazzi;
            Assert.True(lanciaRazzi.inizializzato);

            Tap(destra);
            Assert.True(lanciaRazzi.lanciaRazziDestra.riscaldamento > 0f);
            Assert.Equal(0f, lanciaRazzi.lanciaRazziSinistra.riscaldamento);
            Assert.True(boss.manoDestra.Bersagliato);
            Assert.Contains(lanciaRazzi.poolMissiliDestra.oggettiPool, missile => missile.GetComponent<Missile>().attivo);

            Tap(sinistra);
            Assert.True(lanciaRazzi.lanciaRazziSinistra.riscaldamento > 0f);
            Assert.True(boss.manoSinistra.Bersagliato);

            // The hit shows the energy-sphere tutorial with its text from the game data.
            Assert.True(Motore.EseguiFinche(() => boss.tutorial.canvasGroup.alpha == 1f, 3f));
            Assert.Equal(Resources.Load<StringaTradotta>("Traduzioni/TutorialBossRompiSfera").GetStringaTradotta(), boss.tutorial.scritta.text);
        }

        [Fact]
        public void SulBossLeMosseDellaScalaNonMuovonoIlGiocatoreEIlColpoTrovaLaMano()
        {
            AvviaBoss();
            boss.CPU = false;
            Vector3 manoSinistra = giocatore.manoSinistra.transform.position, manoDestra = giocatore.manoDestra.transform.position;

            // The boss level allows none of the ladder's moves: swipes and a long press leave the hands and the
            // respawn point where they are, and the side shot still reaches the boss hand.
            foreach (Vector2 direzione in new[] { Vector2.up, Vector2.down, Vector2.right, Vector2.left }) { Swipe(direzione); Motore.Esegui(0.5f); }
            EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 960));
            Motore.Esegui(0.6f);
            EventSystem.Rilascia();
            Motore.Esegui(0.5f);
            Assert.Equal(manoSinistra, giocatore.manoSinistra.transform.position);
            Assert.Equal(manoDestra, giocatore.manoDestra.transform.position);
            Assert.Same(livello.spawnPiolo, livello.checkpointAttuale);

            Tap(destra);
            Assert.True(boss.manoDestra.Bersagliato);
        }

        [Fact]
        public void IlTappoDellaManoBloccaIlLanciaRazziCheSIngorgaEsplodeESiStappaAFineOrologio()
        {
            AvviaBoss();
            boss.CPU = false;
            LanciaRazzi lanciaRazzi = giocatore.controllerLanciaRazzi.lanciaRazziDestra;

            boss.manoDestra.Tappa(false);
            Assert.True(lanciaRazzi.isTappato);
            Assert.True(giocatore.manoDestra.manoGrafica.orologio.orologio.activeSelf);

            // A shot into the cap does not leave: the launcher jams and explodes at the end of the jam.
            Tap(destra);
            Assert.False(boss.manoDestra.Bersagliato);
            Assert.True(lanciaRazzi.isIngorgato);
            Motore.Esegui(2.2f);
            Assert.False(lanciaRazzi.isIngorgato);
            Assert.True(giocatore.controllerLanciaRazzi.particellaEsplosione.isPlaying);

            // The watch's countdown ends in the uncap, and the launcher fires again.
            Assert.True(Motore.EseguiFinche(() => !lanciaRazzi.isTappato, 3f));
            Tap(destra);
            Assert.True(boss.manoDestra.Bersagliato);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void ColpendoLeDueManiFinoAllaMorteSiVince()
        {
            // The hands choose their actions at random (a plug can cap a launcher for seconds): a fixed
            // seed plays the same fight at every run, one where the right hand dies while its next action
            // waits for the player to respawn.
            Random.InitState(3);
            AvviaBoss();
            int vitaIniziale = boss.manoDestra.vita;
            Assert.True(vitaIniziale > 0);

            // Each missile that lands on a hand takes one life (one that meets a meteor first breaks it);
            // the energy-sphere tutorial that shows at each hit closes at the next tap. The meteors that
            // land kill the player, who is back after the countdown.
            foreach ((ManoBoss mano, float x) in new[] { (boss.manoDestra, destra), (boss.manoSinistra, sinistra) })
            {
                for (int i = 0; i < 240 && !mano.isMorto; i++)
                {
                    Tap(x);
                    Motore.Esegui(0.5f);
                    // The dead right hand throws no more meteors while the left one fights on.
                    Assert.False(mano == boss.manoSinistra && System.Array.Exists(boss.manoDestra.listaProiettili, p => p.attivo));
                }
                Assert.True(mano.isMorto);
                Assert.True(mano.vita <= 0);
            }

            Assert.True(Motore.EseguiFinche(() => giocatore.vinto, 5f));
            Assert.True(livello.menuPostStory.gameObject.activeSelf);
            Assert.True(controller.salvataggio.listaProgressoLivelli[controller.GetNumeroLivello(livello.livello)].isDone);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void LaMeteoraCheArrivaUccideIlGiocatoreELoScontroAspettaCheRinasca()
        {
            Random.InitState(1);
            AvviaBoss();

            // No shot: the hands' meteors fly at the player's hands until one lands.
            Assert.True(Motore.EseguiFinche(() => giocatore.isMorto, 30f));
            Motore.Esegui(0.2f);
            Assert.Equal(1, livello.morti);
            Assert.False(giocatore.vinto);
            Assert.False(boss.manoDestra.isMorto || boss.manoSinistra.isMorto);

            // While he respawns the fight stops: the meteors in flight land and no other is fired until the
            // countdown ends, which finds him alive; then the fight goes on to the next death.
            ProiettileBoss[] meteore = boss.GetComponentsInChildren<ProiettileBoss>(true);
            Assert.True(Motore.EseguiFinche(() => !System.Array.Exists(meteore, m => m.attivo), 2f));
            Assert.True(Motore.EseguiFinche(() => livello.partitaIniziata || System.Array.Exists(meteore, m => m.attivo), 10f));
            Assert.True(livello.partitaIniziata);
            Motore.Passo();
            Assert.False(giocatore.isMorto);
            Assert.True(giocatore.canTap);
            Assert.Equal(1, livello.morti);
            Assert.True(Motore.EseguiFinche(() => giocatore.isMorto, 30f));
        }

        [Fact]
        public void LOrologioEsplosivoTicchettaAccendeLaMicciaEFinisceInEsplosione()
        {
            AvviaBoss();
            OrologioDaPolso orologio = giocatore.manoDestra.manoGrafica.orologio;

            giocatore.manoDestra.manoGrafica.AttivaOrologio(TipoMano.Destra, TipoOrologio.Esplosivo);
            Assert.True(orologio.orologio.activeSelf);
            Assert.True(orologio.esplosiviOrologio.activeSelf);
            Assert.True(orologio.miccia.isPlaying);
            Assert.Equal("3", orologio.scrittaSecondi.text);

            // A watch in use is not started again.
            giocatore.manoDestra.manoGrafica.AttivaOrologio(TipoMano.Destra, TipoOrologio.Cronometro, "X");
            Assert.Equal("3", orologio.scrittaSecondi.text);

            Motore.Esegui(1.05f);
            Assert.Equal("2", orologio.scrittaSecondi.text);
            Motore.Esegui(2f);
            Assert.Equal("0", orologio.scrittaSecondi.text);
            Assert.False(orologio.orologio.activeSelf);
            Assert.False(orologio.miccia.isPlaying);
            Assert.False(orologio.esplosiviOrologio.activeSelf);
            Assert.True(orologio.lanciaRazzi.particellaEsplosione.isPlaying);
        }
    }
}
