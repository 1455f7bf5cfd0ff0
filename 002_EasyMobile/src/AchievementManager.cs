using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public Controller controller;
    public DatiToast toastDiamante;
    [Reordable]
    public Achievement[] listaAchievement;

    /// <summary>
    /// Equality achievements complete only on an exact value; the rest complete at the threshold or
    /// above, so repeated calls can complete the same one again.
    /// </summary>
    public void ControllaAchievement(EventoAchievement evento, int valore)
    {
        //controlla se ce achievement da fare
        for (int i = 0; i < listaAchievement.Length; i++)
        {
            // The index in listaAchievement is passed along, so reordering the array changes which
            // number each achievement reports.
            if (listaAchievement[i].evento == evento)
            {
                if (listaAchievement[i].controllaUguaglianzaAlValore)
                {
                    if (valore == listaAchievement[i].valore)
                        CompletaAchievement(listaAchievement[i], i);
                }
                else if (valore >= listaAchievement[i].valore)
                    CompletaAchievement(listaAchievement[i], i);
            }
        }
    }
    void CompletaAchievement(Achievement achievement, int numeroAchievement)
    {
        controller.achievement.CompletaAchievement(achievement, numeroAchievement);
    }
}
