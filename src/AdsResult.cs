/// <summary>
/// Ad outcome values: rewarded, closed, or failed to load.
/// </summary>
public enum AdsResult
{
    Rewarded,
    Closed,
    LoadFail
}
