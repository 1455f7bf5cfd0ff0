using System;

[Serializable]
public class EventoTocco
{
}
