/*
 * Lists the value kinds a person trait can hold; EnumMember makes each of the four members part of
 * the data contract.
 */
using System.Runtime.Serialization;

namespace Jalbeno.WCF.MasterDataService.Contracts.DataContracts
{
    [DataContract]
    public enum PersonTraitDataType
    {
        [EnumMember]
        Text = 0,
        [EnumMember]
        Integer = 1,
        [EnumMember]
        Date = 2,
        [EnumMember]
        Bool = 3,
    }
}
