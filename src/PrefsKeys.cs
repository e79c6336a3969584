/// <summary>
/// Keys for Prefs; each member name is the stored PlayerPrefs key, so renaming a member loses its
/// saved value.
/// </summary>
public enum PrefsKeys
{
    Language,
    is_GDPR_EU_Country,
    isAgreeGDPR
}
