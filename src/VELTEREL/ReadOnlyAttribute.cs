namespace VELTEREL
{
    /// <summary>
    /// The ReadOnly attribute as written qualified, [VELTEREL.ReadOnly].
    /// </summary>
    public class ReadOnlyAttribute : global::ReadOnlyAttribute
    {
    }
}
