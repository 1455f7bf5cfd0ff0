/*
 * Sends pointer, keyboard and scroll events through the EventSystem and Input helpers to buttons
 * and touch surfaces, and counts the callbacks each one fires. Listeners capture the counters, and
 * the loop is stepped wherever timing matters: long press thresholds, animation slots, repeated
 * taps and gestures that span frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Gioco.Tests
{
    /// <summary>Input: the pointer events reach Bottone and Touchable, which turn them into taps, long presses, cancels, swipes and gestures.</summary>
    public class InputMenuTest : TestMotore
    {
        /// <summary>
        /// Builds an active, interactive button under an optional parent. The tap counter is an
        /// array so the listener and the caller share one cell, and a step lets the button start
        /// before any event arrives.
        /// </summary>
        static Bottone NuovoBottone(string nome, int[] tap, Transform genitore = null)
        {
            var go = new GameObject(nome, typeof(RectTransform));
            if (genitore != null) go.transform.SetParent(genitore);
            Bottone bottone = go.AddComponent<Bottone>();
            bottone.Attiva();
            bottone.AttivaInterazione();
            bottone.callback.onTap.AddRuntimeListener(() => tap[0]++);
            Motore.Passo();
            return bottone;
        }

        [Fact]
        public void IlTapArrivaAlBottoneEIlTrascinamentoLoAnnulla()
        {
            int[] tap = { 0 };
            Bottone bottone = NuovoBottone("Bottone", tap);
            int premuto = 0, annullato = 0;
            bottone.callback.onPress.AddRuntimeListener(() => premuto++);
            bottone.callback.onExit.AddRuntimeListener(() => annullato++);

            // A click is a press and a release at one point, and gives one tap.
            EventSystem.Clicca(bottone.gameObject, new Vector2(10, 10));
            Assert.Equal(1, tap[0]);

            // Dragging 70 px away before the release cancels the press: onExit fires and no new
            // tap comes, while onPress counts both the click and this press.
            EventSystem.Premi(bottone.gameObject, new Vector2(10, 10));
            EventSystem.Trascina(new Vector2(80, 10));
            EventSystem.Rilascia();
            Assert.Equal(2, premuto);
            Assert.Equal(1, annullato);
            Assert.Equal(1, tap[0]);
        }

        [Fact]
        public void IlLongPressScattaUnaVoltaDopoLaSogliaESenzaTap()
        {
            int[] tap = { 0 };
            Bottone bottone = NuovoBottone("Bottone", tap);
            // Held for 0.3 s, below the 0.5 s threshold, there is no long press yet; at 1.3 s in
            // all it has fired once.
            bottone.sogliaLongPress = 0.5f;
            int lungo = 0, rilasciato = 0;
            bottone.callback.onLongPress.AddRuntimeListener(() => lungo++);
            bottone.callback.onRelease.AddRuntimeListener(() => rilasciato++);
            EventSystem.Premi(bottone.gameObject, Vector2.zero);
            Motore.Esegui(0.3f);
            Assert.Equal(0, lungo);
            Motore.Esegui(1f);
            EventSystem.Rilascia();
            Assert.Equal(1, lungo);
            // The held press ends in a release, not in a tap.
            Assert.Equal(1, rilasciato);
            Assert.Equal(0, tap[0]);
            EventSystem.Clicca(bottone.gameObject, Vector2.zero);
            Assert.Equal(1, tap[0]);
        }

        [Fact]
        public void AttivaEDisattivaChiamanoIlLoroEvento()
        {
            Bottone bottone = NuovoBottone("Bottone", new int[1]);
            int attivato = 0, disattivato = 0;
            bottone.callback.onAttiva.AddRuntimeListener(() => attivato++);
            bottone.callback.onDisattiva.AddRuntimeListener(() => disattivato++);
            // Two deactivations fire onDisattiva once, and the activation that follows fires
            // onAttiva once.
            bottone.Disattiva();
            bottone.Disattiva();
            bottone.Attiva();
            Assert.Equal(1, disattivato);
            Assert.Equal(1, attivato);
        }

        [Fact]
        public void OgniCanaleDellElementoDuraIlSuoTempo()
        {
            Bottone bottone = NuovoBottone("Bottone", new int[1]);
            var figlio = new GameObject("Icona", typeof(RectTransform));
            figlio.transform.SetParent(bottone.transform);
            figlio.transform.localPosition = new Vector3(10, 0, 0);
            // Only the movement is on: its press slot lasts 1 s and ends at twice the start position.
            ParametriAnimazione Slot(float durata) => new ParametriAnimazione { durata = durata, curva = AnimationCurve.Linear(0, 0, 1, 2) };
            bottone.AggiungiElementoRuntime(new Bottone.Elemento
            {
                gameObject = figlio, MOVIMENTO = true,
                scala = new Bottone.Elemento.Scala { onPress = Slot(0) },
                movimento = new Bottone.Elemento.Movimento { onPress = Slot(1) },
                rotazione = new Bottone.Elemento.Rotazione { onPress = Slot(0) },
                colore = new Bottone.Elemento.Colore { onPress = Slot(0) },
            });

            EventSystem.Premi(bottone.gameObject, Vector2.zero);
            Motore.Esegui(0.3f);
            // At 0.3 s into the one-second slot, x must lie partway from 10, between 11 and 19;
            // once the slot is over it is 20 to three decimals.
            Assert.InRange(figlio.transform.localPosition.x, 11f, 19f);
            Motore.Esegui(1f);
            Assert.Equal(20f, figlio.transform.localPosition.x, 3);
        }

        [Fact]
        public void DopoUnoScrollIlBottoneNellaListaRispondeAlTapSeguente()
        {
            var lista = new GameObject("Lista", typeof(RectTransform));
            ScrollRect scroll = lista.AddComponent<ScrollRect>();
            var altraLista = new GameObject("AltraLista", typeof(RectTransform)).AddComponent<ScrollRect>();
            int[] tap = { 0 };
            Bottone bottone = NuovoBottone("Bottone", tap, lista.transform);

            // A scroll of another list does not touch the button; one of its own cancels only that press.
            altraLista.onValueChanged.Invoke(Vector2.one);
            EventSystem.Clicca(bottone.gameObject, Vector2.zero);
            Assert.Equal(1, tap[0]);
            EventSystem.Premi(bottone.gameObject, Vector2.zero);
            // The list's own scroll arrives during the press, so the release gives no tap.
            scroll.onValueChanged.Invoke(Vector2.one);
            EventSystem.Rilascia();
            Assert.Equal(1, tap[0]);
            EventSystem.Clicca(bottone.gameObject, Vector2.zero);
            Assert.Equal(2, tap[0]);
        }

        [Fact]
        public void IlTouchableRiconosceTapDoppioTapSwipeEGesture()
        {
            // Touchable needs a camera tagged MainCamera.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            var go = new GameObject("Superficie");
            Touchable touchable = go.AddComponent<Touchable>();
            Bottone bottone = go.AddComponent<Bottone>();
            bottone.Attiva();
            bottone.AttivaInterazione();
            Motore.Passo();
            int tap = 0, doppio = 0, swipe = 0, pinch = 0, tapBottone = 0;
            Direzione direzione = Direzione.Up;
            touchable.eventiTocco.onTap.AddListener(t => tap++);
            touchable.eventiTocco.onDoubleTap.AddListener(t => doppio++);
            touchable.eventiTocco.onSwipe.AddListener(t => { swipe++; direzione = t.direzione; });
            touchable.eventiGesture.onPinchBegin.AddListener(g => pinch++);
            bottone.callback.onTap.AddRuntimeListener(() => tapBottone++);

            // Two clicks 2 px apart, with one step between them, count as two taps and one double
            // tap; the Bottone on the same object gets both taps too.
            EventSystem.Clicca(go, new Vector2(100, 100));
            Motore.Passo();
            EventSystem.Clicca(go, new Vector2(102, 100));
            Assert.Equal(2, tap);
            Assert.Equal(1, doppio);
            Assert.Equal(2, tapBottone);
            Motore.Passo();
            // One step after the touches end, no Tocco component is left on the object.
            Assert.Empty(go.GetComponents<Tocco>());

            // After a second, a press dragged 200 px upward gives one Up swipe and no extra tap.
            Motore.Esegui(1f);
            EventSystem.Premi(go, new Vector2(100, 100));
            Motore.Passo();
            EventSystem.Trascina(new Vector2(100, 300));
            EventSystem.Rilascia();
            Assert.Equal(1, swipe);
            Assert.Equal(Direzione.Up, direzione);
            Assert.Equal(2, tap);

            // Pointers 0 and 1 start 100 px apart; moving pointer 1 to 300 doubles the distance
            // and begins exactly one pinch.
            EventSystem.Premi(go, new Vector2(100, 100), 0);
            EventSystem.Premi(go, new Vector2(200, 100), 1);
            Motore.Passo();
            EventSystem.Trascina(new Vector2(300, 100), 1);
            Motore.Passo();
            Assert.Equal(1, pinch);
            EventSystem.Rilascia(1);
            EventSystem.Rilascia(0);
        }

        [Fact]
        public void IlTastoDellaTastieraChiamaIlSuoEvento()
        {
            var go = new GameObject("Tastiera");
            InputFromKeyboard tastiera = go.AddComponent<InputFromKeyboard>();
            // A Space press reaches the callback within one step.
            tastiera.tasto = KeyCode.Space;
            tastiera.callback = new UnityEngine.Events.UnityEvent();
            int volte = 0;
            tastiera.callback.AddListener(() => volte++);
            Input.PremiTasto(KeyCode.Space);
            Motore.Passo();
            Assert.Equal(1, volte);
        }

        [Fact]
        public void LIntercettatoreSiAttaccaAllaTelecameraESiSpegne()
        {
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            GameObject prefab = Motore.NuovoPrefab("Intercettatore");
            var go = new GameObject("Intercettatore");
            IntercettatoreWorld intercettatore = go.AddComponent<IntercettatoreWorld>();
            intercettatore.prefabIntercettatore = prefab;
            // On its first step the interceptor puts one copy of its prefab under the main camera,
            // and SetInterazione then switches that copy off and on.
            Motore.Passo();
            Assert.Equal(1, camera.transform.childCount);
            GameObject copia = camera.transform.GetChild(0).gameObject;
            intercettatore.SetInterazione(false);
            Assert.False(copia.activeSelf);
            intercettatore.SetInterazione(true);
            Assert.True(copia.activeSelf);
        }
    }
}
