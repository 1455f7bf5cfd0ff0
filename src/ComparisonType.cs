/// <summary>
/// How EnableIf decides: None uses its other arguments, Boolean compares the member named by target,
/// BooleanSelf reads the bool field the attribute sits on.
/// </summary>
public enum ComparisonType
{
    None,
    Boolean,
    BooleanSelf
}
