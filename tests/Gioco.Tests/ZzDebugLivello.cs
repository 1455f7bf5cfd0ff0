using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;
namespace Gioco.Tests
{
    public class ZzDebugLivello : TestMotore
    {
        readonly ITestOutputHelper o;
        public ZzDebugLivello(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Dbg()
        {
            Scena.Prepara();
            Controller controller = Scena.CostruisciPrimaScena();
            controller.impostazioniDebug.saltaIntroAStoria = true;
            Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f);
            var livello = GameObject.Find("ControllerLivello").GetComponent<ControllerLivello>();
            var g = livello.giocatore;
            Motore.Passo();
            Motore.EseguiFinche(() => g.canTap, 6f);
            void S(string t) { o.WriteLine(t + $" L={g.manoSinistra.transform.position.y} R={g.manoDestra.transform.position.y} c={g.centro.position.y} tap={g.canTap} morto={g.isMorto} combo={g.combo} pL={(g.manoSinistra.pioloCorrente ? g.manoSinistra.pioloCorrente.name : "-")} pR={(g.manoDestra.pioloCorrente ? g.manoDestra.pioloCorrente.name : "-")} err={Motore.Errori} t={Time.time}"); }
            S("start");
            for (int k = 0; k < 2; k++) {
            EventSystem.Premi(GameObject.Find("InputGiocatore"), new Vector2(500, 500));
            Motore.Passo();
            EventSystem.Trascina(new Vector2(500, 700));
            Motore.Passo();
            EventSystem.Rilascia();
            S("swiped");
            for (int i = 0; i < 10; i++) { Motore.Passo(); S("t"); }
            }
        }
    }
}
