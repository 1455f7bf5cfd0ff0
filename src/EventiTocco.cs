/*
 * Serializable bundle of touch callbacks: one EventoTocco for each touch phase and for each
 * recognised gesture such as tap, swipe or long press.
 */
using System;

[Serializable]
public class EventiTocco
{
	public EventoTocco onPress;

	public EventoTocco onEnter;

	public EventoTocco onKeep;

	public EventoTocco onExit;

	public EventoTocco onRelease;

	public EventoTocco onBeginDrag;

	public EventoTocco onDrag;

	public EventoTocco onTap;

	public EventoTocco onLongPress;

	public EventoTocco onSwipe;

	public EventoTocco onDoubleTap;

	public EventoTocco onCancel;
}
