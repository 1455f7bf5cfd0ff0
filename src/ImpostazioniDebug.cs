/*
 * Holds inspector-set switches for development builds, grouped under headers for start-up, a
 * custom save, leaderboard ids and audio. Its one method, PrendiComponenti, looks up the scene's
 * FPS counter and sets its visibility from developmentMode.
 */
using System;
using UnityEngine;

/// <summary>
/// Inspector switches for development builds.
/// </summary>
[Serializable]
public class ImpostazioniDebug
{
	public bool developmentMode;

	public TipoMenu elementoInizialeCaroselloMain;

	public bool attivaMainMenu;

	[Header("Avvio")]
	public bool saltaIntroAStoria;
	public bool saltaInizializzazioneServizi;
	public bool saltaCaricamentoCloud;
	public bool saltaChiediValutazione;
	public bool mostraAdAlloStartUpAltrimentiVaiSubito;

	[Header("Salvataggio personalizzato")]
	public bool personalizzaTutto;
	public int diamanti;
	public bool sbloccaTutteLeMani;
	public bool bloccaTutteLeMani;
	public bool sbloccaTuttiLivelli;
	public bool bloccaTuttiLivelli;
	public int accensioniTotaliUtente;
	public int pioliScalati;
	public float tempoDiGioco;
	public int cadute;
	public int teletrasporti;
	public int esplosioni;
	public int elettrizzazioni;

	[Header("Leaderboard")]
	public string idPunteggioStory;
	public string idPunteggioArcade;
	public string idPunteggioManoMigliore;
	public string idPunteggioManoPeggiore;
	public string idPunteggioCorsaGiorno1;
	public string idPunteggioCorsaGiorno2;
	public string idPunteggioCorsaGiorno3;
	public string idPunteggioCorsaGiorno4;
	public string idPunteggioCorsaGiorno5;
	public string idPunteggioCorsaGiorno6;
	public string idPunteggioCorsaGiorno7;

	[Header("Audio")]
	public bool debugAudio;
	public string testBus;

	/// <summary>
	/// NonSerialized, so this reference never comes from the inspector or a saved asset; it stays
	/// null until PrendiComponenti runs.
	/// </summary>
	[NonSerialized]
	public GameObject fpsCounter;

	/// <summary>
	/// Takes the debug objects of the scene: the FPS counter shows only in development mode.
	/// </summary>
	public void PrendiComponenti()
	{
		// GameObject.Find matches only active objects by name, so a counter that is already
		// inactive is not found and is left hidden.
		this.fpsCounter = GameObject.Find("FpsCounter");

		// The null check covers scenes with no active FpsCounter. When one is found, it stays
		// shown with developmentMode true and is hidden with it false.
		if (this.fpsCounter != null) this.fpsCounter.SetActive(this.developmentMode);
	}
}
