/*
 * A singleton component holds every Tween in one list, creates them through static factories and
 * steps them each frame. Every factory ends in CreaTween, which makes sure the manager exists,
 * fills a fresh Tween with start value, target, duration and a straight Bezier path, and calls
 * PlayTween. The caller can then reshape the path or set delay, curve and callbacks on the
 * returned tween. Update and FixedUpdate both call Avanza, which steps the tweens meant for that
 * loop and drops those marked for deletion. The pause, query and cancel helpers read the same
 * list, filtered per GameObject by TweenSuGameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// With an order this low, Unity runs this component's Awake and Update ahead of scripts left at
/// the default order of zero.
/// </summary>
[ DefaultExecutionOrder( -10000 ) ]
public class LorrariaTween : SingletonIstanziabile<LorrariaTween> {
	[ ReadOnly ]
	public Int32 tweenGenerati;
	[ ReadOnly ]
	public Int32 tweenAttivi;
	/// <summary>
	/// A tween stays here until RimuoviTween takes it out, either from Avanza once it is marked for
	/// deletion or from CancellaTweenCompletati.
	/// </summary>
	public List<Tween> listaTween =  new List<Tween>(  );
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
	/// <summary>
	/// One curve object per preset; GetCurvaAnimazione returns these same references, so editing
	/// the keys of a returned curve changes it for every tween using that preset.
	/// </summary>
	private void CreaCurveAnimazioneCache(){
		curvaAnimazioneLineare = CurvaAnimazione.Lineare();
		curvaAnimazioneLineareInversa = CurvaAnimazione.LineareInversa();
		curvaAnimazioneSmooth = CurvaAnimazione.Smooth();
		curvaAnimazioneEsponenziale = CurvaAnimazione.Esponenziale();
		curvaAnimazioneLogaritmica = CurvaAnimazione.Logaritmica();
		curvaAnimazioneBackOut = CurvaAnimazione.BackOut();
		curvaAnimazioneBackIn = CurvaAnimazione.BackIn();
		curvaAnimazionePulse = CurvaAnimazione.Pulse();
	}
	/// <summary>
	/// Builds the manager on its own object when the scene has none, so the factories always have a
	/// list to register into.
	/// </summary>
	public void Crea(){
		// The IsCreato check keeps a second manager from being built; the new object survives
		// scene loads through DontDestroyOnLoad.
		if( IsCreato )
			return;
		GameObject oggetto = new GameObject( "LorrariaTween" );
		DontDestroyOnLoad( oggetto );
		oggetto.AddComponent<LorrariaTween>(  );
	}
	/// <summary>
	/// Lazy creation for the static factories; unlike Crea, the object made here is not passed to
	/// DontDestroyOnLoad.
	/// </summary>
	static LorrariaTween Istanza(  ){
		if( !IsCreato )
			new GameObject( "LorrariaTween" ).AddComponent<LorrariaTween>(  );
		return Instance;
	}
	/// <summary>
	/// The cached curves are shared by every tween that asks for a preset, so they are built once here.
	/// </summary>
	public AnimationCurve GetCurvaAnimazione( TipoCurvaAnimazione tipoCurvaAnimazione ){
		// Any value not listed, Lineare included, falls to default and gets the linear curve.
		switch( tipoCurvaAnimazione ){
			case TipoCurvaAnimazione.LineareInversa: return curvaAnimazioneLineareInversa;
			case TipoCurvaAnimazione.Smooth: return curvaAnimazioneSmooth;
			case TipoCurvaAnimazione.Esponenziale: return curvaAnimazioneEsponenziale;
			case TipoCurvaAnimazione.Logaritmica: return curvaAnimazioneLogaritmica;
			case TipoCurvaAnimazione.BackOut: return curvaAnimazioneBackOut;
			case TipoCurvaAnimazione.BackIn: return curvaAnimazioneBackIn;
			case TipoCurvaAnimazione.Pulse: return curvaAnimazionePulse;
			default: return curvaAnimazioneLineare;
		}
	}
	/// <summary>
	/// AddComponent runs Awake at once, so when Istanza returns inside CreaTween the curve cache is
	/// already filled.
	/// </summary>
	public override void Awake(){
		base.Awake(  );
		CreaCurveAnimazioneCache(  );
	}
	private void Update(){
		// Stored before Avanza, so tweens stepped in this pass can read this frame's delta times
		// from the manager.
		deltaTime = Time.deltaTime;
		unscaledDeltaTime = Time.unscaledDeltaTime;
		Avanza( false );
	}
	private void FixedUpdate(){
		// Only tweens with runOnFixedUpdate set are stepped here; deltaTime is not refreshed.
		Avanza( true );
	}
	/// <summary>
	/// Advances the tweens of one loop and retires those marked for removal; the list is walked on a
	/// copy, so callbacks may start or cancel tweens.
	/// </summary>
	void Avanza( bool fixedUpdate ){
		foreach( Tween tween in listaTween.ToArray(  ) ){
			// Tweens marked earlier, by Cancella between frames for example, are dropped without
			// another step, whichever loop is running.
			if( tween.prontoPerEssereEliminato ){
				RimuoviTween( tween );
				continue;
			}
			// A tween belonging to the other loop is skipped here and stepped when that loop calls
			// Avanza.
			if( tween.runOnFixedUpdate == fixedUpdate )
				tween.Update(  );
			// A tween that finished or cancelled itself during this step leaves the list now
			// rather than a pass later.
			if( tween.prontoPerEssereEliminato )
				RimuoviTween( tween );
		}
		tweenAttivi = listaTween.Count;
	}
	/// <summary>
	/// Repeated registration of the same tween does nothing, so neither the list nor tweenGenerati
	/// grows twice.
	/// </summary>
	public void AggiungiTween( Tween tween ){
		if( listaTween.Contains( tween ) )
			return;
		listaTween.Add( tween );
		tweenGenerati++;
		tweenAttivi = listaTween.Count;
	}
	/// <summary>
	/// List.Remove on a tween no longer in the list returns false and leaves it unchanged, so the
	/// copy walked in Avanza can reach an already removed tween without harm to the list.
	/// </summary>
	public void RimuoviTween( Tween tween ){
		listaTween.Remove( tween );
		// Tweens created with a null GameObject have no transform, as in DelayedCall( null, ... ),
		// so only the list is updated for them.
		if( tween.transform != null )
			tween.transform.RimuoviTweenSensaCancellarlo( tween );
		tweenAttivi = listaTween.Count;
	}
	public List<Tween> TweenSuGameObject( GameObject gameObject ){
		// A new list each call, so callers may cancel or pause while looping over it. Tweens
		// already marked for deletion are left out. A null argument matches the tweens made
		// without a GameObject.
		return listaTween.FindAll( tween => tween.gameObject == gameObject && !tween.prontoPerEssereEliminato );
	}
	/// <summary>
	/// Every factory ends here: the tween goes along a Bezier with its handles at a third and two thirds of
	/// the way, a path linear in time, is registered and returned for the caller's settings.
	/// </summary>
	static Tween CreaTween( GameObject gameObject, Tween.TipoTween tipoTween, Vector3 valoreIniziale, Vector3 valoreDaRaggiungere, float tempo ){
		// Ensures the manager exists before PlayTween runs on the new tween.
		Istanza(  );
		Tween tween = new Tween(  );
		tween.Reset(  );
		tween.tipoTween = tipoTween;
		tween.gameObject = gameObject;
		// The null guard lets DelayedCall and similar factories run without an object.
		tween.transform = gameObject != null ? gameObject.transform : null;
		tween.tempo = tempo;
		tween.valoreVector3Iniziale = valoreIniziale;
		tween.valoreVector3DaRaggiungere = valoreDaRaggiungere;
		// Muovi with a curve, Punch, Shake, CameraHitPOV, Salta and Alpha on a Renderer later
		// replace or edit this default path.
		tween.curvaBezierMovimento = CurvaLineare( valoreIniziale, valoreDaRaggiungere );
		tween.PlayTween(  );
		return tween;
	}
	/// <summary>
	/// With inizio ( 0, 0, 0 ) and fine ( 3, 0, 0 ) the handles are ( 1, 0, 0 ) and ( 2, 0, 0 );
	/// evenly spaced control points reduce the cubic Bezier to inizio + t * ( fine - inizio ).
	/// </summary>
	static CurvaBezier CurvaLineare( Vector3 inizio, Vector3 fine ){
		return new CurvaBezier { puntoIniziale = inizio, manigliaIniziale = Vector3.Lerp( inizio, fine, 1f / 3f ), manigliaFinale = Vector3.Lerp( inizio, fine, 2f / 3f ), puntoFinale = fine };
	}
	public static Tween DelayedCall( GameObject gameObject, Action metodoDaInvocare, float delay ){
		// Duration zero with both ends at zero: the whole wait lies in delay, and the GameObject
		// is only what the per-object helpers match on.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.DelayedCall, Vector3.zero, Vector3.zero, 0f );
		tween.delayedCall = metodoDaInvocare;
		tween.delay = delay;
		return tween;
	}
	public static Tween Valore( GameObject gameObject, float valoreIniziale, float valoreDaRaggiungere, float tempo ){
		// The float rides on x of the path vector: Valore( go, 0, 10, 2 ) gives a path from ( 0,
		// 0, 0 ) to ( 10, 0, 0 ) over two seconds.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.ValoreFloat, new Vector3( valoreIniziale, 0, 0 ), new Vector3( valoreDaRaggiungere, 0, 0 ), tempo );
		tween.valoreFloatIniziale = tween.valoreFloatTweening = valoreIniziale;
		tween.valoreFloatDaRaggiungere = valoreDaRaggiungere;
		return tween;
	}
	public static Tween Valore( GameObject gameObject, Vector3 valoreIniziale, Vector3 valoreDaRaggiungere, float tempo ){
		// CreaTween already set the Vector3 start and target; only the running value is filled
		// here.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.ValoreVector3, valoreIniziale, valoreDaRaggiungere, tempo );
		tween.valoreVector3Tweening = valoreIniziale;
		return tween;
	}
	public static Tween Valore( GameObject gameObject, Vector2 valoreIniziale, Vector2 valoreDaRaggiungere, float tempo ){
		// Each Vector2 converts to a Vector3 with z at 0 for the path, while the Vector2 fields
		// keep the values as given.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.ValoreVector2, valoreIniziale, valoreDaRaggiungere, tempo );
		tween.valoreVector2Iniziale = tween.valoreVector2Tweening = valoreIniziale;
		tween.valoreVector2DaRaggiungere = valoreDaRaggiungere;
		return tween;
	}
	/// <summary>
	/// A colour runs on the object's ElementoGrafico (added when missing) from the given start colour.
	/// </summary>
	public static Tween Colore( GameObject gameObject, Color coloreIniziale, Color coloreDaRaggiungere, float tempo ){
		ElementoGrafico elementoGrafico = PrendiElementoGrafico( gameObject );
		// The start colour is written before the tween runs, so an object showing another colour
		// jumps to it at once.
		elementoGrafico.colore = coloreIniziale;
		return TweenColore( gameObject, elementoGrafico, null, coloreIniziale, coloreDaRaggiungere, tempo );
	}
	public static Tween Colore( UnityEngine.UI.Graphic graphic, Color coloreDaRaggiungere, float tempo ){
		// The component's current colour is passed as the start, so the write in Colore leaves the
		// colour as it was.
		return Colore( graphic.gameObject, graphic.color, coloreDaRaggiungere, tempo );
	}
	public static Tween Colore( SpriteRenderer spriteRenderer, Color coloreDaRaggiungere, float tempo ){
		return Colore( spriteRenderer.gameObject, spriteRenderer.color, coloreDaRaggiungere, tempo );
	}
	public static Tween Colore( TextMesh textMesh, Color coloreDaRaggiungere, float tempo ){
		return Colore( textMesh.gameObject, textMesh.color, coloreDaRaggiungere, tempo );
	}
	public static Tween Colore( Renderer renderer, Color coloreDaRaggiungere, float tempo ){
		// The colour is taken from sharedMaterial, the material the renderer shares with others.
		return Colore( renderer.gameObject, renderer.sharedMaterial, coloreDaRaggiungere, tempo );
	}
	/// <summary>
	/// A material tween works on per-object copies of the material, so the shared asset is left alone.
	/// </summary>
	public static Tween Colore( GameObject gameObject, Material material, Color coloreDaRaggiungere, float tempo ){
		// GetColore is called without a property name here, while the Renderer Alpha overload
		// passes one.
		return TweenColore( gameObject, null, material, material.GetColore(  ), coloreDaRaggiungere, tempo );
	}
	public static Tween Colore( GameObject gameObject, Color coloreDaRaggiungere, float tempo ){
		// The object's current colour becomes the start, read after PrendiElementoGrafico has
		// refreshed its components.
		return Colore( gameObject, PrendiElementoGrafico( gameObject ).colore, coloreDaRaggiungere, tempo );
	}
	static Tween TweenColore( GameObject gameObject, ElementoGrafico elementoGrafico, Material material, Color coloreIniziale, Color coloreDaRaggiungere, float tempo ){
		// Whatever the colours, the path runs from Vector3.zero to Vector3.one; the colours
		// themselves are held in the two colour fields.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Colore, Vector3.zero, Vector3.one, tempo );
		tween.elementoGrafico = elementoGrafico;
		tween.usaSharedMaterial = elementoGrafico != ElementoGrafico.Null;
		tween.myMaterial = material;
		tween.valoreColoreIniziale = coloreIniziale;
		tween.valoreColoreDaRaggiungere = coloreDaRaggiungere;
		return tween;
	}
	/// <summary>
	/// The first colour or alpha tween on a plain object attaches an ElementoGrafico;
	/// AggiornaComponenti runs on every call, on existing components too.
	/// </summary>
	static ElementoGrafico PrendiElementoGrafico( GameObject gameObject ){
		ElementoGrafico elementoGrafico = gameObject.GetComponent<ElementoGrafico>(  );
		if( elementoGrafico == null )
			elementoGrafico = gameObject.AddComponent<ElementoGrafico>(  );
		elementoGrafico.AggiornaComponenti(  );
		return elementoGrafico;
	}
	public static Tween Audio( AudioSource audioSource, float valoreDaRaggiungere, float tempo ){
		// The volume is read when the tween is created, not when any later delay ends.
		Tween tween = CreaTween( audioSource.gameObject, Tween.TipoTween.Audio, new Vector3( audioSource.volume, 0, 0 ), new Vector3( valoreDaRaggiungere, 0, 0 ), tempo );
		tween.audioSource = audioSource;
		return tween;
	}
	public static Tween Alpha( CanvasGroup canvasGroup, float valoreDaRaggiungere, float tempo ){
		// A plain float tween whose update callback writes the value into this CanvasGroup's
		// alpha.
		return Valore( canvasGroup.gameObject, canvasGroup.alpha, valoreDaRaggiungere, tempo ).SetOnUpdate( ( float valore ) => canvasGroup.alpha = valore );
	}
	public static Tween Alpha( UnityEngine.UI.Graphic graphic, float valoreDaRaggiungere, float tempo ){
		// The Graphic, SpriteRenderer and TextMesh overloads only supply the object; the fade runs
		// through its ElementoGrafico.
		return Alpha( graphic.gameObject, valoreDaRaggiungere, tempo );
	}
	public static Tween Alpha( SpriteRenderer spriteRenderer, float valoreDaRaggiungere, float tempo ){
		return Alpha( spriteRenderer.gameObject, valoreDaRaggiungere, tempo );
	}
	public static Tween Alpha( TextMesh textMesh, float valoreDaRaggiungere, float tempo ){
		return Alpha( textMesh.gameObject, valoreDaRaggiungere, tempo );
	}
	public static Tween Alpha( Renderer renderer, float valoreDaRaggiungere, float tempo, String nomeProprietaColore = null ){
		// The material overload reads the default colour; start colour and path are then redone
		// from nomeProprietaColore. A named property at alpha 0.5 with target 0 gives a path from
		// ( 0.5, 0, 0 ) to ( 0, 0, 0 ).
		Tween tween = Alpha( renderer.gameObject, renderer.sharedMaterial, valoreDaRaggiungere, tempo );
		tween.nomeProprietaColore = nomeProprietaColore;
		tween.valoreColoreIniziale = renderer.sharedMaterial.GetColore( nomeProprietaColore );
		tween.curvaBezierMovimento = CurvaLineare( new Vector3( tween.valoreColoreIniziale.a, 0, 0 ), new Vector3( valoreDaRaggiungere, 0, 0 ) );
		return tween;
	}
	public static Tween Alpha( GameObject gameObject, Material material, float valoreDaRaggiungere, float tempo ){
		Color coloreIniziale = material.GetColore(  );
		// The path carries only the alpha on x; the full start colour is kept in
		// valoreColoreIniziale.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Alfa, new Vector3( coloreIniziale.a, 0, 0 ), new Vector3( valoreDaRaggiungere, 0, 0 ), tempo );
		tween.myMaterial = material;
		tween.valoreColoreIniziale = coloreIniziale;
		return tween;
	}
	/// <summary>
	/// Fades whatever the object shows (UI graphic, sprite, text, CanvasGroup) through its ElementoGrafico.
	/// </summary>
	public static Tween Alpha( GameObject gameObject, float valoreDaRaggiungere, float tempo ){
		ElementoGrafico elementoGrafico = PrendiElementoGrafico( gameObject );
		// The fade starts from elementoGrafico.alfa, read at creation, and the whole current
		// colour is kept beside it.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Alfa, new Vector3( elementoGrafico.alfa, 0, 0 ), new Vector3( valoreDaRaggiungere, 0, 0 ), tempo );
		tween.elementoGrafico = elementoGrafico;
		tween.usaSharedMaterial = true;
		tween.valoreColoreIniziale = elementoGrafico.colore;
		return tween;
	}
	public static Tween Scala( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		// Scala( go, 2, t ) targets ( 2, 2, 2 ) whatever the current proportions.
		return Scala( gameObject, Vector3.one * scalaDaRaggiungere, tempo );
	}
	public static Tween Scala( GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo ){
		return CreaTween( gameObject, Tween.TipoTween.Scala, gameObject.transform.localScale, scalaDaRaggiungere, tempo );
	}
	public static Tween ScalaX( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		// ScalaX, ScalaY and ScalaZ, like the single-axis Muovi and Ruota factories, build the
		// whole target from the transform's current value, so start and target are both fixed at
		// creation.
		return Scala( gameObject, gameObject.transform.localScale.ModificaX( scalaDaRaggiungere ), tempo );
	}
	public static Tween ScalaY( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return Scala( gameObject, gameObject.transform.localScale.ModificaY( scalaDaRaggiungere ), tempo );
	}
	public static Tween ScalaZ( GameObject gameObject, float scalaDaRaggiungere, float tempo ){
		return Scala( gameObject, gameObject.transform.localScale.ModificaZ( scalaDaRaggiungere ), tempo );
	}
	public static Tween Muovi( GameObject gameObject, Vector3 posizioneDaRaggiungere, float tempo ){
		// Works on the world position, while Salta and Shake read localPosition.
		return CreaTween( gameObject, Tween.TipoTween.Muovi, gameObject.transform.position, posizioneDaRaggiungere, tempo );
	}
	public static Tween Muovi( GameObject gameObject, CurvaBezier curvaBezierDaSeguire, float tempo ){
		// Start and target fields keep the current position; the path, end points included, is the
		// caller's curve.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Muovi, gameObject.transform.position, gameObject.transform.position, tempo );
		tween.curvaBezierMovimento = curvaBezierDaSeguire;
		return tween;
	}
	public static Tween MuoviX( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return Muovi( gameObject, gameObject.transform.position.ModificaX( coordinataDaRaggiungere ), tempo );
	}
	public static Tween MuoviY( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return Muovi( gameObject, gameObject.transform.position.ModificaY( coordinataDaRaggiungere ), tempo );
	}
	public static Tween MuoviZ( GameObject gameObject, float coordinataDaRaggiungere, float tempo ){
		return Muovi( gameObject, gameObject.transform.position.ModificaZ( coordinataDaRaggiungere ), tempo );
	}
	public static Tween Ruota( GameObject gameObject, Vector3 angoliDaRaggiungere, float tempo ){
		// Unity reports eulerAngles in the range 0 to 360, so a z rotation of -30 is read as a
		// start of 330.
		return CreaTween( gameObject, Tween.TipoTween.Ruota, gameObject.transform.eulerAngles, angoliDaRaggiungere, tempo );
	}
	public static Tween RuotaX( GameObject gameObject, float angolo, float tempo ){
		return Ruota( gameObject, gameObject.transform.eulerAngles.ModificaX( angolo ), tempo );
	}
	public static Tween RuotaY( GameObject gameObject, float angolo, float tempo ){
		return Ruota( gameObject, gameObject.transform.eulerAngles.ModificaY( angolo ), tempo );
	}
	public static Tween RuotaZ( GameObject gameObject, float angolo, float tempo ){
		return Ruota( gameObject, gameObject.transform.eulerAngles.ModificaZ( angolo ), tempo );
	}
	public static Tween Ruota( GameObject gameObject, Quaternion rotazioneDaRaggiungere, float tempo ){
		// The path still comes from the euler angles of the target; the quaternion fields are
		// filled afterwards.
		Tween tween = Ruota( gameObject, rotazioneDaRaggiungere.eulerAngles, tempo );
		tween.valoreQuaternioneIniziale = gameObject.transform.rotation;
		tween.valoreQuaternioneDaRaggiungere = rotazioneDaRaggiungere;
		return tween;
	}
	public static Tween Punch( GameObject gameObject, float scalaDaRaggiungere = 1.2f, float scalaIniziale = 1f, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		// The scale snaps to scalaIniziale first: with the defaults the object is set to 1, then
		// swells toward 1.2 and back.
		gameObject.transform.localScale = Vector3.one * scalaIniziale;
		return Punch( gameObject, Vector3.one * scalaDaRaggiungere, tempo, curvaAnimazione );
	}
	public static Tween Punch( GameObject gameObject, Vector3 scalaDaRaggiungere, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		// The scale goes out to the target and back to where it was: both handles sit on the target.
		Vector3 scalaIniziale = gameObject.transform.localScale;
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Scala, scalaIniziale, scalaDaRaggiungere, tempo );
		// At t = 0.5 this path gives a quarter of the start plus three quarters of the target:
		// 0.25 * 1 + 0.75 * 1.2 = 1.15 with the defaults, so the target itself is never reached.
		tween.curvaBezierMovimento = new CurvaBezier { puntoIniziale = scalaIniziale, manigliaIniziale = scalaDaRaggiungere, manigliaFinale = scalaDaRaggiungere, puntoFinale = scalaIniziale };
		tween.curvaAnimazione = curvaAnimazione;
		return tween;
	}
	public static void Shake( GameObject gameObject, float tempoVibrazioneTotale = 0.5f, float magnitudine = 0.5f, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null ){
		// Four vibrations share the total time: 0.5 seconds gives 0.125 each.
		Shake( gameObject, 4, tempoVibrazioneTotale / 4, magnitudine, null, posizioneLocaleIniziale, modificatoreAssi );
	}
	public static void Shake( GameObject gameObject, int numeroVibrazioni, float tempoPerVibrazione, float magnitudine, AnimationCurve curvaAnimazione = null, Vector3? posizioneLocaleIniziale = null, Vector3? modificatoreAssi = null ){
		// One punch a vibration, one after the other, each swinging the axis out and back through its
		// start; the curve, when given, scales the magnitude along the shake.
		Vector3 posizione = posizioneLocaleIniziale ?? gameObject.transform.localPosition;
		Vector3 assi = modificatoreAssi ?? Vector3.right;
		for( int i = 0; i < numeroVibrazioni; i++ ){
			// The curve is sampled at i / numeroVibrazioni, so for four vibrations at 0, 0.25, 0.5
			// and 0.75, never at 1.
			float ampiezza = magnitudine * ( curvaAnimazione != null ? curvaAnimazione.Evaluate( ( float )i / numeroVibrazioni ) : 1f );
			Tween tween = CreaTween( gameObject, Tween.TipoTween.Punch, Vector3.zero, Vector3.zero, tempoPerVibrazione );
			// Only one axis moves, the first non-zero in x, y, z order: modificatoreAssi ( 0, 2, 1
			// ) moves y alone at twice the magnitude. An all-zero vector flags no axis and gives
			// zero amplitude.
			tween.muoviX = assi.x != 0;
			tween.muoviY = !tween.muoviX && assi.y != 0;
			tween.muoviZ = !tween.muoviX && !tween.muoviY && assi.z != 0;
			tween.valoreFloatIniziale = tween.muoviX ? posizione.x : ( tween.muoviY ? posizione.y : posizione.z );
			float ampiezzaAsse = ampiezza * ( tween.muoviX ? assi.x : ( tween.muoviY ? assi.y : assi.z ) );
			// End points are left at zero, so the path is an offset around the start:
			// 3t(1-t)(1-2t) times the amplitude, about +0.14 at a quarter and -0.14 at three
			// quarters for magnitude 0.5.
			tween.curvaBezierMovimento = new CurvaBezier { manigliaIniziale = new Vector3( ampiezzaAsse, 0, 0 ), manigliaFinale = new Vector3( -ampiezzaAsse, 0, 0 ) };
			// Delays of 0, 0.125, 0.25 and 0.375 seconds place four 0.125-second vibrations back
			// to back.
			tween.SetDelay( i * tempoPerVibrazione );
			// A later punch must not cancel the earlier ones that are still waiting.
			tween.nonCancellabile = true;
		}
	}
	public static void CameraHitPOV( Camera telecamera = null, float fovIniziale = 0f, float fovFinale = 0f, int numeroVibrazioni = 4, float tempoPerVibrazione = 0.1f, AnimationCurve curvaAnimazione = null ){
		if( telecamera == null )
			telecamera = Camera.main;
		if( telecamera == null )
			return;
		// Zero means "use the camera's current value"; with both left at zero, fovFinale equals
		// fovIniziale and the view does not change.
		if( fovIniziale == 0f )
			fovIniziale = telecamera.fieldOfView;
		if( fovFinale == 0f )
			fovFinale = fovIniziale;
		// Each vibration pulls the field of view towards fovFinale and back, weaker along the curve.
		for( int i = 0; i < numeroVibrazioni; i++ ){
			// Without a curve the factor is 1, so every vibration aims at fovFinale.
			float fovVibrazione = Mathf.Lerp( fovIniziale, fovFinale, curvaAnimazione != null ? curvaAnimazione.Evaluate( ( float )i / numeroVibrazioni ) : 1f );
			Tween tween = CreaTween( telecamera.gameObject, Tween.TipoTween.ValoreFloat, new Vector3( fovIniziale, 0, 0 ), new Vector3( fovVibrazione, 0, 0 ), tempoPerVibrazione );
			// Only the end moves back to the start; the handles stay at the thirds of the original
			// line. From 60 toward 70 they sit at 63.33 and 66.67, and halfway the view reaches
			// 63.75.
			tween.curvaBezierMovimento.puntoFinale = new Vector3( fovIniziale, 0, 0 );
			tween.nonCancellabile = true;
			// The callback captures telecamera, so each vibration writes to the camera chosen
			// above.
			tween.SetDelay( i * tempoPerVibrazione ).SetOnUpdate( ( float valore ) => telecamera.fieldOfView = valore );
		}
	}
	public static Tween Salta( GameObject gameObject, Vector3 direzioneSalto, float tempo = 0.3f, AnimationCurve curvaAnimazione = null ){
		// A hop: out along direzioneSalto and back down to the local start.
		Vector3 posizioneIniziale = gameObject.transform.localPosition;
		// Both ends sit at the local start and both handles at start plus direzioneSalto; with a
		// direction of ( 0, 1, 0 ) the path reaches 0.75 up at t = 0.5.
		Tween tween = CreaTween( gameObject, Tween.TipoTween.Salto, posizioneIniziale, posizioneIniziale, tempo );
		tween.curvaBezierMovimento.manigliaIniziale = tween.curvaBezierMovimento.manigliaFinale = posizioneIniziale + direzioneSalto;
		tween.localCoordinate = true;
		tween.curvaAnimazione = curvaAnimazione;
		return tween;
	}
	public static void Pausa( GameObject gameObject ){
		// Does nothing until a manager exists; tweens already marked for deletion are skipped by
		// TweenSuGameObject.
		if( IsCreato )
			foreach( Tween tween in Instance.TweenSuGameObject( gameObject ) )
				tween.Pausa(  );
	}
	public static void Pausa( Tween tween ){
		// A null tween is ignored, and no manager check is made.
		tween?.Pausa(  );
	}
	public static void Riprendi( GameObject gameObject ){
		if( IsCreato )
			foreach( Tween tween in Instance.TweenSuGameObject( gameObject ) )
				tween.Riprendi(  );
	}
	public static void Riprendi( Tween tween ){
		tween?.Riprendi(  );
	}
	public static Boolean IsTweening( GameObject gameObject, Tween.TipoTween tipoTween, Tween tweenDaEscludere ){
		// Tweens marked for deletion are already filtered out; of the rest only playing tweens of
		// the given type other than tweenDaEscludere count.
		return IsCreato && Instance.TweenSuGameObject( gameObject ).Exists( tween => tween != tweenDaEscludere && tween.tipoTween == tipoTween && tween.isPlaying );
	}
	public static Boolean IsTweening( GameObject gameObject ){
		return IsCreato && Instance.TweenSuGameObject( gameObject ).Exists( tween => tween.isPlaying );
	}
	public static Boolean IsTweening( GameObject gameObject, Tween.TipoTween tipoTween ){
		return IsTweening( gameObject, tipoTween, null );
	}
	public static Boolean IsTweening( Tween tween ){
		// The Contains check makes a tween already removed from the list report false even if its
		// isPlaying is still set.
		return tween != null && IsCreato && Instance.listaTween.Contains( tween ) && tween.isPlaying;
	}
	/// <summary>
	/// Non-cancellable tweens are left running by every Cancella.
	/// </summary>
	public static void Cancella( GameObject gameObject ){
		// The tweens are only marked here; Avanza takes them out of the list on its next pass.
		if( IsCreato )
			foreach( Tween tween in Instance.TweenSuGameObject( gameObject ) )
				if( !tween.nonCancellabile )
					tween.Cancella(  );
	}
	public static void Cancella( GameObject gameObject, Tween.TipoTween tipoTweenDaCancellare ){
		// A null tween to keep means every cancellable tween of that type on the object is
		// cancelled.
		CancellaTranne( gameObject, null, tipoTweenDaCancellare );
	}
	public static void Cancella( Tween tween ){
		if( tween != null && !tween.nonCancellabile )
			tween.Cancella(  );
	}
	public static void CancellaTutti( Tween.TipoTween tipoTween ){
		// Walks a copy of the whole list, so Cancella callbacks may change it safely during the
		// loop.
		if( IsCreato )
			foreach( Tween tween in Instance.listaTween.ToArray(  ) )
				if( tween.tipoTween == tipoTween && !tween.nonCancellabile )
					tween.Cancella(  );
	}
	public static void CancellaTutti(  ){
		if( IsCreato )
			foreach( Tween tween in Instance.listaTween.ToArray(  ) )
				if( !tween.nonCancellabile )
					tween.Cancella(  );
	}
	/// <summary>
	/// Same filtering as Cancella by type, but tweenDaTenere is spared even when it matches.
	/// </summary>
	public static void CancellaTranne( GameObject gameObject, Tween tweenDaTenere, Tween.TipoTween tipoTweenDaCancellare ){
		if( IsCreato )
			foreach( Tween tween in Instance.TweenSuGameObject( gameObject ) )
				if( tween != tweenDaTenere && tween.tipoTween == tipoTweenDaCancellare && !tween.nonCancellabile )
					tween.Cancella(  );
	}
	/// <summary>
	/// Drops the completed tweens that were kept with SetNonEliminareOnComplete.
	/// </summary>
	public static void CancellaTweenCompletati(  ){
		// Removes directly instead of marking, and does not check nonCancellabile, so completed
		// non-cancellable tweens go too.
		if( IsCreato )
			foreach( Tween tween in Instance.listaTween.ToArray(  ) )
				if( tween.completato )
					Instance.RimuoviTween( tween );
	}
}
