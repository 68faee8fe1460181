/*
 * Lists the comparison operators that a filter condition on a person trait can use.
 */
namespace VelnoLia.Data
{
    /// <summary>
    /// Vergleichsoperatoren für Filterbedingungen auf Personeneigenschaften.
    /// </summary>
    public enum PersonTraitFilterConditionOperator
    {
        /// <summary>
        /// Because its value is zero, Auto is this enum's default value.
        /// </summary>
        Auto = 0,
        Equals = 1,
        NotEquals = 2,
        Less = 3,
        Greater = 4,
        LessOrEquals = 5,
        GreaterOrEquals = 6,
        Like = 7,
        NotLike = 8,
        Exists = 9,
        NotExists = 10,
    }
}
