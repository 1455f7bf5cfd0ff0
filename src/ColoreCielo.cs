/*
 * Serializable sky gradient: bottom and top colours plus a flip for menus.
 */
using System;
using UnityEngine;

[Serializable]
public class ColoreCielo
{
	public bool invertiDirezioneInMenu;

	public Color coloreInBasso;

	public Color coloreInAlto;
}
