using System.Collections;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public Controller controller;
    public DatiToast toastDiamante;
    [Reordable]
    public Achievement[] listaAchievement;

    /// <summary>
    /// Called by Controller.InizializzaManager: once the player is signed in, the achievements
    /// completed in the save are unlocked on the game service too.
    /// </summary>
    public void Init()
    {
        StartCoroutine(SincronizzaAchievement());
    }

    IEnumerator SincronizzaAchievement()
    {
        while (!EasyMobileProManager.Instance.isLoggedIn)
            yield return null;
        for (int i = 0; i < listaAchievement.Length; i++)
        {
            if (IsCompletato(i))
                EasyMobileProManager.Instance.SbloccaAchievement(listaAchievement[i].idAchievement);
        }
    }

    /// <summary>
    /// Equality achievements complete only on an exact value; the rest complete at the threshold or
    /// above, and below it report their progress. A completed achievement is skipped.
    /// </summary>
    public void ControllaAchievement(EventoAchievement evento, int valore)
    {
        //controlla se ce achievement da fare
        for (int i = 0; i < listaAchievement.Length; i++)
        {
            // The index in listaAchievement is passed along, so reordering the array changes which
            // number each achievement reports.
            if (listaAchievement[i].evento == evento && !IsCompletato(i))
            {
                if (listaAchievement[i].controllaUguaglianzaAlValore)
                {
                    if (valore == listaAchievement[i].valore)
                        CompletaAchievement(listaAchievement[i], i);
                }
                else if (valore >= listaAchievement[i].valore)
                    CompletaAchievement(listaAchievement[i], i);
                else
                    EasyMobileProManager.Instance.AumentaProgressoAchievement(listaAchievement[i].idAchievement, 100f * valore / listaAchievement[i].valore);
            }
        }
    }
    bool IsCompletato(int numeroAchievement)
    {
        ProgressoAchievement progresso = controller.salvataggio.listaProgressoAchievement[numeroAchievement];
        return progresso != null && progresso.completato;
    }

    /// <summary>
    /// Marks the achievement done in the save, unlocks it on the game service and shows the toast.
    /// </summary>
    void CompletaAchievement(Achievement achievement, int numeroAchievement)
    {
        ProgressoAchievement[] listaProgresso = controller.salvataggio.listaProgressoAchievement;
        if (listaProgresso[numeroAchievement] == null)
            listaProgresso[numeroAchievement] = new ProgressoAchievement() { idAchievement = achievement.idAchievement };
        listaProgresso[numeroAchievement].completato = true;
        controller.Salva();

        EasyMobileProManager.Instance.SbloccaAchievement(achievement.idAchievement);
        controller.Toast(toastDiamante);
    }
}
