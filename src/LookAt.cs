using UnityEngine;

[ExecuteInEditMode]
public class LookAt : MonoBehaviour
{
    public bool guardaCamera;

    [EnableIf("guardaCamera", false)]
    [Tooltip("L'oggetto da guardare, solo se l'oggetto da puntare non è la camera")]
    public Transform target;

    [Space(3)]
    [HeaderStackable("Impostazione Rotazioni")]
    [SerializeField] bool inspector_header_19;

    [Tooltip("Allinea l'asse up insieme al target")]
    public bool allineaAsseTarget;

    [Tooltip("Imposta quale dovrebbe essere l'asse up")]
    public Asse asseLocalUp;

    [Tooltip("Fa il look at solo in start")]
    public bool soloOnStart;

    [Tooltip("Inverte la rotazione, mettendo l'opposto dell'asse sul target")]
    public bool invertiAsse;

    [Header("Con quali assi su può ruotare")]
    public bool x;
    public bool y, z;

    [Header("Se usato nell'editor")]
    public bool eseguiInEditMode;

    Transform myTrans;

    void Start()
    {
        PrendiReferences();

        if (!Application.isPlaying && !guardaCamera)
        {
            return;
        }

        if (guardaCamera)
        {
            target = Camera.main != null ? Camera.main.transform : null;

            if (target == null)
            {
                CancelInvoke();

                Invoke(nameof(Start), 0f);

                return;
            }
        }

        Look();
    }

    void LateUpdate()
    {
        if (!Application.isPlaying && !guardaCamera)
        {
            return;
        }

        if (guardaCamera)
        {
            target = Camera.main != null ? Camera.main.transform : null;

            if (target == null)
            {
                Reset();

                Invoke(nameof(LateUpdate), 0.5f);

                return;
            }
        }

        if (!soloOnStart && Application.isPlaying && target != null)
        {
            Look();
        }

        if (!Application.isPlaying && target != null)
        {
            if (eseguiInEditMode)
            {
                Start();
            }
        }
    }

    public void Look()
    {
        PrendiReferences();

        if (target == null && !guardaCamera)
        {
            return;
        }

        Vector3 posizioneTarget;

        if (target != null)
        {
            posizioneTarget = target.position;
        }
        else
        {
            posizioneTarget = Camera.main.transform.position;
        }

        Vector3 dirFromAtoB = (posizioneTarget - myTrans.position).normalized;

        Vector3 invert = invertiAsse ? new Vector3(-1, -1, -1) : new Vector3(1, 1, 1);

        float dotProd = Vector3.Dot(dirFromAtoB, transform.forward);

        if (dotProd > 0)
        {
            #if UNITY_EDITOR
            if (!Application.isPlaying)
            {
                myTrans = transform;
            }
            #endif
            if(target == null)
            {
                myTrans.rotation = Quaternion.LookRotation(Vector3.Scale(invert, posizioneTarget - myTrans.position), Traduci(asseLocalUp));
            }
            else
            {
                Vector3 asseUp;

                if (target.eulerAngles.y > 0 && target.eulerAngles.y < 180)
                {
                    asseUp = Traduci(asseLocalUp);
                }
                else
                {
                    asseUp = -Traduci(asseLocalUp);
                }

                if (allineaAsseTarget)
                {
                    myTrans.rotation = Quaternion.LookRotation(Vector3.Scale(invert, posizioneTarget - myTrans.position), asseUp);
                }
                else
                {
                    myTrans.rotation = Quaternion.LookRotation(Vector3.Scale(invert, posizioneTarget - myTrans.position), asseUp);
                }
            }
        }
    }

    void Reset()
    {
        guardaCamera = true;

        soloOnStart = false;

        invertiAsse = false;
    }

    /// <summary>
    /// The unit vector of the axis, e.g. Y gives (0,1,0).
    /// </summary>
    static Vector3 Traduci(Asse asse)
    {
        return asse == Asse.X ? Vector3.right : (asse == Asse.Y ? Vector3.up : Vector3.forward);
    }

    void PrendiReferences()
    {
        myTrans = transform;
    }
}
