using Il2CppDummyDll;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs the component named by this attribute on the same GameObject, so adding MusicManager in
/// the editor also adds it and Unity refuses to remove it while MusicManager is there.
/// </summary>
[Attribute(Name = "RequireComponent", RVA = "0x268284", Offset = "0x268284")]
public partial class MusicManager : SingletonIstanziabile<MusicManager>
{
	[FieldOffset(Offset = "0xC")]
	[Attribute(Name = "TooltipAttribute", RVA = "0x275E1C", Offset = "0x275E1C")]
	public AudioSource audioSource;

	[FieldOffset(Offset = "0x10")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x275E50", Offset = "0x275E50")]
	[Attribute(Name = "ReadOnly", RVA = "0x275E50", Offset = "0x275E50")]
	[SerializeField]
	private float volumeMassimo = 1f;

	/// <summary>
	/// Kept separate from isPlaying because a paused track is still loaded. Both are serialized
	/// read-only so their state shows in the inspector during play.
	/// </summary>
	[FieldOffset(Offset = "0x14")]
	[Attribute(Name = "ReadOnly", RVA = "0x275EA8", Offset = "0x275EA8")]
	[SerializeField]
	private bool isPaused;

	[FieldOffset(Offset = "0x15")]
	[Attribute(Name = "ReadOnly", RVA = "0x275ED8", Offset = "0x275ED8")]
	[SerializeField]
	private bool isPlaying;

	/// <summary>
	/// Unity's handle for an asynchronous Resources.LoadAsync request. The asset is only usable
	/// once the request reports isDone.
	/// </summary>
	[FieldOffset(Offset = "0x18")]
	private ResourceRequest richiestaCaricamentoRisorsa;

	/// <summary>
	/// Public flag that other scripts can read to see whether a play, stop, pause or track change
	/// is still running.
	/// </summary>
	[FieldOffset(Offset = "0x1C")]
	[Attribute(Name = "ReadOnly", RVA = "0x275F08", Offset = "0x275F08")]
	public bool isAzioneInCorso;

	/// <summary>
	/// Handle for the coroutine that plays, stops, pauses or changes tracks. Keeping it allows one
	/// running sequence to be stopped before another starts.
	/// </summary>
	[FieldOffset(Offset = "0x20")]
	private Coroutine coroutineMultimedia;

	/// <summary>
	/// Volume changes have their own handle, so they can run or be stopped apart from the playback
	/// coroutine.
	/// </summary>
	[FieldOffset(Offset = "0x24")]
	private Coroutine coroutineVolume;

	[FieldOffset(Offset = "0x28")]
	[Attribute(Name = "HeaderAttribute", RVA = "0x275F18", Offset = "0x275F18")]
	public Debug debug;

	/// <summary>
	/// The six serialized bools below are toggles for ButtonInspector and are enabled only in play
	/// mode. Their names are matched by those attributes, so renaming one can break its button.
	/// </summary>
	[FieldOffset(Offset = "0x2C")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x275F4C", Offset = "0x275F4C")]
	[Attribute(Name = "ButtonInspector", RVA = "0x275F4C", Offset = "0x275F4C")]
	[SerializeField]
	private bool inspector_bottone_17;

	[FieldOffset(Offset = "0x2D")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x275FD8", Offset = "0x275FD8")]
	[Attribute(Name = "ButtonInspector", RVA = "0x275FD8", Offset = "0x275FD8")]
	[SerializeField]
	private bool inwqespector_bottone_17;

	[FieldOffset(Offset = "0x2E")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x276064", Offset = "0x276064")]
	[Attribute(Name = "ButtonInspector", RVA = "0x276064", Offset = "0x276064")]
	[SerializeField]
	private bool i1nspector_bottone_17;

	[FieldOffset(Offset = "0x2F")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x2760F0", Offset = "0x2760F0")]
	[Attribute(Name = "ButtonInspector", RVA = "0x2760F0", Offset = "0x2760F0")]
	[SerializeField]
	private bool i1nspector_botstone_17;

	[FieldOffset(Offset = "0x30")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x27617C", Offset = "0x27617C")]
	[Attribute(Name = "ButtonInspector", RVA = "0x27617C", Offset = "0x27617C")]
	[SerializeField]
	private bool ias1nspector_botstone_17;

	[FieldOffset(Offset = "0x31")]
	[Attribute(Name = "EnableInPlayMode", RVA = "0x276208", Offset = "0x276208")]
	[Attribute(Name = "ButtonInspector", RVA = "0x276208", Offset = "0x276208")]
	[SerializeField]
	private bool i1nspecator_botstone_17;

	/// <summary>
	/// Overrides the singleton base Awake, which Unity calls before Start.
	/// </summary>
	[Address(RVA = "0x41C690", Offset = "0x41C690", VA = "0x41C690", Slot = "4")]
	public override void Awake()
	{
		base.Awake();
		if (audioSource == null) audioSource = GetComponent<AudioSource>();
	}

	[Address(RVA = "0x41C798", Offset = "0x41C798", VA = "0x41C798")]
	private void PlayInspector()
	{
		Play(debug.nomeTraccia, debug.durataTransizione);
	}

	[Address(RVA = "0x41C84C", Offset = "0x41C84C", VA = "0x41C84C")]
	private void StopInspector()
	{
		Stop(debug.durataTransizione);
	}

	[Address(RVA = "0x41C8EC", Offset = "0x41C8EC", VA = "0x41C8EC")]
	private void PausaInspector()
	{
		Pausa(debug.durataTransizione);
	}

	[Address(RVA = "0x41C970", Offset = "0x41C970", VA = "0x41C970")]
	private void RiprendiInspector()
	{
		Riprendi(debug.durataTransizione);
	}

	[Address(RVA = "0x41C9F4", Offset = "0x41C9F4", VA = "0x41C9F4")]
	private void ImpostaVolumeMassimoInspector()
	{
		ImpostaVolumeMassimo(debug.volumeDaImpostare, debug.durataTransizione);
	}

	[Address(RVA = "0x41CAA8", Offset = "0x41CAA8", VA = "0x41CAA8")]
	private void CambiaTracciaInspector()
	{
		CambiaTraccia(debug.nomeTracciaSuccessiva, debug.durataTransizione, debug.durataTransizione);
	}

	[Address(RVA = "0x41CB98", Offset = "0x41CB98", VA = "0x41CB98")]
	private void FermaCoroutineMultimedia()
	{
		if (coroutineMultimedia != null) base.StopCoroutine(coroutineMultimedia);
		coroutineMultimedia = null;
	}

	/// <summary>
	/// A durataFadeOut of 0 is the default. With chiamaGarbageCollector false, no collection is
	/// asked for. callbackCompletata may be null.
	/// </summary>
	[Address(RVA = "0x41C888", Offset = "0x41C888", VA = "0x41C888")]
	public void Stop(float durataFadeOut = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(StopCoroutine(durataFadeOut, chiamaGarbageCollector, callbackCompletata));
	}

	/// <summary>
	/// This name hides MonoBehaviour.StopCoroutine in this class, so calls to it by name here reach
	/// this iterator, not Unity's method.
	/// </summary>
	[Address(RVA = "0x41CBAC", Offset = "0x41CBAC", VA = "0x41CBAC")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281380", Offset = "0x281380")]
	private IEnumerator StopCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	[Address(RVA = "0x41CC98", Offset = "0x41CC98", VA = "0x41CC98")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x2813F0", Offset = "0x2813F0")]
	private IEnumerator StopGenericCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false)
	{
		float volumeIniziale = audioSource.volume;
		for (float t = 0f; t < durataFadeOut; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(volumeIniziale, 0f, t / durataFadeOut);
			yield return null;
		}
		audioSource.volume = 0f;
		audioSource.Stop();
		audioSource.clip = null;
		SetIsPlaying(false);
		SetIsPaused(false);
		if (chiamaGarbageCollector)
		{
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	/// <summary>
	/// nomeTraccia names the track to play. The fade-in defaults to 0 and callbackCompletata
	/// defaults to null.
	/// </summary>
	[Address(RVA = "0x41C7E8", Offset = "0x41C7E8", VA = "0x41C7E8")]
	public void Play(string nomeTraccia, float durataFadeIn = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PlayCoroutine(nomeTraccia, durataFadeIn, callbackCompletata));
	}

	[Address(RVA = "0x41CD70", Offset = "0x41CD70", VA = "0x41CD70")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281460", Offset = "0x281460")]
	private IEnumerator PlayCoroutine(string nomeTraccia, float durataFadeIn = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	/// <summary>
	/// Unlike PlayCoroutine, this variant takes no completion callback.
	/// </summary>
	[Address(RVA = "0x41CE5C", Offset = "0x41CE5C", VA = "0x41CE5C")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x2814D0", Offset = "0x2814D0")]
	private IEnumerator PlayGenericCouroutine(string nomeTraccia, float durataFadeIn = 0f)
	{
		richiestaCaricamentoRisorsa = Resources.LoadAsync<AudioClip>(nomeTraccia);
		yield return richiestaCaricamentoRisorsa;
		audioSource.clip = (AudioClip)richiestaCaricamentoRisorsa.asset;
		audioSource.volume = 0f;
		audioSource.Play();
		SetIsPlaying(true);
		SetIsPaused(false);
		for (float t = 0f; t < durataFadeIn; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(0f, volumeMassimo, t / durataFadeIn);
			yield return null;
		}
		audioSource.volume = volumeMassimo;
	}

	/// <summary>
	/// A single fade duration is used for both directions, since the call either pauses or resumes.
	/// </summary>
	[Address(RVA = "0x41CF34", Offset = "0x41CF34", VA = "0x41CF34")]
	public void TogglePausa(float durataFade = 0f, Action callbackCompletata = null)
	{
		if (isPaused) Riprendi(durataFade, callbackCompletata);
		else Pausa(durataFade, callbackCompletata);
	}

	[Address(RVA = "0x41C91C", Offset = "0x41C91C", VA = "0x41C91C")]
	public void Pausa(float durataFade = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PausaCoroutine(durataFade, callbackCompletata));
	}

	[Address(RVA = "0x41CF48", Offset = "0x41CF48", VA = "0x41CF48")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281540", Offset = "0x281540")]
	private IEnumerator PausaCoroutine(float durataFade = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		float volumeIniziale = audioSource.volume;
		for (float t = 0f; t < durataFade; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(volumeIniziale, 0f, t / durataFade);
			yield return null;
		}
		audioSource.volume = 0f;
		audioSource.Pause();
		SetIsPaused(true);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	[Address(RVA = "0x41C9A0", Offset = "0x41C9A0", VA = "0x41C9A0")]
	public void Riprendi(float durataFade = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(RiprendiCoroutine(durataFade, callbackCompletata));
	}

	[Address(RVA = "0x41D020", Offset = "0x41D020", VA = "0x41D020")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x2815B0", Offset = "0x2815B0")]
	private IEnumerator RiprendiCoroutine(float durataFade = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		audioSource.UnPause();
		SetIsPaused(false);
		float volumeIniziale = audioSource.volume;
		for (float t = 0f; t < durataFade; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(volumeIniziale, volumeMassimo, t / durataFade);
			yield return null;
		}
		audioSource.volume = volumeMassimo;
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	/// <summary>
	/// Fade-out and fade-in times are given apart, so switching tracks can be asymmetric, for
	/// example 1 second out and 0.5 seconds in.
	/// </summary>
	[Address(RVA = "0x41CB24", Offset = "0x41CB24", VA = "0x41CB24")]
	public void CambiaTraccia(string nomeTraccia, float durataFadeOut = 0f, float durataFadeIn = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(CambiaTracciaCoroutine(nomeTraccia, durataFadeOut, durataFadeIn, chiamaGarbageCollector, callbackCompletata));
	}

	[Address(RVA = "0x41D0F8", Offset = "0x41D0F8", VA = "0x41D0F8")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281620", Offset = "0x281620")]
	private IEnumerator CambiaTracciaCoroutine(string nomeTraccia, float durataFadeOut = 0f, float durataFadeIn = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	/// <summary>
	/// durataTransizione of 0 is the default. The ramp toward volume runs on coroutineVolume, not
	/// on the playback coroutine.
	/// </summary>
	[Address(RVA = "0x41CA44", Offset = "0x41CA44", VA = "0x41CA44")]
	public void ImpostaVolumeMassimo(float volume, float durataTransizione = 0f, Action callbackCompletata = null)
	{
		if (coroutineVolume != null) base.StopCoroutine(coroutineVolume);
		coroutineVolume = StartCoroutine(ImpostaVolumeMassimoCoroutine(volume, durataTransizione, callbackCompletata));
	}

	[Address(RVA = "0x41D218", Offset = "0x41D218", VA = "0x41D218")]
	[Attribute(Name = "IteratorStateMachineAttribute", RVA = "0x281690", Offset = "0x281690")]
	private IEnumerator ImpostaVolumeMassimoCoroutine(float volume, float durataTransizione = 0f, Action callbackCompletata = null)
	{
		float volumeIniziale = volumeMassimo;
		for (float t = 0f; t < durataTransizione; t += Time.unscaledDeltaTime)
		{
			volumeMassimo = Mathf.Lerp(volumeIniziale, volume, t / durataTransizione);
			if (isPlaying && !isPaused && !isAzioneInCorso) audioSource.volume = volumeMassimo;
			yield return null;
		}
		volumeMassimo = volume;
		if (isPlaying && !isPaused && !isAzioneInCorso) audioSource.volume = volumeMassimo;
		coroutineVolume = null;
		callbackCompletata?.Invoke();
	}

	[Address(RVA = "0x41D308", Offset = "0x41D308", VA = "0x41D308")]
	private void SetIsPaused(bool valore)
	{
		isPaused = valore;
	}

	[Address(RVA = "0x41D318", Offset = "0x41D318", VA = "0x41D318")]
	private void SetIsPlaying(bool valore)
	{
		isPlaying = valore;
	}

	/// <summary>
	/// Unity calls Reset only in the editor, when the component is first added or reset from the
	/// inspector menu.
	/// </summary>
	[Address(RVA = "0x41D328", Offset = "0x41D328", VA = "0x41D328")]
	private void Reset()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.loop = true;
		volumeMassimo = 1f;
	}

	/// <summary>
	/// Inputs that the inspector buttons read while testing in play mode.
	/// </summary>
	[Serializable]
	public class Debug
	{
		[FieldOffset(Offset = "0x8")]
		public string nomeTraccia;

		[FieldOffset(Offset = "0xC")]
		public string nomeTracciaSuccessiva;

		[FieldOffset(Offset = "0x10")]
		public float durataTransizione;

		/// <summary>
		/// The value is limited to the slider range set by the RangeAttribute.
		/// </summary>
		[FieldOffset(Offset = "0x14")]
		[Attribute(Name = "RangeAttribute", RVA = "0x27D5EC", Offset = "0x27D5EC")]
		public float volumeDaImpostare;
	}
}
