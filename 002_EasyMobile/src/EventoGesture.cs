using System;

[Serializable]
public class EventoGesture
{
}
