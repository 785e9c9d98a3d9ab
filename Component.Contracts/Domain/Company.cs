namespace Component.Domain.Model
{
    /// <summary>
    /// The hearing-aid company an app is made for; the chat follows its conventions.
    /// </summary>
    public enum Company
    {
        CyveZo,
        Syrora,
        Resound
    }
}
