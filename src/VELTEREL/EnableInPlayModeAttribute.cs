namespace VELTEREL
{
    /// <summary>
    /// The EnableInPlayMode attribute as written qualified, [VELTEREL.EnableInPlayMode].
    /// </summary>
    public class EnableInPlayModeAttribute : global::EnableInPlayModeAttribute
    {
    }
}
