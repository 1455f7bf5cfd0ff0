/*
 * An editor helper that copies the keyframes of an AnimationCurve into a serializable array of
 * read-only fields, so their exact numbers show in the inspector. The copy is refreshed on every
 * inspector change, when the component is reset, and after the Stampa button logs the wrap modes
 * and a sample value. CaricaCurva replaces the curve with one built from the preset chosen in
 * curvaAnimazione.
 */
using UnityEngine;

public class CurvaAnimazioneEditor : MonoBehaviour
{
    public AnimationCurve curva;
    public KeyframeDebug[] keyframesCurva;

    [System.Serializable]
    public class KeyframeDebug
    {
        [ReadOnly]
        public float time;
        [ReadOnly]
        public float value;
        [ReadOnly]
        public float inTangent;
        [ReadOnly]
        public float outTangent;
        [ReadOnly]
        public float inWeight;
        [ReadOnly]
        public float outWeight;
        [ReadOnly]
        public WeightedMode weightedMode;
    }

    [ButtonInspector(nameof(Stampa), "Stampa")]
    [SerializeField]
    private bool inspector_bottone_11;
    [ButtonInspector(nameof(CaricaCurva), "Carica curva")]
    [SerializeField]
    private bool inspector_bottone_50;

    public TipoCurvaAnimazione curvaAnimazione;

    private void Stampa()
    {
        Debug.Log("WrapMode Pre: " + curva.preWrapMode.ToString());
        Debug.Log("WrapMode Post: " + curva.postWrapMode.ToString());

        Debug.Log("Valore a 0.5: " + curva.Evaluate(0.5f));

        AggiornaListaKeyframe();
    }

    private void AggiornaListaKeyframe()
    {
        // Array.Resize on a null array creates a new one, so this also covers a freshly added
        // component, and entries that survive the resize are reused.
        if (keyframesCurva == null || keyframesCurva.Length != curva.keys.Length)
            System.Array.Resize(ref keyframesCurva, curva.keys.Length);

        for (int i = 0; i < curva.keys.Length; i++)
        {
            Keyframe keyframe = curva.keys[i];

            // Growing the array leaves the new slots null, so they are created here before their
            // fields are written.
            if (keyframesCurva[i] == null)
                keyframesCurva[i] = new KeyframeDebug();

            keyframesCurva[i].time = keyframe.time;
            keyframesCurva[i].value = keyframe.value;
            keyframesCurva[i].inTangent = keyframe.inTangent;
            keyframesCurva[i].outTangent = keyframe.outTangent;
            keyframesCurva[i].inWeight = keyframe.inWeight;
            keyframesCurva[i].outWeight = keyframe.outWeight;
            keyframesCurva[i].weightedMode = keyframe.weightedMode;
        }
    }

    private void OnValidate()
    {
        AggiornaListaKeyframe();
    }

    private void Reset()
    {
        AggiornaListaKeyframe();
    }

    public void CaricaCurva()
    {
        Keyframe[] keyframe;
        
        AnimationCurve nuovaCurva;
        AnimationCurve curvaPreimpostata = CurvaAnimazione.TipoCurva(curvaAnimazione);

        keyframe = curvaPreimpostata.keys;

        // The field gets a new curve built from the preset's keys and wrap modes, so later
        // inspector edits act on this new object.
        nuovaCurva = new AnimationCurve(keyframe);

        nuovaCurva.preWrapMode = curvaPreimpostata.preWrapMode;
        nuovaCurva.postWrapMode = curvaPreimpostata.postWrapMode;

        curva = nuovaCurva;
    }
}
