using System;
using UnityEngine;

/// <summary>
/// Per istanziare le statistiche nell'editor, e non doverle impostare in runtime.
/// Il tutto per aggirare la mancanza di serializzazione degli oggetti Skins.
/// </summary>
[Serializable]
public class VariabiliLivello
{
    //FLAG struttuale boss------------------------------
    [Header("Settaggi Modalità Boss:")]
    public bool isBoss; //Se è vero, si tratta di un livello boss. Altrimenti è un livello normale

    /// <summary>
    /// Every boss field keeps its serialized value even when isBoss is false.
    /// </summary>
    [EnableIf("isBoss", true)]
    public bool tutorialBossNecessario; //Se uno dei due boss ha bisogno di un tutorial
    //--------------------------------------------------

    //VARIABILI BOSS, CHE MODIFICA LA DIFFICOLTA'
    [EnableIf("isBoss", true)]
    public Skin skinBossSinistra; //Skin per i due boss Left e Right

    /// <summary>
    /// When unset, both boss skins read Normale, which is Skin value 0.
    /// </summary>
    [EnableIf("isBoss", true)]
    public Skin skinBossDestra;

    [EnableIf("isBoss", true)]
    [RangeStackable(1, 4000, 100f)]
    public float difficoltaBoss; //Valore che determina la difficoltà del boss
    //----------------------------------------------------------------------------------------

    //--------------------------------------------------
    [Header("Modalità drowzy mode:")]
    public bool drowzyMode; //Boolean per azionare il suddetto sonno!

    /// <summary>
    /// This has no initializer, so the speed is 0 until it is set in the inspector.
    /// </summary>
    [EnableIf("drowzyMode", true)]
    public float velocitaChiusuraOcchi; //Velocità di chiusura degli occhi
    //-----------------------------------------------------------------------------------------

    //--------------------------------------------------
    [Header("Modalità 2d:")]
    public bool camera2dMode; //Esegue la camera 2d se vero
    //--------------------------------------------------

    //--------------------------------------------------
    [Header("Modalità Bomba:")]
    public bool bomba; //Rende innattivo il secondo tocco del player

    /// <summary>
    /// The 15 applies only to new instances; levels already serialized keep their stored timer.
    /// </summary>
    [EnableIf("bomba", true)]
    public int timerBomba = 15; //Timer bomba per rendere innattivo il record della bomba
    //--------------------------------------------------

    [Header("Punteggio e tempo:")]
    public int punteggioMassimo; //Punteggio massimo del livello
    public float tempoLivello; //Tempo del livello

}
