/// <summary>
/// Values match the language codes of the option data (TableMgr.CurrentLocalize).
/// </summary>
public enum LanguageType
{
    Korean,
    English,
    Japanese,
    Chinese_Simplified,
    Chinese_Traditional,
    German,
    Italian,
    Spanish,
    French,
    Indonesian,
    Portuguese,
    Vietnamese,
    Turkish,
    Thai,
    Russian,
    Hindi
}
