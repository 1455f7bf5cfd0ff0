/*
 * Each test starts the first scene with PrimaScena.Avvia, moves the engine clock forward with
 * Motore.Esegui, and then checks either the ads recorded in Advertisement.AnnunciMostrati or how
 * many times the success and failure callbacks ran. Timing matters: ads are counted only after the
 * clock has advanced far enough for the Controller's timer or the ad display to run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Ads: the level end arms the interstitial that the Controller's timer shows, the session caps, the rewarded answer.</summary>
    public class AdManagerTest : TestMotore
    {
        /// <summary>
        /// Saving progress for Livello_1 in Story mode counts as ending a level, and that is what
        /// arms the interstitial.
        /// </summary>
        static void FineLivello(Controller controller)
        {
            controller.modalita = Modalita.Story;
            controller.SalvaProgressoLivello(controller.listaLivelli.First(l => l.name == "Livello_1"), 1);
        }

        [Fact]
        public void LaFineLivelloPreparaLInterstitialCheIlTimerMostra()
        {
            Controller controller = PrimaScena.Avvia();
            controller.sogliaInterstitialAd = 1;
            // With the threshold at 1, two seconds pass with no ad shown, because no level has
            // ended yet.
            Motore.Esegui(2f);
            Assert.Empty(Advertisement.AnnunciMostrati);

            FineLivello(controller);
            Motore.Esegui(0.5f);
            Assert.Single(Advertisement.AnnunciMostrati);
            // The count stays at one after three more seconds, so one level end arms only one
            // interstitial.
            Motore.Esegui(3f);
            Assert.Single(Advertisement.AnnunciMostrati);
        }

        [Fact]
        public void InterstitialEntroIlLimiteDiSessione()
        {
            AdManager ad = PrimaScena.Avvia().adManager;
            ad.adMassimiInUnaSessione = 1;
            ad.ShowAd();
            Motore.Esegui(2f);
            ad.ShowAd();
            Motore.Esegui(2f);
            Assert.Single(Advertisement.AnnunciMostrati);
        }

        [Fact]
        public void IlRewardedRispondeSempreUnaVolta()
        {
            Controller controller = PrimaScena.Avvia();
            int successi = 0, fallimenti = 0;
            controller.ShowRewardedAd(() => successi++, () => fallimenti++);
            Motore.Esegui(2f);
            Advertisement.EsitoProssimoAnnuncio = ShowResult.Failed;
            controller.ShowRewardedAd(() => successi++, () => fallimenti++);
            Motore.Esegui(2f);
            controller.adManager.rewardedAdMassimiInUnaSessione = 2;
            // Two rewarded ads have already run and the cap is 2, so this request fails at once;
            // the assertions run with no Motore.Esegui in between.
            controller.ShowRewardedAd(() => successi++, () => fallimenti++);
            Assert.Equal(1, successi);
            Assert.Equal(2, fallimenti);
        }
    }
}
