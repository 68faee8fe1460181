namespace VelnoLia.Data
{
    /// <summary>
    /// Datentypen einer Personeneigenschaft.
    /// </summary>
    public enum PersonTraitDataType
    {
        Text = 0,
        Integer = 1,
        Date = 2,
        Bool = 3,
    }
}
