using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class DrowzyController : MonoBehaviour
{
        [Header("VELOCITA'")]
        public float velocitaLerp = 10;

        public float velocitaChiusura = 1.2f;
        public float potenzaSveglia = 5;
        public float velocitaIniziaRussare = 0.5f;
        public float velocitaSmetteRussare = 0.1f;

        public Vector2 soglieBlink; //Minimo e massimo del possibile tempo trascorso tra un blink e l'altro (sceglierà in modo casuale tra i due) (nel Vector2 il primo valore è X e rappresenta il minimo, il secondo valore è Y e rappresenta il massimo)

        public float velocitaBlinkChiuso; //Velocità di interpolazione della curva di animazione della palpebra
        public float velocitaBlinkAperto; //Velocità di interpolazione della curva di animazione della palpebra
        public AnimationCurve curvaAnimazioneChiusura, curvaAnimazioneAperta; //Curve di animazione per la chiusura e l'apertura delle palpebre

        [Header("REFERENCED SCRIPTS")]
        //Gestione blinkers
        public GameObject blinkerSu;
        public GameObject blinkerGiu;
        public Transform palpebraSu;
        public Transform palpebraGiu;
        public Pendolo pendoloDrowzy;

        public AudioSource audioRussa;

        public Transizione[] scritteZZZ;
        [Header("PLAY SOUND DEPENDING ON YAWNING")] //Per gestire il suono quando il drowzy sbadiglia
        public AudioClip[] suonoSbadiglio;

        [Header("DEBUG")]
        [Header("BISOGNA ABILITARLO SOLO IN TEST\no_/")]
        [Header("CHECK INTERNI(ReadOnly):")]
        [ReadOnly]
        public bool isBlinking; //True quando sta animando la palpebra

        [Range(0, 1)]
        public float aperturaPalpebre = 1; //Coefficiente che tiene conto di quanto l'occhio sia aperto
        private Vector3 scalaBlinkerOcchioChiuso; //La scala dell'etichetta del blinker quando l'occhio è chiuso (0.45f, 1, 0.45f)

        //Blink
        private float timerBlink = 0; //Timer interno per calcolare se blinkare o meno (la condizione di blink è timer>=sogliaBlink, sempre compresa tra soglieBlink.x e soglieBlink.y)
        private float sogliaBlink = 0; //Sempre nel range compreso tra soglieBlink.x e soglieBlink.y

        [ButtonInspector]
        [EnableInPlayMode]
        [SerializeField]
        bool inspector_bottone_19;

        IEnumerator Start()
        {
                if (!enabled)
                {
                        yield return null;
                        yield return new WaitWhile(() => !enabled);

                        blinkerSu.transform.localScale = Vector3.zero;
                        blinkerGiu.transform.localScale = Vector3.zero;
                        StopCoroutine("BlinkCoroutine");
                }

                else
                {
                        scalaBlinkerOcchioChiuso = new Vector3(0.45f, 1, 0.45f);
                        CalcolaSogliaBlink();
                        ApriGliOcchi(); //Valore di default per aprire gli occhi
                        StartCoroutine("BlinkCoroutine");
                }
        }

        void CalcolaSogliaBlink()
        {
                sogliaBlink = Random.Range(soglieBlink.x, soglieBlink.y); //Randomizza la prossima soglia di blink
        }

        //Per aprire gli occhi del Drowzy usare questa funzione. 
        public void ApriGliOcchi(float modificatore = 1)
        {
                if (aperturaPalpebre >= 0)
                {
                        if (isBlinking)
                        {
                                StopCoroutine("BlinkCoroutine"); //Stoppa il coroutine attuale del Blink
                        }

                        isBlinking = true;
                        StartCoroutine("BlinkCoroutine"); //Riavvia il Blink col coroutine in questione
                }
        }

        private void Update()
        {
                if (!enabled)
                        return;

                if (!isBlinking)
                {
                        timerBlink += Time.deltaTime;
                        blinkerSu.transform.localScale = Vector3.Lerp(blinkerSu.transform.localScale, Vector3.one, velocitaBlinkAperto * Time.deltaTime);
                        blinkerGiu.transform.localScale = Vector3.Lerp(blinkerGiu.transform.localScale, Vector3.one, velocitaBlinkAperto * Time.deltaTime);

                        if (blinkerSu.transform.localScale.x < 1.02f)
                                ApriGliOcchi();

                        if (timerBlink >= sogliaBlink)
                        {
                                Blink();
                                timerBlink = 0; //Riazzera il timer dopo aver eseguito il blink
                                CalcolaSogliaBlink();
                        }
                }
        }

        #region Functions that controlls the blinking
        public void Blink()
        {
                ApriGliOcchi(); //Blinka, gestisce il tutto il coroutine che blinkerà
        }

        IEnumerator BlinkCoroutine()
        {
                isBlinking = true;
                while (isBlinking)
                {
                        float tempoCurva = 0;
                        aperturaPalpebre = Mathf.Lerp(1, 0, curvaAnimazioneChiusura.Evaluate(tempoCurva));
                        while (true)
                        {
                                blinkerSu.transform.localScale = Vector3.Lerp(blinkerSu.transform.localScale, scalaBlinkerOcchioChiuso, aperturaPalpebre * Time.deltaTime * velocitaBlinkChiuso * curvaAnimazioneChiusura.Evaluate(tempoCurva));
                                blinkerGiu.transform.localScale = Vector3.Lerp(blinkerGiu.transform.localScale, scalaBlinkerOcchioChiuso, aperturaPalpebre * Time.deltaTime * velocitaBlinkChiuso * curvaAnimazioneChiusura.Evaluate(tempoCurva));
                                tempoCurva += Time.deltaTime;

                                if (aperturaPalpebre >= 1)
                                {
                                        isBlinking = false;
                                        StopCoroutine("BlinkCoroutine");
                                }

                                if (tempoCurva >= curvaAnimazioneChiusura.keys[curvaAnimazioneChiusura.keys.Length - 1].time)
                                {
                                        break;
                                }
                                yield return null;
                        }



                        tempoCurva = 0;
                        aperturaPalpebre = Mathf.Lerp(0, 1, curvaAnimazioneAperta.Evaluate(tempoCurva));
                        while (true)
                        {
                                blinkerSu.transform.localScale = Vector3.Lerp(blinkerSu.transform.localScale, Vector3.one, aperturaPalpebre * Time.deltaTime * velocitaBlinkAperto * curvaAnimazioneAperta.Evaluate(tempoCurva));
                                blinkerGiu.transform.localScale = Vector3.Lerp(blinkerGiu.transform.localScale, Vector3.one, aperturaPalpebre * Time.deltaTime * velocitaBlinkAperto * curvaAnimazioneAperta.Evaluate(tempoCurva));
                                tempoCurva += Time.deltaTime;

                                if (aperturaPalpebre <= 0)
                                {
                                        isBlinking = false;
                                        StopCoroutine("BlinkCoroutine");
                                }

                                if (tempoCurva >= curvaAnimazioneAperta.keys[curvaAnimazioneAperta.keys.Length - 1].time)
                                {
                                        break;
                                }
                                yield return null;
                        }
                }
        }
        #endregion
}
