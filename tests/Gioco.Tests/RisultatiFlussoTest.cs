using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Gioco.Tests
{
    public class RisultatiFlussoTest : TestMotore
    {
        Controller controller;
        ControllerLivello livello;
        Giocatore giocatore;

        ControllerMenu Avvia()
        {
            Scena.Prepara();
            controller = Scena.CostruisciPrimaScena();
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerMenu") != null, 5f));
            return GameObject.Find("ControllerMenu").GetComponent<ControllerMenu>();
        }

        void Gioca(ControllerMenu controllerMenu, TipoMenu tipo)
        {
            controllerMenu.CambiaMenu(tipo);
            Motore.Esegui(0.5f);
            EventSystem.Clicca(controllerMenu.PrendiMenu(tipo).transform.Find("Play").gameObject, Vector2.zero);
            Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
            livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            giocatore = livello.giocatore;
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap, 5f));
        }

        void Swipe(Vector2 direzione)
        {
            GameObject schermo = GameObject.Find("InputGiocatore");
            EventSystem.Premi(schermo, new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Trascina(new Vector2(500, 500) + direzione * 200);
            Motore.Passo();
            EventSystem.Rilascia();
            Assert.True(Motore.EseguiFinche(() => giocatore.canTap || giocatore.isMorto, 3f));
            Motore.Esegui(0.05f);
        }

        [Fact]
        public void Sonda()
        {
            ControllerMenu controllerMenu = Avvia();
            Gioca(controllerMenu, TipoMenu.Arcade);
            for (int i = 0; i < livello.pioli.Length; i++) livello.pioli[i].Inizializza(livello, new DatiPiolo { tipo = TipoPiolo.Normale });
            for (int i = 0; i < 3; i++) Swipe(Vector2.up);
            Swipe(Vector2.left);
            Assert.True(Motore.EseguiFinche(() => livello.menuPostArcade.gameObject.activeSelf, 5f));
            Motore.Esegui(1.5f);
            System.Console.WriteLine("ERRORI " + Motore.Errori + " record " + controller.salvataggio.recordArcade);
        }
    }
}
