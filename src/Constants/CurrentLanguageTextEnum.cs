namespace Constants
{
    /// <summary>
    /// The site's languages, named as the language columns (Text, TextEn, TextAr)
    /// </summary>
    public enum CurrentLanguageTextEnum
    {
        Text,
        TextEn,
        TextAr
    }
}
