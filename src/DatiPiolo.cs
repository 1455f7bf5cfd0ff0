/*
 * Serializable settings for one peg: a TipoPiolo type, side and movement choices, and float values
 * for positions, timing, price, speed, spring behaviour and special distances. Each choice field
 * has an EnableIf keyed on tipo that lists the peg types it belongs to.
 */
using System;

[Serializable]
public class DatiPiolo
{
	public enum Lato
	{
		Sinistra = 0,
		Destra = 1
	}
	
	/// <summary>
	/// Same values as Lato for the two sides, plus Centro = 2 for the central peg types.
	/// </summary>
	public enum LatoCentrale
	{
		Sinistra = 0,
		Destra = 1,
		Centro = 2
	}
	
	/// <summary>
	/// Two one-sided movements, then two central ones at 2 and 3.
	/// </summary>
	public enum MovimentoMobile
	{
		Sinistra = 0,
		Destra = 1,
		CentraleSimmetrico = 2,
		CentraleAlternato = 3
	}
	
	
	[NoLabel]
	public TipoPiolo tipo;
	[EnableIf("tipo", TipoPiolo.Normale, TipoPiolo.ScaleNormali, TipoPiolo.Mobile, TipoPiolo.MobileAlternato, TipoPiolo.RitardiNormali, TipoPiolo.LentoNormali, TipoPiolo.AccelerazioneNormali, TipoPiolo.DecelerazioneNormali, TipoPiolo.DistanzeNormali)]
	public DatiPiolo.Lato lato;
	[EnableIf("tipo", TipoPiolo.CentraloTriangolo, TipoPiolo.MobileCentrale, TipoPiolo.MobileCentraleAlternato)]
	public DatiPiolo.LatoCentrale latoCentrale;
	[EnableIf("tipo", TipoPiolo.Mobile, TipoPiolo.MobileAlternato, TipoPiolo.MobileCentrale, TipoPiolo.MobileCentraleAlternato, TipoPiolo.DistanzeNormali)]
	public DatiPiolo.MovimentoMobile movimento;
	/// <summary>
	/// Declared range 0 to 1, tied by EnableIf to Mobile and Ghiacciato.
	/// </summary>
	[RangeStackable(0f, 1f)]
	[EnableIf("tipo", TipoPiolo.Mobile, TipoPiolo.Ghiacciato)]
	public float fase;

	// Posizioni e distanze del piolo (Piolo.Posizione e la sincronizzazione dell'editor)
	public float posizioneOrigineDelPiolo;
	public float posizioneSospensioneDelPiolo;
	public float posizioneSpezzataDelPiolo;
	public float distanzaMaxDelPiolo;
	public float longevitaAnimazione;
	public int prezzo;
	public float velocitaDaTastoAMano;
	public float velocitaTornaPosizioneOriginaria;

	// Molla del piolo flessibile
	public float frequenzaSelf, ampiezzaSelf, dampingSelf, delaySelf;
	public float bounceMolla, toleranza, bounce, damping, delay, impatto;

	// Distanze dei pioli magnetico, teletrasporto e invertito
	public float distanzaMagnete;
	public float distanzaTeletrasporto;
	public float distanzaInvertito;
}
