using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
#if DEVELOPMENT_BUILD && UNITY_ANDROID
using EasyMobile;
#endif

#if UNITY_EDITOR
using UnityEditor;
#endif

public class DailyRewardManager : SingletonIstanziabile<DailyRewardManager>
{

    public DailyReward obiettivoStoria;

    public DailyReward obiettivoArcade;

    public DailyReward obiettivoRace;

    public Controller controller;

    public DatiToast toastDailyReward;

    [Header("Stringhe da tradurre")]
    public StringaTradotta stringaTitoloStoria;
    public StringaTradotta stringaSottotitoloStoriaParteUno;
    public StringaTradotta stringaSottotitoloStoriaParteDue;
    public StringaTradotta stringaTitoloArcade;
    public StringaTradotta stringaSottotitoloArcadeParteUno;
    public StringaTradotta stringaSottotitoloArcadeParteDue;
    public StringaTradotta stringaTitoloRace;
    public StringaTradotta stringaSottotitoloRace;

    [Header("Debug")]
    [SerializeField]
    private int oggi;

    [SerializeField]
    private int oggiController;

    public void AggiornaDailyReward()
    {
        if(Effetti.isPreloadStile2Finito)
        {
            oggiController = DateTime.Now.DayOfYear + 365 * DateTime.Now.Year;

            if (Int32.Parse(gameManager.iD.GetVariable("OggiDailyReward").ToString()) != oggiController)
            {
#if !REMOVE_GENERIC_NO_GUI
                if (obiettivoArcade.isAttivo)
                {
                    if (obiettivoArcade.eventoUno == EventoDailyReward.CompletaArcadeVincendo)
                    {
                        obiettivoArcade.valoreEventoUno = 3;
                    }
                    if (obiettivoArcade.eventoDue == EventoDailyReward.OttieniStelle)
                    {
                        obiettivoArcade.valoreEventoDue = 50;
                    }
                }
#endif 

                if (obiettivoRace.isAttivo)
                {
                    switch (UnityEngine.Random.Range(0, 8))
                    {

                        case 0:
                            obiettivoArcade.modalitaOriginale = Modalita.Vanilla;
                            break;
                        case 1:
                            obiettivoArcade.modalitaOriginale = Modalita.Bimba;
                            break;
                        case 2:
                            obiettivoArcade.modalitaOriginale = Modalita.Dizzy;
                            break;
                        case 3:
                            obiettivoArcade.modalitaOriginale = Modalita.Peter;
                            break;
                        case 4:
                            obiettivoArcade.modalitaOriginale = Modalita.Jerry;
                            break;
                        case 5:
                            obiettivoArcade.modalitaOriginale = Modalita.Sonic;
                            break;
                        case 6:
                            obiettivoArcade.modalitaOriginale = Modalita.Gigi;
                            break;
                        case 7:
                            obiettivoArcade.modalitaOriginale = Modalita.Bender;
                            break;



                    }

                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            obiettivoRace.eventoUno = EventoDailyReward.CompletaCorsaVincendo;
                            obiettivoRace.valoreEventoUno = 5;
                            obiettivoRace.eventoDue = EventoDailyReward.SuperaCorsaArrivandoSecondo;
                            obiettivoRace.valoreEventoDue = 0;
                            break;
                        case 1:
                            obiettivoRace.eventoUno = EventoDailyReward.PiazzaCorsaPrimo;
                            obiettivoRace.valoreEventoUno = 3;
                            obiettivoRace.eventoDue = EventoDailyReward.PiazzaCorsaSuiPodio;
                            obiettivoRace.valoreEventoDue = 0;
                            break;
                    }
                }

            }

            gameManager.iD.SetVariable("OggiDailyReward", oggiController);

            NotificationManager.ScheduleTimes.Clear();

            for (int w = 1; w < obiettivoStoria.giorniUnLocco.Count; w++)
            {
                NotificationManager.ScheduleNotification(stringaSottotitoloStoriaParteUno.testoTradotto, stringaSottotitoloStoriaParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoStoria.giorniUnLocco[w]), 0);
            }
            for (int w = 1; w < obiettivoArcade.giorniUnLocco.Count; w++)
            {
                switch (obiettivoArcade.modalitaOriginale)
                {
                    case Modalita.Vanilla:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 1);
                        break;
                    case Modalita.Bimba:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 2);
                        break;
                    case Modalita.Dizzy:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 3);
                        break;
                    case Modalita.Peter:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 4);
                        break;
                    case Modalita.Jerry:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 5);
                        break;
                    case Modalita.Sonic:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 6);
                        break;
                    case Modalita.Gigi:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 7);
                        break;
                    case Modalita.Bender:
                        NotificationManager.ScheduleNotification(stringaSottotitoloArcadeParteUno.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoArcade.giorniUnLocco[w]), 8);
                        break;
                    default:
                        break;
                }
            }
            for (int w = 1; w < obiettivoRace.giorniUnLocco.Count; w++)
            {
                NotificationManager.ScheduleNotification(stringaSottotitoloRace.testoTradotto, stringaSottotitoloArcadeParteDue.testoTradotto, DateTime.Now.AddDays(obiettivoRace.giorniUnLocco[w]), 9);
            }
        }
    }

    public void ControllaDailyReward(EventoDailyReward evento, int valore)
    {
        if ((obiettivoArcade.eventoUno == evento && valore >= obiettivoArcade.valoreEventoUno && obiettivoArcade.eventoUnoCompletato == false) || (obiettivoArcade.eventoDue == evento && valore >= obiettivoArcade.valoreEventoDue && obiettivoArcade.eventoDueCompletato == false) || (obiettivoRace.eventoUno == evento && valore >= obiettivoRace.valoreEventoUno && obiettivoRace.eventoUnoCompletato == false) || (obiettivoRace.eventoDue == evento && valore >= obiettivoRace.valoreEventoDue && obiettivoRace.eventoDueCompletato == false) || (obiettivoStoria.eventoUno == evento && valore >= obiettivoStoria.valoreEventoUno && obiettivoStoria.eventoUnoCompletato == false) || (obiettivoStoria.eventoDue == evento && valore >= obiettivoStoria.valoreEventoDue && obiettivoStoria.eventoDueCompletato == false))
        {
            CompletaDailyReward(evento);
        }
    }

    private void CompletaDailyReward(EventoDailyReward evento)
    {
        switch (evento)
        {
#if !REMOVE_GENERIC_NO_GUI
            case EventoDailyReward.CompletaArcadeVincendo:
                if (obiettivoArcade.isAttivo && obiettivoArcade.eventoUno == evento && obiettivoArcade.eventoUnoCompletato == false)
                {
                    obiettivoArcade.eventoUnoCompletato = true;
                }
                break;
#endif 
            case EventoDailyReward.CompletaCorsaVincendo:
                if (obiettivoRace.isAttivo && obiettivoRace.eventoUno == evento && obiettivoRace.eventoUnoCompletato == false)
                {
                    obiettivoRace.eventoUnoCompletato = true;
                }
                break;
            case EventoDailyReward.PiazzaCorsaPrimo:
                if (obiettivoRace.isAttivo && obiettivoRace.eventoUno == evento && obiettivoRace.eventoUnoCompletato == false)
                {
                    obiettivoRace.eventoUnoCompletato = true;
                }
                break;
            case EventoDailyReward.CompletaStoriaGold:
                if (obiettivoStoria.isAttivo && obiettivoStoria.eventoUno == evento && obiettivoStoria.eventoUnoCompletato == false)
                {
                    obiettivoStoria.eventoUnoCompletato = true;
                }
                break;
#if !REMOVE_GENERIC_NO_GUI
            case EventoDailyReward.OttieniStelle:
                if (obiettivoArcade.isAttivo && obiettivoArcade.eventoDue == evento && obiettivoArcade.eventoDueCompletato == false)
                {
                    obiettivoArcade.eventoDueCompletato = true;
                }
                break;
#endif 
            case EventoDailyReward.SuperaCorsaArrivandoSecondo:
                if (obiettivoRace.isAttivo && obiettivoRace.eventoDue == evento && obiettivoRace.eventoDueCompletato == false)
                {
                    obiettivoRace.eventoDueCompletato = true;
                }
                
                break;
            case EventoDailyReward.PiazzaCorsaSuiPodio:
                if (obiettivoRace.isAttivo && obiettivoRace.eventoDue == evento && obiettivoRace.eventoDueCompletato == false)
                {
                    obiettivoRace.eventoDueCompletato = true;
                }
                break;
                
        }
    }

    public void RitiraDiamanteDailyReward(Modalita modalita)
    {
        Modalita[] modalitaArcade = { Modalita.Vanilla, Modalita.Bimba, Modalita.Dizzy, Modalita.Peter, Modalita.Jerry, Modalita.Sonic, Modalita.Gigi, Modalita.Bender };

        obiettivoArcade.hadRitiratoDiamante = true;


        gameManager.contatoreDiamanti.AumentaContatoreDiamanti(1);

        ImpostaModaleDaily(modalita == Modalita.Storia ? Modale.DailyRewardStoriaRitirata : modalitaArcade.Contains(modalita) ? Modale.DailyRewardArcadeRitirata : Modale.DailyRewardRaceRitirata, modalita);
        
    }
    public void ImpostaModaleDaily(Modale modale, Modalita modalita)
    {
        Modalita[] modalitaArcade = { Modalita.Vanilla, Modalita.Bimba, Modalita.Dizzy, Modalita.Peter, Modalita.Jerry, Modalita.Sonic, Modalita.Gigi, Modalita.Bender };

        if (modale == Modale.DailyRewardStoriaRitirata)
        {
            gameManager.modaliAperti[(int)Modale.DailyRewardStoriaRitirata].transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = stringaTitoloStoria.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardStoriaRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaScopoModale").GetChild(1).GetComponent<TextMesh>().text = stringaSottotitoloStoriaParteUno.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardStoriaRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaScopoModale").GetChild(2).GetComponent<TextMesh>().text = stringaSottotitoloStoriaParteDue.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardStoriaRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaStonkinoTesto").GetChild(1).GetComponent<TextMesh>().text = (!SuperContatoreStonkini.contatoreStonkini.caricatoStonkinoNero) ? "+1" : LeanLocalization.GetTranslationText("VveyRwpK");

            gameManager.modaliAperti[(int)Modale.DailyRewardStoriaRitirata].GetComponent<CheckModaleAperto>().modaleAperto = true;
            gameManager.modaliApertiBackup[(int)Modale.DailyRewardStoriaRitirata] = null;
            gameManager.AggiornaBackground();
            gameManager.MetteLoadingChipChop(null, LeanLocalization.GetTranslationText("a8Nrz6l6"));
        }
        else if (modalitaArcade.Contains(modalita))
        {
            gameManager.modaliAperti[(int)Modale.DailyRewardArcadeRitirata].transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = stringaTitoloArcade.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardArcadeRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaScopoModale").GetChild(1).GetComponent<TextMesh>().text = stringaSottotitoloArcadeParteUno.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardArcadeRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaScopoModale").GetChild(2).GetComponent<TextMesh>().text = stringaSottotitoloArcadeParteDue.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardArcadeRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaStonkinoTesto").GetChild(1).GetComponent<TextMesh>().text = (!SuperContatoreStonkini.contatoreStonkini.caricatoStonkinoNero) ? "+1" : LeanLocalization.GetTranslationText("VveyRwpK");

            gameManager.modaliAperti[(int)Modale.DailyRewardArcadeRitirata].GetComponent<CheckModaleAperto>().modaleAperto = true;
            gameManager.modaliApertiBackup[(int)Modale.DailyRewardArcadeRitirata] = null;
            gameManager.AggiornaBackground();
            gameManager.MetteLoadingChipChop(null, LeanLocalization.GetTranslationText("a8Nrz6l6"));
        }
        else
        {
            gameManager.modaliAperti[(int)Modale.DailyRewardRaceRitirata].transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = stringaTitoloRace.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardRaceRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaScopoModale").GetChild(1).GetComponent<TextMesh>().text = stringaSottotitoloRace.testoTradotto;
            gameManager.modaliAperti[(int)Modale.DailyRewardRaceRitirata].transform.GetChild(0).transform.GetChildOtherWay("StringaStonkinoTesto").GetChild(1).GetComponent<TextMesh>().text = (!SuperContatoreStonkini.contatoreStonkini.caricatoStonkinoNero) ? "+1" : LeanLocalization.GetTranslationText("VveyRwpK");

            gameManager.modaliAperti[(int)Modale.DailyRewardRaceRitirata].GetComponent<CheckModaleAperto>().modaleAperto = true;
            gameManager.modaliApertiBackup[(int)Modale.DailyRewardRaceRitirata] = null;
            gameManager.AggiornaBackground();
            gameManager.MetteLoadingChipChop(null, LeanLocalization.GetTranslationText("a8Nrz6l6"));
        }
    }
}
