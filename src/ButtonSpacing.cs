using System;

/// <summary>
/// Where an inspector button leaves an empty line: before it, after it, both or neither.
/// </summary>
[Flags]
public enum ButtonSpacing
{
    None = 0,
    Before = 1,
    After = 2
}
