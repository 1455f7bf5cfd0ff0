using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif


[ExecuteInEditMode]
public class AncoraAiBordi : MonoBehaviour
{
    public Camera telecamera = null;

    [Space]
    [Header("Al frame in cui si avvia il background")]
    public bool onStart = true;

    [Header("Ad ogni frame (fullscreen)")]
    public bool onUpdate = false;

    [Header("Da che lati ancorarsi")]
    [Label("Sopra")]
    public bool up = true;
    [Label("Sotto")]
    public bool down = false;
    [Label("Dx")]
    public bool right = false;
    [Label("Sx")]
    public bool left = false;

    [Header("Spostamnento dal bordo")]
    public Vector3 offset;

    
    void Awake()
    {
        if (telecamera == null)
        {
            telecamera = Camera.allCameras[0];
        }
        if (onStart)
        {
            Posiziona();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (onUpdate)
        {
            Posiziona();
        }
    }



    public void Posiziona()
    {
        Rect spazioAttuale = telecamera.pixelRect;
        Vector3 posizioneAttuale = transform.position;
        float sinistra = spazioAttuale.x;
        float destra = spazioAttuale.xMax;
        float sotto = spazioAttuale.y;
        float sopra = spazioAttuale.yMax;


        if (left)
        {
            posizioneAttuale.x = telecamera.ScreenToWorldPoint(new Vector3(sinistra, 0, 0)).x + offset.x;
        }
        if (right)
        {
            posizioneAttuale.x = telecamera.ScreenToWorldPoint(new Vector3(destra, 0, 0)).x + offset.x; 
        }
        if (up)
        {
            posizioneAttuale.y = telecamera.ScreenToWorldPoint(new Vector3(0, sopra, 0)).y + offset.y;
        }
        if (down)
        {
            posizioneAttuale.y = telecamera.ScreenToWorldPoint(new Vector3(0, sotto, 0)).y + offset.y;
        }

        Debug.Log("destra "+destra + "sotto " + sotto + "sopra " + sopra + "sinistra " + sinistra);
 
        this.transform.position = posizioneAttuale;

    }

    void Reset()
    {
        Awake();
    }
}
