// Stand-in for DOTween (DG.Tweening): a small real tweener, only the members the game calls. Tweens move their
// value over scaled game time with the easing formulas or an AnimationCurve, advanced each frame (from the frame
// after their creation) by a hidden MonoBehaviour on a DontDestroyOnLoad GameObject made on first use; Motore.Azzera clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Easing of a tween; Unset means the default, OutQuad.</summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InQuad, OutQuad, OutBack }

    /// <summary>A running animation of one value: timing, easing, callbacks.</summary>
    public abstract class Tween
    {
        internal object id;
        internal object bersaglio;
        internal float durata, trascorso;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curva;
        internal bool autoKill = true, inPausa, completato, ucciso, avviato;
        internal int frameFermo;
        internal TweenCallback onComplete;

        /// <summary>Takes the start value from the target (once, when the tween first runs).</summary>
        internal abstract void Avvia();

        /// <summary>Sets the target to the value at the eased fraction k of the way.</summary>
        internal abstract void Applica(float k);

        internal float Valuta(float t)
        {
            if (curva != null) return curva.Evaluate(curva.length > 0 ? t * curva[curva.length - 1].time : t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InQuad: return t * t;
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                default: return 1f - (1f - t) * (1f - t); // OutQuad
            }
        }

        /// <summary>One frame of the tween: startup, progress, completion.</summary>
        internal void Avanza(float dt)
        {
            if (ucciso || inPausa || completato || frameFermo == Time.frameCount) return;
            if (bersaglio is UnityEngine.Object o && !o) { ucciso = true; return; }
            if (!avviato) { Avvia(); avviato = true; }
            trascorso += dt;
            float t = durata <= 0f ? 1f : Mathf.Clamp01(trascorso / durata);
            Applica(Valuta(t));
            if (t < 1f) return;
            completato = true;
            if (autoKill) ucciso = true;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Back to the start value, to be played again from the next frame.</summary>
        internal void Riavvolgi()
        {
            trascorso = 0f;
            completato = false;
            frameFermo = Time.frameCount;
            if (avviato) Applica(Valuta(0f));
        }
    }

    /// <summary>A tween that animates one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>New start and end (and duration if positive); the tween is rewound to the new start without being paused.</summary>
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);
    }

    /// <summary>A tweener of a value of type T, read and written through a getter and a setter.</summary>
    sealed class TweenerDi<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> interpola;
        T inizio, fine;

        internal TweenerDi(object bersaglio, Func<T> getter, Action<T> setter, T fine, float durata, Func<T, T, float, T> interpola)
        {
            this.bersaglio = bersaglio;
            this.getter = getter;
            this.setter = setter;
            this.fine = fine;
            this.durata = durata;
            this.interpola = interpola;
            frameFermo = Time.frameCount;
            RegistroTween.Aggiungi(this);
        }

        internal override void Avvia() { inizio = getter(); }

        internal override void Applica(float k)
        {
            if (bersaglio is UnityEngine.Object o && !o) return;
            setter(interpola(inizio, fine, k));
        }

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
        {
            if (ucciso) return this;
            if (!Converti(newStartValue, default, out T nuovoInizio) || !Converti(newEndValue, nuovoInizio, out T nuovaFine))
            {
                Debug.LogWarning("DOTween ChangeValues: the values given are not of type " + typeof(T).Name);
                return this;
            }
            inizio = nuovoInizio;
            fine = nuovaFine;
            avviato = true;
            if (newDuration > 0f) durata = newDuration;
            Riavvolgi();
            return this;
        }

        /// <summary>Takes a value of type T; a Vector2 given for a Vector3 keeps the z of the reference.</summary>
        static bool Converti(object v, T riferimento, out T risultato)
        {
            risultato = default;
            if (v is T t) { risultato = t; return true; }
            if (v is Vector2 v2 && riferimento is Vector3 r3) { risultato = (T)(object)new Vector3(v2.x, v2.y, r3.z); return true; }
            if (v is IConvertible && typeof(T) == typeof(float)) { risultato = (T)(object)Convert.ToSingle(v); return true; }
            return false;
        }
    }

    /// <summary>The list of live tweens and the hidden object whose Update advances them.</summary>
    static class RegistroTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Esecutore esecutore;

        static RegistroTween() { Motore.RegistraAzzeramento(() => { tweens.Clear(); esecutore = null; }); }

        internal static void Aggiungi(Tween t)
        {
            if (esecutore == null)
            {
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                esecutore = go.AddComponent<Esecutore>();
            }
            tweens.Add(t);
        }

        internal static void Avanza(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Avanza(dt);
            tweens.RemoveAll(t => t.ucciso);
        }

        sealed class Esecutore : MonoBehaviour
        {
            void Update() { Avanza(Time.deltaTime); }
        }
    }

    /// <summary>Settings chained on a tween as it is made.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            t.curva = null;
            return t;
        }

        /// <summary>Eases with a curve, read over its own time span (0 to its last key).</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curva = animCurve;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            t.id = objectId;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>Controls on a tween already made.</summary>
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.inPausa = true;
            return t;
        }

        /// <summary>Rewinds to the start value and plays again, even if paused or complete.</summary>
        public static void Restart(this Tween t)
        {
            if (t.ucciso) return;
            t.Riavvolgi();
            t.inPausa = false;
        }

        public static bool IsPlaying(this Tween t) { return !t.ucciso && !t.inPausa && !t.completato; }
    }

    /// <summary>Tweens of a Transform's position and rotation.</summary>
    public static class ShortcutExtensions
    {
        static Vector3 Arrotonda(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        static Func<Vector3, Vector3, float, Vector3> Lineare(bool snapping)
        {
            return (a, b, k) => snapping ? Arrotonda(Vector3.LerpUnclamped(a, b, k)) : Vector3.LerpUnclamped(a, b, k);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerDi<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Lineare(snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TweenerDi<float>(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = snapping ? Mathf.Round(y) : y;
                target.position = p;
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerDi<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lineare(snapping));
        }

        /// <summary>Turns the local rotation to the given Euler angles along the shortest way.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerDi<Quaternion>(target, () => target.localRotation, q => target.localRotation = q, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped);
        }
    }
}
