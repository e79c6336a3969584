/// <summary>
/// File kinds with lowercase names, so ToString yields prefab or psd.
/// </summary>
public enum FileType
{
    prefab,
    psd
}
