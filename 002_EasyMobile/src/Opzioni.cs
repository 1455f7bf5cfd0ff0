using System;

[Serializable]
public class Opzioni
{
}
