using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour
{
	[Header("Schede")]
	public float gapTraSchede;

	[Header("Game Window")]
	public GameObject prefabScheda;

	public Transform containerSchede;

	public RectTransform contenutoScrollRect;

	public Transform limiteVideoAlto;

	public Transform limiteVideoBasso;

	public Transizione transizione;

	[Header("Giochi")]
	public List<GiocoMoreGames> listaGiochi;

	private SchedaMoreGames[] listaSchede;

	private RectTransform coordinatePrefab;

	private bool isDistruggendo;

	private bool isComparendo;

	public void Start()
	{
	}

	public void Comparso()
	{
	}

	private void Update()
	{
	}

	public void ChiudiMoreGames()
	{
	}

	/// <summary>
	/// Static, so callers can open the screen without holding a MoreGames reference.
	/// </summary>
	public static GameObject Istanzia()
	{
		return null;
	}

	public static bool IsAttivo()
	{
		return false;
	}
}
