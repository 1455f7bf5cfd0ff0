using System;
using System.IO;
using System.Runtime.CompilerServices;
using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gioco.Tests
{
    /// <summary>
    /// Base of every test: the engine stand-in and the game's singletons are static, so each test starts from
    /// an empty loop, time zero and a data folder of its own.
    /// </summary>
    public abstract class TestMotore : IDisposable
    {
        protected readonly string cartellaDati;

        static string CartellaRisorse([CallerFilePath] string questoFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(questoFile), "..", "..", "Resources"));
        }

        protected TestMotore()
        {
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", CartellaRisorse());
            cartellaDati = Path.Combine(Path.GetTempPath(), "gioco-test-" + Guid.NewGuid().ToString("N"), "dati");
            Directory.CreateDirectory(cartellaDati);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", cartellaDati);
            Motore.Azzera();
        }

        public virtual void Dispose()
        {
            Motore.Azzera();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(Path.GetDirectoryName(cartellaDati), true); } catch (IOException) { }
        }

        /// <summary>The start up to the menu scene it changes to; the Controller of the first scene comes out.</summary>
        protected static ControllerMenu AvviaFinoAlMenu(out Controller controller)
        {
            Scena.Prepara();
            controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            return GameObject.Find("ControllerMenu").GetComponent<ControllerMenu>();
        }

        /// <summary>The start up to the main menu, then the player's swipe and tap on the card that opens that menu.</summary>
        protected static MenuInterfaccia ApriDalMenuPrincipale(TipoMenu destinazione, out Controller controller)
        {
            ControllerMenu controllerMenu = AvviaFinoAlMenu(out controller);
            Motore.Esegui(0.2f);
            MenuMain main = (MenuMain)controllerMenu.PrendiMenu(TipoMenu.Main);
            ScorriETocca(main.carosello, main.datiSchedeCarosello.FindIndex(d => d.destinazione == destinazione));
            Motore.Esegui(1f);
            return controllerMenu.PrendiMenu(destinazione);
        }

        /// <summary>A finger's drag of a slider by that many pixels along it.</summary>
        protected static void TrascinaCursore(UnityEngine.UI.Slider cursore, float pixel)
        {
            EventSystem.Premi(cursore.gameObject, new Vector2(540, 900), 0);
            Motore.Passo();
            EventSystem.Trascina(new Vector2(540 + pixel, 900), 0);
            Motore.Passo();
            EventSystem.Rilascia(0);
        }

        /// <summary>
        /// The player's finger on a carousel's touch area: short swipes, one card at a time, until the card at that index
        /// is in focus, then a tap on that card.
        /// </summary>
        protected static void ScorriETocca(GestoreCarosello carosello, int indice)
        {
            Scorri(carosello, indice);
            Assert.True(EventSystem.Clicca(carosello.listaSchede[indice].GetComponentInChildren<Bottone>().gameObject, new Vector2(540, 900), 0));
            Motore.Esegui(0.5f);
        }

        /// <summary>Short swipes on a carousel's touch area, one card at a time, until the card at that index is in focus.</summary>
        protected static void Scorri(GestoreCarosello carosello, int indice)
        {
            GameObject area = carosello.transform.Find("AreaTocco").gameObject;
            for (int i = 0; i < 20 && carosello.numeroInFocus != indice; i++)
            {
                float verso = indice > carosello.numeroInFocus ? -1f : 1f;
                EventSystem.Premi(area, new Vector2(540, 900), 0);
                for (int passo = 1; passo <= 10; passo++)
                {
                    Motore.Passo();
                    EventSystem.Trascina(new Vector2(540 + verso * 42 * passo, 900), 0);
                }
                Motore.Passo();
                EventSystem.Rilascia(0);
                Motore.Esegui(carosello.durataInerzia + 0.2f);
            }
            Assert.Equal(indice, carosello.numeroInFocus);
        }

        /// <summary>Swipes up, each time until the hands have landed, until the higher hand is on the level's last rung.</summary>
        protected static void SaliInCima(ControllerLivello livello)
        {
            Giocatore giocatore = livello.giocatore;
            while (giocatore.PrendiManoPiuInAlto().transform.position.y < livello.pioli[livello.pioli.Length - 1].transform.position.y - 0.01f)
            {
                Swipe(Vector2.up);
                Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
                Motore.Esegui(0.05f);
            }
        }

        /// <summary>A finger held on the level's input area; at the top it hangs the lower hand on the last rung too.</summary>
        protected static void PressioneLunga()
        {
            EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 500));
            Motore.Esegui(0.6f);
            EventSystem.Rilascia();
        }

        /// <summary>A finger swiping on the level's input area (the "InputGiocatore" Touchable).</summary>
        protected static void Swipe(Vector2 direzione)
        {
            EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Trascina(new Vector2(500, 500) + direzione * 200);
            Motore.Passo();
            EventSystem.Rilascia();
        }
    }
}
