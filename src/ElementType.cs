/// <summary>
/// Element kinds; the only member, Normal, is 0, so default(ElementType) is Normal.
/// </summary>
public enum ElementType
{
    Normal = 0
}
