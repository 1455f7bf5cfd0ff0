// STAGED: needs Controller.cs in the real build.
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Gioco.Tests
{
    public class AdManagerTest : TestMotore
    {
        static AdManager Crea(bool pubblicitaRimosse)
        {
            Controller controller = new GameObject("Controller").AddComponent<Controller>();
            controller.enabled = false;
            controller.salvataggio = new Controller.SalvataggioClimbTheLadder { pubblicitaRimosse = pubblicitaRimosse };
            AdManager ad = new GameObject("AD manager").AddComponent<AdManager>();
            Motore.EseguiFinche(() => Advertisement.isInitialized, 2f);
            return ad;
        }

        [Fact]
        public void InterstitialEntroIlLimiteDiSessione()
        {
            AdManager ad = Crea(false);
            ad.adMassimiInUnaSessione = 1;
            ad.ShowAd();
            Motore.Esegui(2f);
            ad.ShowAd();
            Motore.Esegui(2f);
            Assert.Single(Advertisement.AnnunciMostrati);
        }

        [Fact]
        public void NessunInterstitialDopoRimuoviAds()
        {
            AdManager ad = Crea(true);
            ad.ShowAd();
            Motore.Esegui(2f);
            Assert.Empty(Advertisement.AnnunciMostrati);
        }

        [Fact]
        public void IlRewardedRispondeSempreUnaVolta()
        {
            AdManager ad = Crea(false);
            int successi = 0, fallimenti = 0;
            ad.ShowRewardedAd(() => successi++, () => fallimenti++);
            Motore.Esegui(2f);
            Advertisement.EsitoProssimoAnnuncio = ShowResult.Failed;
            ad.ShowRewardedAd(() => successi++, () => fallimenti++);
            Motore.Esegui(2f);
            ad.rewardedAdMassimiInUnaSessione = 2;
            ad.ShowRewardedAd(() => successi++, () => fallimenti++);
            Assert.Equal(1, successi);
            Assert.Equal(2, fallimenti);
        }
    }
}
