/// <summary>
/// Result of an EnableIf Boolean comparison between the target member and compareToValue.
/// </summary>
public enum BooleanComparisonType
{
    /// <summary>Enabled when the target equals compareToValue (true when compareToValue is not given).</summary>
    TrueIfFieldEqualsTargetValue,
    /// <summary>Disabled when the target differs from compareToValue.</summary>
    FalseIfFieldDifferentFromTargetValue
}
