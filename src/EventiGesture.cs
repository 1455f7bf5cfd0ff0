/*
 * Serializable set of gesture callbacks, one for each phase of generic, pinch, pan and rotate
 * gestures.
 */
using System;

[Serializable]
public class EventiGesture
{
	public EventoGesture onGestureBegin;

	public EventoGesture onGestureKeep;

	public EventoGesture onPinchBegin;

	public EventoGesture onPinchChanged;

	public EventoGesture onPanBegin;

	public EventoGesture onPanChanged;

	public EventoGesture onRotateBegin;

	public EventoGesture onRotateChanged;

	/// <summary>
	/// The end and cancel callbacks are shared by every kind of gesture.
	/// </summary>
	public EventoGesture onGestureEnd;

	public EventoGesture onGestureCancel;
}
