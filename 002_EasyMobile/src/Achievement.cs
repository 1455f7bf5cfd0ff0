using System;

[Serializable]
public class Achievement
{
}
