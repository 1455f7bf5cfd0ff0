using System.Collections;
using UnityEngine;

public partial class ManoBoss : MonoBehaviour, IBersaglioPerMissile
{
	/// <summary>
	/// Spara una meteora dal pool verso la mano del giocatore: se arriva, il giocatore è colpito.
	/// Con tutte le meteore in volo il colpo va a vuoto.
	/// </summary>
	private void GeneraProiettile() {
		GameObject oggetto = poolProiettili.Istanzia(posizioneSpawnProiettile.position);
		if(oggetto == null) return;

		PrendiProiettile(oggetto).Spawna(bersaglioProiettili, boss.parametriDifficolta.tempoProiettile, () => boss.ColpisciGiocatoreConProiettile(direzione));

		particellaSparo.Play();
		AudioManager.Instance.Play(suonoSparo);
	}

	/// <summary>
	/// Attacco: la mano schiocca le dita e, dopo l'intervallo tra spari consecutivi, lancia una meteora.
	/// </summary>
	public void Attacca(bool eseguiAutomaticamenteAzioneDopo = true) {
		StartCoroutine(AttaccaCoroutine(eseguiAutomaticamenteAzioneDopo));
	}

	private IEnumerator AttaccaCoroutine(bool eseguiAutomaticamenteAzioneDopo) {
		isAttaccoInCorso = true;
		manoGrafica.SetTriggerAnimazione(TriggerAnimazione.Boss_Snap);
		AudioManager.Instance.Play(suonoSnap);
		yield return new WaitForSeconds(boss.parametriDifficolta.intervalloSpariConsecutivi);

		GeneraProiettile();
		isAttaccoInCorso = false;

		if(eseguiAutomaticamenteAzioneDopo) {
			yield return new WaitForSeconds(boss.parametriDifficolta.intervalloTraAzioni);
			AzioneConclusa(TipoAzioneBoss.Spara);
		}
	}

	/// <summary>
	/// La mano esplode (nel tutorial), colpita dal lato dato.
	/// </summary>
	public void Esplodi(Direzione direzioneEsplosione) {
		Muori();
	}
}
