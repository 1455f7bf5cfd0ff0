using System.Linq;
using Avvio;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>
    /// The rung types of a story level that the deaths of LivelloStoryTest leave out: each one grabbed by the
    /// player's climb in the level the start loads, and doing what its module says.
    /// </summary>
    public class LivelloPioliTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;

        /// <summary>The start straight into the first story level; mappa, if given, replaces the level's rungs.</summary>
        void AvviaLivello(DatiPiolo[] mappa = null)
        {
            Scena.Prepara();
            if (mappa != null) Resources.Load<Livello>("Asset_Livelli_OrdineCorretto/01/Livello_1").mappa = mappa;
            controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            Motore.Passo();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
        }

        void SwipeSu()
        {
            Swipe(Vector2.up);
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        float Piolo(int indice) { return livello.pioli[indice].transform.position.y; }

        /// <summary>Two climbs: the left hand on rung 2, the right one on rung 3, of the type given.</summary>
        Piolo PrendiPiolo3(DatiPiolo dati)
        {
            SwipeSu();
            livello.pioli[3].Inizializza(livello, dati);
            SwipeSu();
            Assert.Same(livello.pioli[3], giocatore.manoDestra.pioloCorrente);
            return livello.pioli[3];
        }

        [Theory]
        [InlineData(TipoPiolo.Mezzo)]
        [InlineData(TipoPiolo.Mobile)]
        [InlineData(TipoPiolo.Invertito)]
        [InlineData(TipoPiolo.Teletrasporto)]
        [InlineData(TipoPiolo.Salterino)]
        [InlineData(TipoPiolo.Ghost)]
        public void IPioliSuCuiSiPuoStareFannoIlLoroEffettoELaSalitaContinua(TipoPiolo tipo)
        {
            AvviaLivello();
            Piolo piolo = PrendiPiolo3(new DatiPiolo { tipo = tipo, lato = DatiPiolo.Lato.Destra });
            Motore.Esegui(1f);
            Assert.False(giocatore.isMorto);

            switch (tipo)
            {
                case TipoPiolo.Mezzo:
                    // The half rung's block goes to the side the data names.
                    Assert.Equal(0.002f, piolo.moduloMezzo.blocco.localPosition.x, 4);
                    break;
                case TipoPiolo.Invertito:
                    Assert.True(piolo.moduloInvertito.particella.isPlaying);
                    break;
                case TipoPiolo.Teletrasporto:
                    // No points on the rung: the hands shrink away and come back on the same rungs.
                    Assert.Equal(Vector3.one, giocatore.transform.GetChild(0).localScale);
                    Assert.Equal(Piolo(3), giocatore.manoDestra.transform.position.y, 3);
                    break;
                case TipoPiolo.Ghost:
                    // Within its distanzaComparsa of the player the ghost rung appears, its pieces on their side; a far one not yet.
                    Assert.True(piolo.moduloGhost.apparso);
                    Assert.True(piolo.moduloGhost.particella.isPlaying);
                    Assert.Equal(-0.004f, piolo.moduloGhost.pezzoDestra.transform.localPosition.x, 4);
                    livello.pioli[9].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Ghost });
                    livello.pioli[9].Inizializza(livello);    // Again without data: the rung keeps its own.
                    Motore.Passo();
                    Assert.False(livello.pioli[9].moduloGhost.apparso);
                    break;
                case TipoPiolo.Salterino:
                    // The jumper throws the player on with no command: the lower hand jumps past the other.
                    Assert.Equal(Piolo(4), giocatore.manoSinistra.transform.position.y, 3);
                    Assert.Same(livello.pioli[4], giocatore.manoSinistra.pioloCorrente);
                    break;
            }

            SwipeSu();
            SwipeSu();
            Assert.False(giocatore.isMorto);
            Assert.True(giocatore.PrendiManoPiuInBasso().transform.position.y > Piolo(3));
            if (tipo == TipoPiolo.Mobile)
            {
                // Let go by its last hand, the moving rung stops and its plungers sit on the rung's side.
                Assert.Empty(piolo.maniSulPiolo);
                Assert.False(piolo.moduloMobile.bloccato);
                Assert.False(piolo.moduloMobile.stantuffoDX.scriptMovimentoPiolo.isPlaying);
                Assert.Equal(0.002f, piolo.moduloMobile.stantuffoSX.blocco.localPosition.x, 4);
            }
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void IlPioloSpezzatoSiRompeSottoLaManoCheCade()
        {
            AvviaLivello();
            Piolo piolo = PrendiPiolo3(new DatiPiolo { tipo = TipoPiolo.Spezzato });
            Assert.Null(piolo.moduloSpezzato.pezzoDaRompere.transform.parent);
            Assert.False(giocatore.isMorto);

            Assert.True(Motore.EseguiFinche(() => giocatore.isMorto, 3f));
            Assert.True(piolo == null);
            Motore.Esegui(0.2f);
            Assert.Equal(1, livello.morti);
        }

        [Fact]
        public void IlPioloRazzoEsplodeEFaVolareLeManiInAlto()
        {
            DatiPiolo[] mappa = Enumerable.Range(0, Costanti.distanzaRazzo + 6).Select(i => new DatiPiolo { tipo = TipoPiolo.Normale }).ToArray();
            mappa[3].tipo = TipoPiolo.Razzo;
            AvviaLivello(mappa);
            Piolo razzo = PrendiPiolo3(mappa[3]);
            Assert.True(razzo.moduloRazzo.isCountdownAttivo);
            Assert.False(razzo.moduloRazzo.esploso);

            Assert.True(Motore.EseguiFinche(() => razzo.moduloRazzo.esploso, 2f));
            Assert.Contains(HapticTypes.Failure, MMVibrationManager.Registro);
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 3f));
            Motore.Esegui(0.1f);

            Assert.False(giocatore.isMorto);
            Assert.Same(livello.pioli[3 + Costanti.distanzaRazzo], giocatore.manoDestra.pioloCorrente);
            Assert.Same(livello.pioli[2 + Costanti.distanzaRazzo], giocatore.manoSinistra.pioloCorrente);
            Assert.Equal(0, Motore.Errori);
        }

        [Fact]
        public void UnaManoAdAltezzaZeroNonEPresaPerMortaELeMosseVibrano()
        {
            AvviaLivello();
            int vibrazioni = MMVibrationManager.Registro.Count(h => h == HapticTypes.LightImpact);
            SwipeSu();
            Assert.True(MMVibrationManager.Registro.Count(h => h == HapticTypes.LightImpact) > vibrazioni);

            giocatore.manoSinistra.transform.position = Vector3.zero;
            giocatore.manoDestra.transform.position = new Vector3(0f, Costanti.distanzaPioliY, 0f);
            Assert.Same(giocatore.manoSinistra, giocatore.PrendiManoPiuInBasso());
            Assert.Same(giocatore.manoDestra, giocatore.PrendiManoPiuInAlto());
        }
    }
}
