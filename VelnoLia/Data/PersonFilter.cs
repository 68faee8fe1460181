/*
 * Holds the criteria of a contact search together with boolean switches that shape the returned
 * data. Criteria are optional: names are strings, ids and contract dates are nullable, and trait
 * conditions are an array. The contract criteria are a department, a period and an owner group.
 * Each trait condition names a trait type, an operator and a value.
 */
using System;

namespace VelnoLia.Data
{
    /// <summary>
    /// Suchkriterien der Kontaktsuche; ein leeres Kriterium filtert nicht.
    /// </summary>
    public class PersonFilter
    {
        public string AnyName { get; set; }
        public string SearchName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int? PersonId { get; set; }
        public int? ContactCategoryId { get; set; }
        public int? DepartmentId { get; set; }
        /// <summary>
        /// ContractStart and ContractEnd together form the contract period that is searched for;
        /// either may be left out.
        /// </summary>
        public DateTime? ContractStart { get; set; }
        public DateTime? ContractEnd { get; set; }
        public int? ContractOwnerId { get; set; }
        public int? PersonOwnerId { get; set; }
        public string PersonalNumber { get; set; }
        public PersonTraitFilterEntry[] TraitFilter { get; set; }
        public bool ApplyContractFilterToData { get; set; }
        public bool ApplyTraitFilterToData { get; set; }
        public bool IncludeContractData { get; set; }
        public bool IncludeTraitData { get; set; }
        public bool IncludeProfilePictureData { get; set; }
    }

    /// <summary>
    /// Eine Filterbedingung auf eine Personeneigenschaft.
    /// </summary>
    public class PersonTraitFilterEntry
    {
        public int TraitTypeId { get; set; }
        public PersonTraitFilterConditionOperator ConditionOperator { get; set; }
        /// <summary>
        /// The value is given as text for every trait type, including numbers, dates and booleans.
        /// </summary>
        public string Value { get; set; }
    }
}
