/*
 * Plays music clips loaded by name from Resources through one AudioSource, fading volume with
 * unscaled time so fades still run when Time.timeScale is 0. Every public playback action (Play,
 * Stop, Pausa, Riprendi, CambiaTraccia) first stops whatever coroutine is in coroutineMultimedia
 * and then starts its own, so only the latest transition runs. Volume target changes run in their
 * own slot, coroutineVolume, and touch the source only while no transition is marked by
 * isAzioneInCorso. Fades in and resumes climb to volumeMassimo.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs the component that its RequireComponent names on the same GameObject, so adding MusicManager in
/// the editor also adds it and Unity refuses to remove it while MusicManager is there.
/// </summary>
public partial class MusicManager : SingletonIstanziabile<MusicManager>
{
	/// <summary>
	/// Filled in Awake from the same GameObject when nothing was assigned.
	/// </summary>
	public AudioSource audioSource;

	/// <summary>
	/// Level that fade-ins and resumes end at; only ImpostaVolumeMassimo and Reset change it.
	/// </summary>
	[ReadOnly]
	[SerializeField]
	private float volumeMassimo = 1f;

	[ReadOnly]
	[SerializeField]
	private bool isPaused;

	[ReadOnly]
	[SerializeField]
	private bool isPlaying;

	private ResourceRequest richiestaCaricamentoRisorsa;

	/// <summary>
	/// True from the start of a transition coroutine to its end; a replaced coroutine leaves it
	/// true until the new one finishes.
	/// </summary>
	[ReadOnly]
	public bool isAzioneInCorso;

	private Coroutine coroutineMultimedia;

	/// <summary>
	/// Kept apart from coroutineMultimedia so a volume change never cancels a fade, and vice versa.
	/// </summary>
	private Coroutine coroutineVolume;

	/// <summary>
	/// Inside this class the name Debug means this nested type, not UnityEngine.Debug.
	/// </summary>
	public Debug debug;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool inspector_bottone_17;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool inwqespector_bottone_17;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool i1nspector_bottone_17;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool i1nspector_botstone_17;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool ias1nspector_botstone_17;

	[EnableInPlayMode]
	[ButtonInspector]
	[SerializeField]
	private bool i1nspecator_botstone_17;

	public override void Awake()
	{
		base.Awake();
		if (audioSource == null) audioSource = GetComponent<AudioSource>();
	}

	private void PlayInspector()
	{
		Play(debug.nomeTraccia, debug.durataTransizione);
	}

	private void StopInspector()
	{
		Stop(debug.durataTransizione);
	}

	private void PausaInspector()
	{
		Pausa(debug.durataTransizione);
	}

	private void RiprendiInspector()
	{
		Riprendi(debug.durataTransizione);
	}

	private void ImpostaVolumeMassimoInspector()
	{
		ImpostaVolumeMassimo(debug.volumeDaImpostare, debug.durataTransizione);
	}

	private void CambiaTracciaInspector()
	{
		// The same duration serves as both the fade-out and the fade-in.
		CambiaTraccia(debug.nomeTracciaSuccessiva, debug.durataTransizione, debug.durataTransizione);
	}

	private void FermaCoroutineMultimedia()
	{
		// The base prefix makes it explicit that MonoBehaviour's StopCoroutine is meant, since
		// this class declares its own StopCoroutine iterator.
		if (coroutineMultimedia != null) base.StopCoroutine(coroutineMultimedia);
		coroutineMultimedia = null;
	}

	public void Stop(float durataFadeOut = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		// The callback runs only if this coroutine finishes; a later playback call replaces it and
		// the callback is never invoked.
		coroutineMultimedia = StartCoroutine(StopCoroutine(durataFadeOut, chiamaGarbageCollector, callbackCompletata));
	}

	private IEnumerator StopCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	private IEnumerator StopGenericCoroutine(float durataFadeOut = 0f, bool chiamaGarbageCollector = false)
	{
		float volumeIniziale = audioSource.volume;
		// A zero or negative duration skips the loop. Example: from 0.8 over 2 s, at t = 0.5 the
		// volume is Lerp(0.8, 0, 0.25) = 0.6.
		for (float t = 0f; t < durataFadeOut; t += Time.unscaledDeltaTime)
		{
			audioSource.volume = Mathf.Lerp(volumeIniziale, 0f, t / durataFadeOut);
			yield return null;
		}
		// The last loop frame stops short of 0, so the end value is set directly.
		audioSource.volume = 0f;
		audioSource.Stop();
		// Dropping the clip reference lets UnloadUnusedAssets free it when the garbage collector
		// option is on.
		audioSource.clip = null;
		SetIsPlaying(false);
		SetIsPaused(false);
		if (chiamaGarbageCollector)
		{
			// Waits until unloading completes before forcing a collection.
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}

	public void Play(string nomeTraccia, float durataFadeIn = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PlayCoroutine(nomeTraccia, durataFadeIn, callbackCompletata));
	}

	private IEnumerator PlayCoroutine(string nomeTraccia, float durataFadeIn = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	private IEnumerator PlayGenericCouroutine(string nomeTraccia, float durataFadeIn = 0f)
	{
		richiestaCaricamentoRisorsa = Resources.LoadAsync<AudioClip>(nomeTraccia);
		yield return richiestaCaricamentoRisorsa;
		audioSource.clip = (AudioClip)richiestaCaricamentoRisorsa.asset;
		// Starts silent so the loop below can fade in; with a zero duration the volume jumps
		// straight to volumeMassimo.
		audioSource.volume = 0f;
		audioSource.Play();
		SetIsPlaying(true);
		SetIsPaused(false);
		for (float t = 0f; t < durataFadeIn; t += Time.unscaledDeltaTime)
		{
			// Reads volumeMassimo each frame, so a running ImpostaVolumeMassimo ramp shows up
			// mid-fade. Example: target 1 over 2 s, at t = 0.5 the volume is 0.25.
			audioSource.volume = Mathf.Lerp(0f, volumeMassimo, t / durataFadeIn);
			yield return null;
		}
		audioSource.volume = volumeMassimo;
	}

	public void TogglePausa(float durataFade = 0f, Action callbackCompletata = null)
	{
		// isPaused turns true only at the end of a pause fade, so toggling during that fade starts
		// a new pause rather than a resume.
		if (isPaused) Riprendi(durataFade, callbackCompletata);
		else Pausa(durataFade, callbackCompletata);
	}

	public void Pausa(float durataFade = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(PausaCoroutine(durataFade, callbackCompletata));
	}

	private IEnumerator PausaCoroutine(float durataFade = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		// Starts from the current volume, which may be partway through an interrupted fade.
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

	public void Riprendi(float durataFade = 0f, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(RiprendiCoroutine(durataFade, callbackCompletata));
	}

	private IEnumerator RiprendiCoroutine(float durataFade = 0f, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		// Unpausing before the fade lets the sound rise audibly from the 0 left by the pause.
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

	public void CambiaTraccia(string nomeTraccia, float durataFadeOut = 0f, float durataFadeIn = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		FermaCoroutineMultimedia();
		coroutineMultimedia = StartCoroutine(CambiaTracciaCoroutine(nomeTraccia, durataFadeOut, durataFadeIn, chiamaGarbageCollector, callbackCompletata));
	}

	private IEnumerator CambiaTracciaCoroutine(string nomeTraccia, float durataFadeOut = 0f, float durataFadeIn = 0f, bool chiamaGarbageCollector = false, Action callbackCompletata = null)
	{
		isAzioneInCorso = true;
		// Both steps run inside one coroutine, so isAzioneInCorso stays true across the gap
		// between the old and new track.
		yield return StopGenericCoroutine(durataFadeOut, chiamaGarbageCollector);
		yield return PlayGenericCouroutine(nomeTraccia, durataFadeIn);
		isAzioneInCorso = false;
		callbackCompletata?.Invoke();
	}

	public void ImpostaVolumeMassimo(float volume, float durataTransizione = 0f, Action callbackCompletata = null)
	{
		// A new call restarts the ramp from wherever volumeMassimo has reached.
		if (coroutineVolume != null) base.StopCoroutine(coroutineVolume);
		coroutineVolume = StartCoroutine(ImpostaVolumeMassimoCoroutine(volume, durataTransizione, callbackCompletata));
	}

	private IEnumerator ImpostaVolumeMassimoCoroutine(float volume, float durataTransizione = 0f, Action callbackCompletata = null)
	{
		float volumeIniziale = volumeMassimo;
		for (float t = 0f; t < durataTransizione; t += Time.unscaledDeltaTime)
		{
			volumeMassimo = Mathf.Lerp(volumeIniziale, volume, t / durataTransizione);
			// Writes the source only during steady playback; a running fade or resume reads
			// volumeMassimo itself.
			if (isPlaying && !isPaused && !isAzioneInCorso) audioSource.volume = volumeMassimo;
			yield return null;
		}
		volumeMassimo = volume;
		if (isPlaying && !isPaused && !isAzioneInCorso) audioSource.volume = volumeMassimo;
		coroutineVolume = null;
		callbackCompletata?.Invoke();
	}

	private void SetIsPaused(bool valore)
	{
		isPaused = valore;
	}

	private void SetIsPlaying(bool valore)
	{
		isPlaying = valore;
	}

	/// <summary>
	/// Unity calls this in the editor when the component is added or reset: looping music that does
	/// not start by itself.
	/// </summary>
	private void Reset()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.loop = true;
		volumeMassimo = 1f;
	}

	[Serializable]
	public class Debug
	{
		public string nomeTraccia;

		public string nomeTracciaSuccessiva;

		public float durataTransizione;

		public float volumeDaImpostare;
	}
}
