/*
 * Shows a loading transition with a translated phrase chosen by a RandomizerNonRipete whose limits
 * run from 0 to the last index of frasiLoader. Start sets the randomizer up, and
 * InizializzaRandomizer must be called again if the phrases change.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;

public class Loader : MonoBehaviour
{
    public StringaTradotta[] frasiLoader;
    public TMP_Text scrittaFraseLoader;
    public Transizione transizione;

    private RandomizerNonRipete randomizer=null;

    void Start()
    {
        this.InizializzaRandomizer();
    }


    public void InizializzaRandomizer()
    {
        randomizer=null;
        randomizer=new RandomizerNonRipete();
        randomizer.AggiornaLimiti(0,frasiLoader.Length-1);
    }


    public void AppariLoader(bool istantaneo = false)
    {
        int numeroFrase=randomizer.Estrai();
        this.scrittaFraseLoader.text=this.frasiLoader[numeroFrase].GetStringaTradotta();

        this.transizione.Appari();
    }


    public void ScompariLoader(bool istantaneo = false)
    {
        this.transizione.Scompari();
    }
}
