using Avvio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;
namespace Gioco.Tests {
public class BossDbgTest : TestMotore {
  readonly ITestOutputHelper o; public BossDbgTest(ITestOutputHelper o){this.o=o;}
  [Fact] public void Dbg(){
    Scena.Prepara();
    var controller = Scena.CostruisciPrimaScena();
    controller.impostazioniDebug.saltaIntroAStoria = true;
    Assert.True(Motore.EseguiFinche(() => GameObject.Find("ControllerLivello") != null, 5f));
    Motore.Esegui(0.5f);
    controller.CaricaLivelloInRam("Livello_3");
    Assert.True(Motore.EseguiFinche(() => Object.FindObjectOfType<Boss>() != null, 5f));
    var livello = Object.FindObjectOfType<ControllerLivello>(); var g=livello.giocatore; var boss=Object.FindObjectOfType<Boss>();
    Assert.True(Motore.EseguiFinche(() => g.canTap && boss.controllerLivello != null, 6f));
    var orologio = boss.manoDestra.manoGrafica.orologio;
    for (int i=0;i<60;i++){ Motore.Esegui(0.1f); o.WriteLine("t="+Time.time+" dial="+orologio.orologio.activeSelf+" txt="+orologio.scrittaSecondi.text+" go="+orologio.gameObject.activeInHierarchy+" err="+Motore.Errori);}
    var cam = g.controllerCamera.telecamera;
    o.WriteLine("cam="+cam.transform.position+" fwd="+cam.transform.forward+" canTap="+g.canTap+" spara="+g.mosseConsentite.sparaDestra+" init="+g.controllerLanciaRazzi.inizializzato);
    var ray = cam.ViewportPointToRay(new Vector3(0.75f,0.5f,0));
    o.WriteLine("ray "+ray.origin+" "+ray.direction+" hit="+Physics.Raycast(ray, out RaycastHit h)+" "+(h.collider!=null?h.collider.name:"-")+" manoBoss="+boss.manoDestra.transform.position+" "+h.point);
  }
}}
