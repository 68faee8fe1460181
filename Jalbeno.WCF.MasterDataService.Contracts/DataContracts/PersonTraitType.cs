/*
 * Describes one kind of person trait with an id and a name, plus which PersonTraitDataType its
 * values use.
 */
using System.Runtime.Serialization;

namespace Jalbeno.WCF.MasterDataService.Contracts.DataContracts
{
    public class PersonTraitType
    {
        [DataMember(Order = 1)]
        public int Id { get; set; }
        [DataMember(Order = 2)]
        public string Name { get; set; }
        /// <summary>
        /// Chooses among Text, Integer, Date and Bool for values of this trait kind.
        /// </summary>
        [DataMember(Order = 3)]
        public PersonTraitDataType DataType { get; set; }
    }
}
