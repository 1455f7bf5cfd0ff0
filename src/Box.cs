/*
 * Defines an axis-aligned box whose limits come from one of three sources picked by tipoBox: two
 * Transforms, two corner vectors, or six typed coordinates. Aggiorna turns the chosen source into
 * one consistent state. In the Transform and Vertici modes it sorts the two corners into the
 * min/max coordinates, and in Coordinate mode it copies the coordinates back into the corner
 * vectors. The containment test, Clampa and Disegna all call Aggiorna first, so they see moved
 * Transforms. The size and centre getters do not refresh, so they read the coordinates from the
 * last call.
 */
using System;
using UnityEngine;

[Serializable]
public class Box
{
    /// <summary>
    /// Transform reads the two Transforms' world positions, Vertici reads verticeAngoloUno/Due, and
    /// Coordinate reads the six min/max fields directly.
    /// </summary>
    public enum TipoBox { Transform, Vertici, Coordinate };
    [Tooltip("Il modo in cui vengono definiti i limiti del box.")]
    public TipoBox tipoBox;

    /// <summary>
    /// The EnableIf strings name the predicate methods TipoTransform, TipoVertici and
    /// TipoCoordinate declared below, so renaming one of those methods means changing these strings
    /// too.
    /// </summary>
    [Space, Header(""), EnableIf("TipoTransform")]
    public Transform verticeTransformUno;
    [EnableIf("TipoTransform")]
    public Transform verticeTransformDue;
    [Header(""), EnableIf("TipoVertici")]
    public Vector3 verticeAngoloUno;
    [EnableIf("TipoVertici")]
    public Vector3 verticeAngoloDue;
    [Header(""), EnableIf("TipoCoordinate")]
    public float xMinima;
    [EnableIf("TipoCoordinate")]
    public float xMassima;
    [EnableIf("TipoCoordinate")]
    public float yMinima;
    [EnableIf("TipoCoordinate")]
    public float yMassima;
    [EnableIf("TipoCoordinate")]
    public float zMinima;
    [EnableIf("TipoCoordinate")]
    public float zMassima;

    [ButtonInspector, SerializeField] private bool inspector_bottone;

    private bool TipoTransform() { return(tipoBox == TipoBox.Transform); }
    private bool TipoVertici() { return (tipoBox == TipoBox.Vertici); }
    private bool TipoCoordinate() { return (tipoBox == TipoBox.Coordinate); }

    /// <summary>
    /// Abs keeps the size non-negative even if the coordinates were typed in reverse. For example,
    /// xMinima 4 and xMassima 1 give a width of 3.
    /// </summary>
    public float width { get { return Mathf.Abs(xMassima - xMinima); } }
    public float height { get { return Mathf.Abs(yMassima - yMinima); } }
    public float depth { get { return Mathf.Abs(zMassima - zMinima); } }

    /// <summary>
    /// This is the midpoint on each axis. For example, a minimum of (0,0,0) and a maximum of
    /// (2,4,6) give (1,2,3).
    /// </summary>
    public Vector3 centro { get { return new Vector3((this.xMinima + this.xMassima) / 2, (this.yMinima + this.yMassima) / 2, (this.zMinima + this.zMassima) / 2); } }


    public Vector3 GetDimensioni()
    {
        return new Vector3(this.width, this.height, this.depth);
    }

    public Vector3 GetCentro()
    {
        return this.centro;
    }

    public void Aggiorna()
    {
        // Transform and Vertici share one computation by falling through; only Coordinate mode
        // reaches CalcolaCoordinate.
        switch (tipoBox)
        {
            case TipoBox.Transform:
            case TipoBox.Vertici:
                this.CalcolaVettoriVertici();
                return;
        }

        this.CalcolaCoordinate();
    }

    /// <summary>
    /// The two corners may be given in any order, because each axis is sorted with Min/Max. For
    /// example, corners (5,0,2) and (1,3,4) give a minimum of (1,0,2) and a maximum of (5,3,4). In
    /// Transform mode both Transforms must be assigned, and their positions are read fresh on every
    /// call.
    /// </summary>
    private void CalcolaVettoriVertici()
    {
        float xMinValore, xMaxValore, yMinValore, yMaxValore, zMinValore, zMaxValore;

        if (tipoBox == TipoBox.Transform)
        {
            xMinValore = this.verticeTransformUno.position.x;
            yMinValore = this.verticeTransformUno.position.y;
            zMinValore = this.verticeTransformUno.position.z;

            xMaxValore = this.verticeTransformDue.position.x;
            yMaxValore = this.verticeTransformDue.position.y;
            zMaxValore = this.verticeTransformDue.position.z;
        }
        else
        {
            xMinValore = this.verticeAngoloUno.x;
            yMinValore = this.verticeAngoloUno.y;
            zMinValore = this.verticeAngoloUno.z;

            xMaxValore = this.verticeAngoloDue.x;
            yMaxValore = this.verticeAngoloDue.y;
            zMaxValore = this.verticeAngoloDue.z;
        }

        this.xMinima = Mathf.Min(xMinValore, xMaxValore);
        this.yMinima = Mathf.Min(yMinValore, yMaxValore);
        this.zMinima = Mathf.Min(zMinValore, zMaxValore);

        this.xMassima = Mathf.Max(xMinValore, xMaxValore);
        this.yMassima = Mathf.Max(yMinValore, yMaxValore);
        this.zMassima = Mathf.Max(zMinValore, zMaxValore);
    }

    /// <summary>
    /// The values are copied as typed, without sorting. In Coordinate mode, if a minimum is greater
    /// than its maximum, IsPositionInside finds nothing inside on that axis.
    /// </summary>
    private void CalcolaCoordinate()
    {
        this.verticeAngoloUno.x = xMinima;
        this.verticeAngoloUno.y = yMinima;
        this.verticeAngoloUno.z = zMinima;

        this.verticeAngoloDue.x = xMassima;
        this.verticeAngoloDue.y = yMassima;
        this.verticeAngoloDue.z = zMassima;
    }

    /// <summary>
    /// The bounds are inclusive on all three axes, so a point lying exactly on a face counts as
    /// inside.
    /// </summary>
    public bool IsPositionInside(Vector3 position)
    {
        this.Aggiorna();

        return (position.x >= this.xMinima && position.x <= this.xMassima)
            && (position.y >= this.yMinima && position.y <= this.yMassima)
            && (position.z >= this.zMinima && position.z <= this.zMassima);
    }

    public bool IsPositionOutside(Vector3 position)
    {
        return !this.IsPositionInside(position);
    }

    public Vector3 Clampa(Vector3 posizione)
    {
        this.Aggiorna();

        Vector3 ret = posizione;

        // Each axis is clamped on its own. For example, with x limits of [0,5], -2 becomes 0, 7
        // becomes 5, and 3 is unchanged.
        ret.x = ret.x < this.xMinima ? this.xMinima : ret.x > this.xMassima ? this.xMassima : ret.x;
        ret.y = ret.y < this.yMinima ? this.yMinima : ret.y > this.yMassima ? this.yMassima : ret.y;
        ret.z = ret.z < this.zMinima ? this.zMinima : ret.z > this.zMassima ? this.zMassima : ret.z;

        return ret;
    }

    /// <summary>
    /// The lines are drawn with Debug.DrawLine and no duration, so they last a single frame; call
    /// this every frame to keep the box visible.
    /// </summary>
    public void Disegna(Color? colore = null)
    {
        this.Aggiorna();
        colore ??= Color.white;

        // Vertices 0–3 lie on the zMinima face and 4–7 on the zMassima face, in the same x/y
        // order. Because of this, vertex i and vertex i+4 are the two ends of each connecting
        // edge.
        Vector3[] vertici = new Vector3[8] {
            new Vector3(xMinima, yMinima, zMinima),
            new Vector3(xMassima, yMinima, zMinima),
            new Vector3(xMassima, yMassima, zMinima),
            new Vector3(xMinima, yMassima, zMinima),
            new Vector3(xMinima, yMinima, zMassima),
            new Vector3(xMassima, yMinima, zMassima),
            new Vector3(xMassima, yMassima, zMassima),
            new Vector3(xMinima, yMassima, zMassima)
        };

        // bottom
        Debug.DrawLine(vertici[0], vertici[1], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[1], vertici[2], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[2], vertici[3], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[3], vertici[0], colore.GetValueOrDefault());

        // top
        Debug.DrawLine(vertici[4], vertici[5], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[5], vertici[6], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[6], vertici[7], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[7], vertici[4], colore.GetValueOrDefault());

        // between
        Debug.DrawLine(vertici[0], vertici[4], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[1], vertici[5], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[2], vertici[6], colore.GetValueOrDefault());
        Debug.DrawLine(vertici[3], vertici[7], colore.GetValueOrDefault());
    }
}
