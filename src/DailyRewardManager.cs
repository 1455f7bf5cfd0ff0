using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using EasyMobile;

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

    public Modale modaleDailyReward;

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

    /// <summary>
    /// Called by Controller.InizializzaManager once the save is loaded.
    /// </summary>
    public void Init()
    {
        AggiornaDailyReward();
    }

    /// <summary>
    /// On a new day the saved statuses restart and the day's objectives are picked; the reminders
    /// are then scheduled again.
    /// </summary>
    public void AggiornaDailyReward()
    {
        ProgressoDailyReward progresso = controller.salvataggio.dailyReward;
            oggiController = DateTime.Now.DayOfYear + 365 * DateTime.Now.Year;

            if (progresso.oggi != oggiController)
            {
                progresso.ieri = progresso.oggi;
                progresso.AzzeraObiettivi();

#if !REMOVE_GENERIC_NO_GUI
                if (obiettivoArcade.isAttivo)
                {
                    if (obiettivoArcade.eventoUno == EventoDailyReward.PartitaArcadeCompletata)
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
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            obiettivoRace.eventoUno = EventoDailyReward.CorsaCompletata;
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

            progresso.oggi = oggiController;
            controller.Salva();

            Notifications.CancelAllPendingLocalNotifications();

            for (int w = 0; w < obiettivoStoria.giorniUnLocco.Count; w++)
            {
                ProgrammaNotifica(stringaSottotitoloStoriaParteUno, stringaSottotitoloStoriaParteDue, obiettivoStoria.giorniUnLocco[w]);
            }
            for (int w = 0; w < obiettivoArcade.giorniUnLocco.Count; w++)
            {
                ProgrammaNotifica(stringaSottotitoloArcadeParteUno, stringaSottotitoloArcadeParteDue, obiettivoArcade.giorniUnLocco[w]);
            }
            for (int w = 0; w < obiettivoRace.giorniUnLocco.Count; w++)
            {
                ProgrammaNotifica(stringaSottotitoloRace, stringaSottotitoloArcadeParteDue, obiettivoRace.giorniUnLocco[w]);
            }
    }

    private void ProgrammaNotifica(StringaTradotta titolo, StringaTradotta testo, int giorniDaOggi)
    {
        Notifications.ScheduleLocalNotification(DateTime.Now.AddDays(giorniDaOggi), new NotificationContent() { title = titolo.GetStringaTradotta(), body = testo.GetStringaTradotta() });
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
            case EventoDailyReward.PartitaArcadeCompletata:
                if (obiettivoArcade.isAttivo && obiettivoArcade.eventoUno == evento && obiettivoArcade.eventoUnoCompletato == false)
                {
                    obiettivoArcade.eventoUnoCompletato = true;
                }
                break;
#endif 
            case EventoDailyReward.CorsaCompletata:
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
            case EventoDailyReward.LivelloStoriaCompletato:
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

        // A mode's diamond can be claimed once all its events are done; the story objective has
        // only its first event.
        ProgressoDailyReward progresso = controller.salvataggio.dailyReward;
        bool pronto = false;
        if (obiettivoStoria.eventoUnoCompletato && progresso.story == StatoDailyReward.DaFare) { progresso.story = StatoDailyReward.DaRitirareDiamante; pronto = true; }
        if (obiettivoArcade.eventoUnoCompletato && obiettivoArcade.eventoDueCompletato && progresso.arcade == StatoDailyReward.DaFare) { progresso.arcade = StatoDailyReward.DaRitirareDiamante; pronto = true; }
        if (obiettivoRace.eventoUnoCompletato && obiettivoRace.eventoDueCompletato && progresso.race == StatoDailyReward.DaFare) { progresso.race = StatoDailyReward.DaRitirareDiamante; pronto = true; }
        if (pronto)
        {
            controller.Salva();
            controller.Toast(toastDailyReward);
        }
    }

    public void RitiraDiamanteDailyReward(Modalita modalita)
    {
        ProgressoDailyReward progresso = controller.salvataggio.dailyReward;

        (modalita.IsStory() ? obiettivoStoria : modalita.IsArcade() ? obiettivoArcade : obiettivoRace).hadRitiratoDiamante = true;
        if (modalita.IsStory()) progresso.story = StatoDailyReward.Completata;
        else if (modalita.IsArcade()) progresso.arcade = StatoDailyReward.Completata;
        else progresso.race = StatoDailyReward.Completata;

        controller.salvataggio.diamanti += 1;
        controller.Salva();

        ImpostaModaleDaily(modaleDailyReward, modalita);
        
    }
    public void ImpostaModaleDaily(Modale modale, Modalita modalita)
    {
        if (modalita.IsStory())
        {
            modale.scrittaTitolo.text = stringaTitoloStoria.GetStringaTradotta();
            modale.scrittaSottotitolo.text = stringaSottotitoloStoriaParteUno.GetStringaTradotta() + " " + stringaSottotitoloStoriaParteDue.GetStringaTradotta();
        }
        else if (modalita.IsArcade())
        {
            modale.scrittaTitolo.text = stringaTitoloArcade.GetStringaTradotta();
            modale.scrittaSottotitolo.text = stringaSottotitoloArcadeParteUno.GetStringaTradotta() + " " + stringaSottotitoloArcadeParteDue.GetStringaTradotta();
        }
        else
        {
            modale.scrittaTitolo.text = stringaTitoloRace.GetStringaTradotta();
            modale.scrittaSottotitolo.text = stringaSottotitoloRace.GetStringaTradotta();
        }
        modale.Apri();
    }
}
