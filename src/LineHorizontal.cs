/*
 * Inspector attribute carrying an indentation level, livelloIndentazione, for the field it marks.
 */
using UnityEngine;

public class LineHorizontal : PropertyAttribute
{
	public int livelloIndentazione;
}
