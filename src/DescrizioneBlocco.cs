/*
 * Holds an inspector-edited description of a block: a desired length, a density and, for each of
 * thirteen kinds of pioli, a percentage from 0 to 100 paired with a read-only count derived from
 * it. Editing any percentage reruns CalcolaNumeroPioli, which sums all the percentages and turns
 * each one into a count as its share of densita. Resetta zeroes the percentages, and the counts
 * follow once CalcolaNumeroPioli runs again.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DescrizioneBlocco
{

    [Header("STRINGA DA SELEZIONARE")]
    public int lunghezzaDesiderata;
    [Header("TOTALE PERCENTUALE DISTRIBUITE NEI SINGOLI PERSONAGGI")]
    [Space] public float densita;
    [SerializeField]
    [Space] [ButtonInspector] bool inspector_bottone_89 = false;
    /// <summary>
    /// Each percentage calls CalcolaNumeroPioli when it is edited, so the count field under it
    /// stays in step with it.
    /// </summary>
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliMezzo;
    [ReadOnly] public int numeroPioliMezzo;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliMobili;
    [ReadOnly] public int numeroPioliMobili;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliSalterini;
    [ReadOnly] public int numeroPioliSalterini;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliElettrizzati;
    [ReadOnly] public int numeroPioliElettrizzati;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliGhost;
    [ReadOnly] public int numeroPioliGhost;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliSpezzati;
    [ReadOnly] public int numeroPioliSpezzati;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliGhiacciati;
    [ReadOnly] public int numeroPioliGhiacciati;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliIncandescenti;
    [ReadOnly] public int numeroPioliIncandescenti;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliMagnetici;
    [ReadOnly] public int numeroPioliMagnetici;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliInvertiti;
    [ReadOnly] public int numeroPioliInvertiti;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliSpinati;
    [ReadOnly] public int numeroPioliSpinati;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliRazzo;
    [ReadOnly] public int numeroPioliRazzo;
    [OnValueChanged("CalcolaNumeroPioli")] [RangeStackable(0, 100)] public float percentualePioliTeletrasporto;
    [ReadOnly] public int numeroPioliTeletrasporto;
    /// <summary>
    /// Sum of the thirteen percentages, shown read-only. Nothing here holds it at 100, so the
    /// counts can add up to more or less than densita.
    /// </summary>
    [Space] [SerializeField] [ReadOnly] float percentualeTotale;
    [SerializeField] [ButtonInspector] bool inspector_bottone_48 = false;

    /// <summary>
    /// Clears only the percentages; the counts and percentualeTotale keep their old values until
    /// CalcolaNumeroPioli runs.
    /// </summary>
    public void Resetta()
    {

        percentualePioliMezzo = 0;

        percentualePioliMobili = 0;

        percentualePioliSalterini = 0;

        percentualePioliElettrizzati = 0;

        percentualePioliGhost = 0;

        percentualePioliSpezzati = 0;

        percentualePioliGhiacciati = 0;

        percentualePioliIncandescenti = 0;

        percentualePioliMagnetici = 0;

        percentualePioliInvertiti = 0;

        percentualePioliSpinati = 0;

        percentualePioliRazzo = 0;

        percentualePioliTeletrasporto = 0;
    }

    public void CalcolaNumeroPioli()
    {
        percentualeTotale = percentualePioliMezzo + percentualePioliMobili + percentualePioliSalterini + percentualePioliElettrizzati + percentualePioliGhost + percentualePioliSpezzati + percentualePioliGhiacciati + percentualePioliIncandescenti + percentualePioliMagnetici + percentualePioliInvertiti + percentualePioliSpinati + percentualePioliRazzo + percentualePioliTeletrasporto;

        // Each count is round(densita * percentage / 100). For example, densita 40 with 25% gives
        // 10. Mathf.RoundToInt sends exact halves to the even integer, so densita 10 with 25%
        // gives 2.5, which becomes 2.
        numeroPioliMezzo = Mathf.RoundToInt(densita * percentualePioliMezzo / 100);
        numeroPioliMobili = Mathf.RoundToInt(densita * percentualePioliMobili / 100);
        numeroPioliSalterini = Mathf.RoundToInt(densita * percentualePioliSalterini / 100);
        numeroPioliSpezzati = Mathf.RoundToInt(densita * percentualePioliSpezzati / 100);
        numeroPioliGhost = Mathf.RoundToInt(densita * percentualePioliGhost / 100);
        numeroPioliElettrizzati = Mathf.RoundToInt(densita * percentualePioliElettrizzati / 100);
        numeroPioliIncandescenti = Mathf.RoundToInt(densita * percentualePioliIncandescenti / 100);
        numeroPioliGhiacciati = Mathf.RoundToInt(densita * percentualePioliGhiacciati / 100);
        numeroPioliMagnetici = Mathf.RoundToInt(densita * percentualePioliMagnetici / 100);
        numeroPioliInvertiti = Mathf.RoundToInt(densita * percentualePioliInvertiti / 100);
        numeroPioliSpinati = Mathf.RoundToInt(densita * percentualePioliSpinati / 100);
        numeroPioliRazzo = Mathf.RoundToInt(densita * percentualePioliRazzo / 100);
        numeroPioliTeletrasporto = Mathf.RoundToInt(densita * percentualePioliTeletrasporto / 100);
    }
}
