/*
 * Plain data holders for master data and for the parts of a contact search result, with no logic
 * of their own. The types refer to each other by object rather than by id: a PersonContract holds
 * a whole Department and OwnerGroup. A PersonTrait is the exception, carrying its type's id and
 * name as copies beside its value. Every trait value is kept as text, whichever data type its
 * trait type names.
 */
using System;

namespace VelnoLia.Data
{
    public class OwnerGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ContactCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }

    public class Department
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }

    public class PersonTraitType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Tells how a trait value of this type, which PersonTrait keeps as a string, is to be
        /// read.
        /// </summary>
        public PersonTraitDataType DataType { get; set; }
    }

    public class FileAttachment
    {
        public int Id { get; set; }
        public string FileExtension { get; set; }
        public long FileLength { get; set; }
    }

    public class PersonContract
    {
        public int Id { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        public Department Department { get; set; }
        public OwnerGroup Owner { get; set; }
    }

    public class PersonTrait
    {
        public int Id { get; set; }
        public int TraitTypeId { get; set; }
        public string TraitTypeName { get; set; }
        public string Value { get; set; }
    }
}
