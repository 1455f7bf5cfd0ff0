using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Execution order -10000 runs this component's Awake and Update before scripts left at the default
/// order of 0.
/// </summary>
[ DefaultExecutionOrder( -10000 ) ]
public class LorrariaTween : SingletonIstanziabile<LorrariaTween> {
	/// <summary>
	/// Shown read-only in the Inspector, so it displays the counter without letting it be edited
	/// there.
	/// </summary>
	[ ReadOnly ]
	public Int32 tweenGenerati;
	[ ReadOnly ]
	public Int32 tweenAttivi;
	/// <summary>
	/// The list is created when the field is initialised, so it is never null before Awake runs.
	/// </summary>
	public List<Tween> listaTween =  new List<Tween>(  );
	/// <summary>
	/// Hidden from the Inspector but still public, so other scripts can read the frame delta stored
	/// here.
	/// </summary>
	[ HideInInspector ]
	public  float deltaTime;
	[ HideInInspector ]
	public  float unscaledDeltaTime;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneLineare;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneLineareInversa;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneSmooth;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneEsponenziale;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneLogaritmica;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneBackOut;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazioneBackIn;
	[ HideInInspector ]
	public  AnimationCurve curvaAnimazionePulse;
	private void CreaCurveAnimazioneCache(){
	}
	public void Crea(){
	}
	public override void Awake(){
	}
	private void Update(){
	}
	private void FixedUpdate(){
	}
	public void AggiungiTween( Tween tween ){
	}
	public void RimuoviTween( Tween tween ){
	}
	public List<Tween> TweenSuGameObject( GameObject gameObject ){
		return default(List<Tween>);
	}
	public static Tween DelayedCall( GameObject gameObject, Action metodoDaInvocare, float delay ){
		return default(Tween);
	}
	public static Tween Valore( GameObject gameObject, float valoreIniziale, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Valore( GameObject gameObject, Vector3 valoreIniziale, Vector3 valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Valore( GameObject gameObject, Vector2 valoreIniziale, Vector2 valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( GameObject gameObject, Color coloreIniziale, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( UnityEngine.UI.Graphic graphic, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( SpriteRenderer spriteRenderer, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( TextMesh textMesh, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( Renderer renderer, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( GameObject gameObject, Material material, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Colore( GameObject gameObject, Color coloreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Audio( AudioSource audioSource, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( CanvasGroup canvasGroup, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( UnityEngine.UI.Graphic graphic, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( SpriteRenderer spriteRenderer, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( TextMesh textMesh, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( Renderer renderer, float valoreDaRaggiungere, float tempo, String nomeProprietaColore = null ){
		return default(Tween);
	}
	public static Tween Alpha( GameObject gameObject, Material material, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Alpha( GameObject gameObject, float valoreDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Scala( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Scala( GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween ScalaX( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween ScalaY( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween ScalaZ( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Muovi( GameObject gameObject, Vector3 posizioneDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Muovi( GameObject gameObject, CurvaBezier curvaBezierDaSeguire, float tempo ){
		return default(Tween);
	}
	public static Tween MuoviX( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween MuoviY( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween MuoviZ( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween Ruota( GameObject gameObject, Vector3 angoliDaRaggiungere, float tempo ){
		return default(Tween);
	}
	public static Tween RuotaX( GameObject gameObject, float angolo, float tempo ){
		return default(Tween);
	}
	public static Tween RuotaY( GameObject gameObject, float angolo, float tempo ){
		return default(Tween);
	}
	public static Tween RuotaZ( GameObject gameObject, float angolo, float tempo ){
		return default(Tween);
	}
	public static Tween Ruota( GameObject gameObject, Quaternion rotazioneDaRaggiungere, float tempo ){
		return default(Tween);
	}
	/// <summary>
	/// With the defaults, the scale goes from 1 to 1.2 over 0.3 seconds. A null curve is the
	/// default value for curvaAnimazione.
	/// </summary>
	public static Tween Punch( GameObject gameObject, float scalaDaRaggiungere = 1.2f, float scalaIniziale = 1f, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		return default(Tween);
	}
	/// <summary>
	/// This overload takes a per-axis target scale instead of one uniform factor and has no
	/// starting-scale parameter.
	/// </summary>
	public static Tween Punch( GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		return default(Tween);
	}
	/// <summary>
	/// Position and axis modifier are nullable, so leaving them as null is different from passing
	/// Vector3.zero.
	/// </summary>
	public static void Shake( GameObject gameObject, float tempoVibrazioneTotale = 0.5f, float magnitudine = 0.5f, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null ){
	}
	/// <summary>
	/// The total duration here is numeroVibrazioni times tempoPerVibrazione, for example 4 × 0.1 =
	/// 0.4 seconds.
	/// </summary>
	public static void Shake( GameObject gameObject, int numeroVibrazioni, float tempoPerVibrazione, float magnitudine, AnimationCurve curvaAnimazione = null, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null ){
	}
	/// <summary>
	/// Returns void, so the caller gets no Tween to pause or cancel. With the defaults, 4
	/// vibrations of 0.1 seconds last 0.4 seconds in total.
	/// </summary>
	public static void CameraHitPOV( Camera telecamera = null, float fovIniziale = 0f, float fovFinale = 0f, int numeroVibrazioni = 4, float tempoPerVibrazione = 0.1f, AnimationCurve curvaAnimazione = null ){
	}
	public static Tween Salta( GameObject gameObject, Vector3 direzioneSalto, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		return default(Tween);
	}
	public static void Pausa( GameObject gameObject ){
	}
	public static void Pausa( Tween tween ){
	}
	public static void Riprendi( GameObject gameObject ){
	}
	public static void Riprendi( Tween tween ){
	}
	/// <summary>
	/// The tween passed in tweenDaEscludere is left out of the check, so a tween can ask whether
	/// other tweens of the same type are running.
	/// </summary>
	public static Boolean IsTweening( GameObject gameObject, Tween.TipoTween tipoTween, Tween tweenDaEscludere ){
		return default(Boolean);
	}
	public static Boolean IsTweening( GameObject gameObject ){
		return default(Boolean);
	}
	public static Boolean IsTweening( GameObject gameObject, Tween.TipoTween tipoTween ){
		return default(Boolean);
	}
	public static Boolean IsTweening( Tween tween ){
		return default(Boolean);
	}
	public static void Cancella( GameObject gameObject ){
	}
	public static void Cancella( GameObject gameObject, Tween.TipoTween tipoTweenDaCancellare ){
	}
	public static void Cancella( Tween tween ){
	}
	public static void CancellaTutti( Tween.TipoTween tipoTween ){
	}
	public static void CancellaTutti(  ){
	}
	/// <summary>
	/// tweenDaTenere names one tween on the object that is kept while the others of the given type
	/// are cancelled.
	/// </summary>
	public static void CancellaTranne( GameObject gameObject, Tween tweenDaTenere, Tween.TipoTween tipoTweenDaCancellare ){
	}
	public static void CancellaTweenCompletati(  ){
	}
}
