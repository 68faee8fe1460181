/*
 * A person of the contact search, with owner group, contact category, civil and used names,
 * personnel number, and an optional picture, contracts and traits.
 */
namespace VelnoLia.Data
{
    /// <summary>
    /// Eine Person aus der Kontaktsuche.
    /// </summary>
    public class Person
    {
        public int Id { get; set; }
        public OwnerGroup Owner { get; set; }
        public ContactCategory ContactCategory { get; set; }
        public string AcademicTitle { get; set; }
        public string CivilFirstName { get; set; }
        public string CivilLastName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SearchName { get; set; }
        public string PersonnelNumber { get; set; }
        public FileAttachment ProfilePicture { get; set; }
        /// <summary>
        /// A person can hold several contracts, each with its own department, owner group and
        /// period.
        /// </summary>
        public PersonContract[] Contracts { get; set; }
        public PersonTrait[] Traits { get; set; }
    }
}
