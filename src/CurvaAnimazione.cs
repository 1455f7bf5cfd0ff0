/*
 * Builds easing curves as Unity AnimationCurves from two to four keys; TipoCurva maps each enum
 * value to one builder and returns a new curve on every call.
 */
using UnityEngine;

public static class CurvaAnimazione {
    #region TuttiICasi
    public static AnimationCurve Lineare() {
        AnimationCurve curva = new AnimationCurve();
        // Arguments are time, value, inTangent, outTangent. curva.length is the key count before
        // AddKey, so the second key's out tangent is 1; the first leaves with slope 1 as well.
        curva.AddKey(new Keyframe(0, 0, 1f, 1f));
        curva.AddKey(new Keyframe(1, 1, 1f, curva.length));

        return curva;
    }

    /// <summary>
    /// Starts flat and arrives with slope 2, so at t=0.5 the value is 0.25, the same as t squared.
    /// </summary>
    public static AnimationCurve LineareInversa() {
        AnimationCurve curva = new AnimationCurve();
        // Because curva.length is read before each AddKey, this first key leaves with slope 0 and
        // the second key's out tangent is 1.
        curva.AddKey(new Keyframe(0, 0, 0f, curva.length));
        curva.AddKey(new Keyframe(1, 1, 2f, curva.length));

        return curva;
    }

    /// <summary>
    /// With both tangents at 0 the curve is 3t²−2t³: 0.5 at t=0.5 and about 0.16 at t=0.25.
    /// </summary>
    public static AnimationCurve Smooth() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 0f, curva.length));
        curva.AddKey(new Keyframe(1, 1, 0f, curva.length));

        return curva;
    }

    /// <summary>
    /// Starts flat and ends with slope 4, so the value at t=0.5 is still 0.
    /// </summary>
    public static AnimationCurve Esponenziale() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 0, curva.length));
        curva.AddKey(new Keyframe(1, 1, 4, curva.length));

        return curva;
    }

    public static AnimationCurve Logaritmica() {
        AnimationCurve curva = new AnimationCurve();
        // Leaves 0 with slope 4 and arrives flat, so the value already reaches 1 at t=0.5.
        curva.AddKey(new Keyframe(0, 0, 4, 4));
        curva.AddKey(new Keyframe(1, 1, 0, curva.length));

        return curva;
    }

    /// <summary>
    /// Uses the same keys and tangents as Esponenziale, so both give the same shape.
    /// </summary>
    public static AnimationCurve LogaritmicaInversa() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 0, curva.length));
        curva.AddKey(new Keyframe(1, 1, 4, curva.length));

        return curva;
    }

    /// <summary>
    /// The keys span time 0 to 3, not 0 to 1, and the curve dips to -3 at time 2 before ending at
    /// 1.
    /// </summary>
    public static AnimationCurve BackOut() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 0, curva.length));
        curva.AddKey(new Keyframe(2f, -3f, 15, curva.length));
        curva.AddKey(new Keyframe(3, 1f, 2, float.PositiveInfinity));

        return curva;
    }

    /// <summary>
    /// Also spans 0 to 3, with its low of -3.5 at time 1.
    /// </summary>
    public static AnimationCurve BackIn() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 0, curva.length));
        curva.AddKey(new Keyframe(1, -3.5f, 3, curva.length));
        curva.AddKey(new Keyframe(3, 1f, 5, float.PositiveInfinity));

        return curva;
    }

    /// <summary>
    /// Rises to 1.2 at t=0.2, drops to 0.9 at t=0.4 and settles at 1 by t=1.
    /// </summary>
    public static AnimationCurve Pulse() {
        AnimationCurve curva = new AnimationCurve();
        curva.AddKey(new Keyframe(0, 0, 10, curva.length));
        curva.AddKey(new Keyframe(0.2f, 1.2f, 8, curva.length));
        curva.AddKey(new Keyframe(0.4f, 0.9f, 5, curva.length));
        curva.AddKey(new Keyframe(1, 1f, 0, float.PositiveInfinity));

        return curva;
    }
    #endregion /*TuttiICasi*/

    #region API
    /// <summary>
    /// Any value without its own case falls back to Lineare.
    /// </summary>
    public static AnimationCurve TipoCurva(TipoCurvaAnimazione tipoCurva) {
        switch (tipoCurva) {
            case TipoCurvaAnimazione.Lineare:
                return Lineare();
            case TipoCurvaAnimazione.LineareInversa:
                return LineareInversa();
            case TipoCurvaAnimazione.Smooth:
                return Smooth();
            case TipoCurvaAnimazione.Esponenziale:
                return Esponenziale();
            case TipoCurvaAnimazione.Logaritmica:
                return Logaritmica();
            case TipoCurvaAnimazione.LogaritmicaInversa:
                return LogaritmicaInversa();
            case TipoCurvaAnimazione.BackOut:
                return BackOut();
            case TipoCurvaAnimazione.BackIn:
                return BackIn();
            case TipoCurvaAnimazione.Pulse:
                return Pulse();
            default:
                return Lineare();
        }
    }
    #endregion /*API*/
}
