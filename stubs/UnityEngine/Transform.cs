// Stand-in for Unity's Transform (UnityEngine CoreModule): a real parent/child hierarchy with local and
// world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform genitore;
        internal readonly List<Transform> figli = new List<Transform>();
        Vector3 posizioneLocale;
        Quaternion rotazioneLocale = Quaternion.identity;
        Vector3 scalaLocale = Vector3.one;

        public bool hasChanged { get; set; }

        internal void SostituisciCon(Transform nuova)
        {
            nuova.Collega(gameObject);
            nuova.genitore = genitore;
            nuova.posizioneLocale = posizioneLocale;
            nuova.rotazioneLocale = rotazioneLocale;
            nuova.scalaLocale = scalaLocale;
            nuova.figli.AddRange(figli);
            foreach (Transform f in figli) f.genitore = nuova;
            if (genitore != null) genitore.figli[genitore.figli.IndexOf(this)] = nuova;
            distrutto = true;
        }

        public Transform parent { get { return genitore; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.genitore) if (t == this) return;
            bool prima = gameObject.activeInHierarchy;
            Vector3 pos = position, scala = lossyScale;
            Quaternion rot = rotation;
            genitore?.figli.Remove(this);
            genitore = p;
            p?.figli.Add(this);
            if (p != null && p.gameObject.nonDistruggere) gameObject.nonDistruggere = true;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(s.x == 0 ? 0 : scala.x / s.x, s.y == 0 ? 0 : scala.y / s.y, s.z == 0 ? 0 : scala.z / s.z);
            }
            hasChanged = true;
            Motore.CambioAttivazione(gameObject, prima);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        public Vector3 localPosition { get { return posizioneLocale; } set { posizioneLocale = value; hasChanged = true; } }
        public Quaternion localRotation { get { return rotazioneLocale; } set { rotazioneLocale = value; hasChanged = true; } }
        public Vector3 localScale { get { return scalaLocale; } set { scalaLocale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return rotazioneLocale.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return genitore == null ? posizioneLocale : genitore.TransformPoint(posizioneLocale); }
            set { localPosition = genitore == null ? value : genitore.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return genitore == null ? rotazioneLocale : genitore.rotation * rotazioneLocale; }
            set { localRotation = genitore == null ? value : Quaternion.Inverse(genitore.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return genitore == null ? scalaLocale : Vector3.Scale(genitore.lossyScale, scalaLocale); } }

        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = rotazioneLocale * Vector3.Scale(scalaLocale, p) + posizioneLocale;
            return genitore == null ? v : genitore.TransformPoint(v);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = genitore == null ? p : genitore.InverseTransformPoint(p);
            return Dividi(Quaternion.Inverse(rotazioneLocale) * (l - posizioneLocale), scalaLocale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
        public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

        static Vector3 Dividi(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public int childCount { get { return figli.Count; } }
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException for a child index out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return figli[index]; }
        public Transform root { get { return genitore == null ? this : genitore.root; } }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.genitore) if (t == p) return true; return false; }
        public int GetSiblingIndex() { return genitore == null ? Motore.oggetti.Where(g => g.transform.genitore == null).ToList().IndexOf(gameObject) : genitore.figli.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root object's call is ignored here, unlike Unity, which reorders root objects
            // among the scene's roots.
            if (genitore == null) return;
            genitore.figli.Remove(this);
            genitore.figli.Insert(Mathf.Clamp(index, 0, genitore.figli.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void DetachChildren() { foreach (Transform f in figli.ToList()) f.SetParent(null); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string parte in n.Split('/'))
            {
                t = t.figli.FirstOrDefault(f => f.name == parte);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Enumeration runs over a snapshot of the children, so reparenting or destroying children
        /// inside a foreach skips none. Unity walks the live child list by index, where removing
        /// children during the loop can skip some.
        /// </summary>
        public IEnumerator GetEnumerator() { return figli.ToList().GetEnumerator(); }
    }
}
