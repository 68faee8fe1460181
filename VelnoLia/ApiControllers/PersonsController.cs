/*
 * Runs a person search for callers in the velmetra.contact-web role. The posted PersonFilter is
 * copied into a SearchContactsRequest and sent through a contact service client created for the
 * current user. Each search result is then projected into a Person model, and the caller receives
 * the resulting array. Trait filter criteria are converted one by one, while contract, trait and
 * profile picture details are carried over only when the result contains them.
 */
using System.Linq;
using System.Web;
using System.Web.Http;
using Jalbeno.Framework.Guard;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.ContactService.Contracts.DataContracts;
using Jalbeno.WCF.ContactService.Contracts.ServiceContracts;
using VelnoLia.Controllers;
using VelnoLia.Data;
using VelnoLia.Infrastructure;

namespace VelnoLia.ApiControllers
{
    [Authorize(Roles = "velmetra.contact-web")]
    public class PersonsController : LocalizedApiControllerBase
    {
        private readonly Common.Logging.ILog m_log;

        public PersonsController(Common.Logging.ILog log) : base(log)
        {
            m_log = log;
        }

        [HttpPost]
        public IHttpActionResult Get(PersonFilter filter)
        {
            var client = ServiceClientFactory.CreateContactServiceClient(User);

            // Fields are copied one to one, except that the filter's ContactCategoryId fills the
            // request's ContactAreaId. The Include flags are passed through unchanged alongside
            // the filter values.
            var request = new SearchContactsRequest
            {
                AnyName = filter.AnyName,
                SearchName = filter.SearchName,
                FirstName = filter.FirstName,
                LastName = filter.LastName,
                PersonId = filter.PersonId,
                ContactAreaId = filter.ContactCategoryId,
                DepartmentId = filter.DepartmentId,
                ContractEnd = filter.ContractEnd,
                ContractStart = filter.ContractStart,
                ContractOwnerId = filter.ContractOwnerId,
                PersonOwnerId = filter.PersonOwnerId,
                PersonalNumber = filter.PersonalNumber,
                ApplyContractFilterToData = filter.ApplyContractFilterToData,
                ApplyTraitFilterToData = filter.ApplyTraitFilterToData,
                IncludeContractData = filter.IncludeContractData,
                IncludeTraitData = filter.IncludeTraitData,
                IncludeProfilePictureData = filter.IncludeProfilePictureData,
            };

            // A null or empty trait filter leaves request.TraitFilter unset. Otherwise the request
            // gets an array of the same length, filled index by index, so three criteria yield a
            // three-element array in the same order.
            if (filter.TraitFilter != null && filter.TraitFilter.Any())
            {
                request.TraitFilter = new PersonTraitFilterCriteria[filter.TraitFilter.Length];
                for (var i = 0; i < filter.TraitFilter.Length; i++)
                {
                    // ConditionOperator is converted by a plain enum cast, which keeps the
                    // underlying integer value. The web-side and service-side operator enums must
                    // therefore assign the same numbers to the same operators.
                    request.TraitFilter[i] = new PersonTraitFilterCriteria
                    {
                        TraitTypeId = filter.TraitFilter[i].TraitTypeId,
                        ConditionOperator = (Jalbeno.WCF.ContactService.Contracts.DataContracts.PersonTraitFilterConditionOperator) filter.TraitFilter[i].ConditionOperator,
                        Value = filter.TraitFilter[i].Value,
                    };
                }
            }

            // SearchResults is projected in order, one Person per result. ToArray runs the whole
            // projection here, before the response is built.
            var result =
                client.Return(s => s.SearchContacts(request))
                    .SearchResults.Select(r =>
                    {
                        // Only the first entry of ContactCategories fills the single
                        // ContactCategory. ProfilePicture is null when ProfilePictureId is null,
                        // and Contracts and Traits stay null rather than becoming empty arrays
                        // when the result has none.
                        return new Person
                        {
                            Id = r.PersonId,
                            Owner = new OwnerGroup
                            {
                                Name = r.OwnerName,
                                Id = r.OwnerId,
                            },
                            ContactCategory = new ContactCategory
                            {
                                Id = r.ContactCategories[0].ContactCategoryId,
                                Name = r.ContactCategories[0].Name,
                            },
                            AcademicTitle = r.AcademicTitle,
                            CivilFirstName = r.CivilFirstName,
                            CivilLastName = r.CivilLastName,
                            FirstName = r.FirstName,
                            LastName = r.LastName,
                            SearchName = r.SearchName,
                            PersonnelNumber = r.PersonnelNumber,
                            ProfilePicture = r.ProfilePictureId == null ? null : new FileAttachment
                            {
                                Id = r.ProfilePictureId.Value,
                                FileExtension = r.ProfilePictureExtension,
                                FileLength = r.ProfilePictureSize,
                            },
                            Contracts = r.Contracts?.Select(c => new PersonContract
                            {
                                Id = c.ContractId,
                                Start = c.Start,
                                End = c.End,
                                Department = new Department
                                {
                                    Id = c.DepartmentId,
                                    Name = c.DepartmentName
                                },
                                Owner = new OwnerGroup
                                {
                                    Id = c.OwnerGroupId,
                                    Name = c.OwnerGroupName
                                },
                            }).ToArray(),
                            Traits = r.Traits?.Select(t => new PersonTrait
                            {
                                Id = t.TraitId,
                                TraitTypeId = t.TraitTypeId,
                                Value = t.Value,
                                TraitTypeName = t.TraitTypeName,
                            }).ToArray(),
                        };
                    }).ToArray();

            // Ok returns the array with status 200, using Web API content negotiation.
            return Ok(result);
        }
    }
}
