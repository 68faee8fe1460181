// Stand-in for the Contact data service: the contact search on seeded persons with contracts, traits and profile pictures.
using System;
using System.Globalization;
using System.Linq;
using Jalbeno.WCF.ContactService.Contracts.DataContracts;
using Jalbeno.WCF.ContactService.Contracts.ServiceContracts;
using Jalbeno.WCF.MasterDataService.Contracts.DataContracts;

namespace DataService
{
    public class ContactService : IContactService
    {
        private class Contract
        {
            public int Id, DepartmentId, OwnerGroupId;
            public DateTime Start;
            public DateTime? End;
        }

        private class Trait
        {
            public int Id, TypeId;
            public string Value;
        }

        private class Person
        {
            public int Id, OwnerId;
            public int[] CategoryIds;
            public string Title, CivilFirstName, CivilLastName, FirstName, LastName, SearchName, PersonnelNumber;
            public int? PictureId;
            public Contract[] Contracts;
            public Trait[] Traits;
        }

        private static readonly Person[] Persons =
        {
            new Person
            {
                Id = 1, OwnerId = 1, CategoryIds = new[] { 1 }, CivilFirstName = "Anna", CivilLastName = "Berger", FirstName = "Anna",
                LastName = "Berger", SearchName = "Berger, Anna", PersonnelNumber = "P-1001", PictureId = 101,
                Contracts = new[] { new Contract { Id = 11, DepartmentId = 1, OwnerGroupId = 1, Start = new DateTime(2015, 9, 1) } },
                Traits = new[]
                {
                    new Trait { Id = 111, TypeId = 1, Value = "Violin" }, new Trait { Id = 112, TypeId = 2, Value = "11" },
                    new Trait { Id = 113, TypeId = 3, Value = "2015-09-01" }, new Trait { Id = 114, TypeId = 4, Value = "true" }
                }
            },
            new Person
            {
                Id = 2, OwnerId = 1, CategoryIds = new[] { 1 }, Title = "Dr.", CivilFirstName = "Karl-Heinz", CivilLastName = "Huber",
                FirstName = "Karl", LastName = "Huber", SearchName = "Huber, Karl", PersonnelNumber = "P-1002",
                Contracts = new[]
                {
                    new Contract { Id = 21, DepartmentId = 2, OwnerGroupId = 1, Start = new DateTime(2010, 8, 1), End = new DateTime(2020, 7, 31) },
                    new Contract { Id = 22, DepartmentId = 2, OwnerGroupId = 2, Start = new DateTime(2020, 8, 1) }
                },
                Traits = new[] { new Trait { Id = 211, TypeId = 2, Value = "16" }, new Trait { Id = 212, TypeId = 4, Value = "false" } }
            },
            new Person
            {
                Id = 3, OwnerId = 2, CategoryIds = new[] { 2 }, CivilFirstName = "Lena", CivilLastName = "Vogt", FirstName = "Lena",
                LastName = "Vogt", SearchName = "Vogt, Lena", PictureId = 103,
                Contracts = new[] { new Contract { Id = 31, DepartmentId = 3, OwnerGroupId = 2, Start = new DateTime(2024, 1, 1), End = new DateTime(2024, 6, 30) } },
                Traits = new[] { new Trait { Id = 311, TypeId = 1, Value = "Viola" } }
            },
            new Person
            {
                Id = 4, OwnerId = 2, CategoryIds = new[] { 1, 2 }, CivilFirstName = "Marek", CivilLastName = "Nowak", FirstName = "Marek",
                LastName = "Nowak", SearchName = "Nowak, Marek", PersonnelNumber = "P-1004",
                Contracts = new[] { new Contract { Id = 41, DepartmentId = 1, OwnerGroupId = 1, Start = new DateTime(2019, 8, 1), End = new DateTime(2026, 7, 31) } },
                Traits = new[]
                {
                    new Trait { Id = 411, TypeId = 1, Value = "Cello" }, new Trait { Id = 412, TypeId = 2, Value = "7" },
                    new Trait { Id = 413, TypeId = 3, Value = "2019-08-01" }
                }
            }
        };

        public SearchContactsResponse SearchContacts(SearchContactsRequest request)
        {
            Caller.User();
            var criteria = request.TraitFilter ?? new PersonTraitFilterCriteria[0];
            var contractFilter = request.DepartmentId.HasValue || request.ContractStart.HasValue || request.ContractEnd.HasValue || request.ContractOwnerId.HasValue;
            var found = Persons.Where(p =>
                    (request.AnyName == null || new[] { p.FirstName, p.LastName, p.CivilFirstName, p.CivilLastName, p.SearchName }.Any(n => Like(n, request.AnyName)))
                    && (request.SearchName == null || Like(p.SearchName, request.SearchName))
                    && (request.FirstName == null || Like(p.FirstName, request.FirstName) || Like(p.CivilFirstName, request.FirstName))
                    && (request.LastName == null || Like(p.LastName, request.LastName) || Like(p.CivilLastName, request.LastName))
                    && (request.PersonId == null || p.Id == request.PersonId)
                    && (request.ContactAreaId == null || p.CategoryIds.Contains(request.ContactAreaId.Value))
                    && (request.PersonOwnerId == null || p.OwnerId == request.PersonOwnerId)
                    && (string.IsNullOrEmpty(request.PersonalNumber) || string.Equals(p.PersonnelNumber, request.PersonalNumber, StringComparison.OrdinalIgnoreCase))
                    && (!contractFilter || p.Contracts.Any(c => Matches(c, request)))
                    && criteria.All(f => Matches(p, f)))
                .OrderBy(p => p.LastName).ThenBy(p => p.FirstName);

            return new SearchContactsResponse
            {
                SearchResults = found.Select(p =>
                {
                    var picture = request.IncludeProfilePictureData && p.PictureId.HasValue ? PersonAttachmentService.Find(p.PictureId.Value) : null;
                    return new ContactSearchResult
                    {
                        PersonId = p.Id,
                        OwnerId = p.OwnerId,
                        OwnerName = MasterDataService.OwnerGroups.First(o => o.Id == p.OwnerId).Name,
                        ContactCategories = MasterDataService.ContactCategories.Where(c => p.CategoryIds.Contains(c.ContactCategoryId)).ToArray(),
                        AcademicTitle = p.Title,
                        CivilFirstName = p.CivilFirstName,
                        CivilLastName = p.CivilLastName,
                        FirstName = p.FirstName,
                        LastName = p.LastName,
                        SearchName = p.SearchName,
                        PersonnelNumber = p.PersonnelNumber,
                        ProfilePictureId = picture?.Definition.Id,
                        ProfilePictureExtension = picture?.Definition.FileExtension,
                        ProfilePictureSize = picture?.Definition.FileSize ?? 0,
                        Contracts = !request.IncludeContractData ? null : p.Contracts
                            .Where(c => !request.ApplyContractFilterToData || Matches(c, request))
                            .Select(c => new ContactSearchResultContract
                            {
                                ContractId = c.Id,
                                Start = c.Start,
                                End = c.End,
                                DepartmentId = c.DepartmentId,
                                DepartmentName = MasterDataService.Departments.First(d => d.DepartmentId == c.DepartmentId).Name,
                                OwnerGroupId = c.OwnerGroupId,
                                OwnerGroupName = MasterDataService.OwnerGroups.First(o => o.Id == c.OwnerGroupId).Name
                            }).ToArray(),
                        Traits = !request.IncludeTraitData ? null : p.Traits
                            .Where(t => !request.ApplyTraitFilterToData || criteria.Length == 0 || criteria.Any(f => f.TraitTypeId == t.TypeId && Matches(t, f)))
                            .Select(t => new ContactSearchResultTrait
                            {
                                TraitId = t.Id,
                                TraitTypeId = t.TypeId,
                                TraitTypeName = TraitType(t.TypeId).Name,
                                Value = t.Value
                            }).ToArray()
                    };
                }).ToArray()
            };
        }

        private static bool Like(string value, string part) => value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>A contract matches when it lies in the department and owner group asked for and overlaps the period asked for.</summary>
        private static bool Matches(Contract c, SearchContactsRequest r) =>
            (r.DepartmentId == null || c.DepartmentId == r.DepartmentId)
            && (r.ContractOwnerId == null || c.OwnerGroupId == r.ContractOwnerId)
            && (r.ContractEnd == null || c.Start <= r.ContractEnd)
            && (r.ContractStart == null || c.End == null || c.End >= r.ContractStart);

        private static bool Matches(Person p, PersonTraitFilterCriteria f)
        {
            var traits = p.Traits.Where(t => t.TypeId == f.TraitTypeId).ToArray();
            switch (f.ConditionOperator)
            {
                case PersonTraitFilterConditionOperator.Exists: return traits.Any();
                case PersonTraitFilterConditionOperator.NotExists: return !traits.Any();
                default: return traits.Any(t => Matches(t, f));
            }
        }

        private static PersonTraitType TraitType(int id) =>
            MasterDataService.PersonTraitTypes.FirstOrDefault(t => t.Id == id) ?? throw Caller.Fault($"There is no trait type {id}.");

        /// <summary>Compares a trait's value with the criterion's as the trait type's data type says; Auto is Like for text, else Equals.</summary>
        private static bool Matches(Trait t, PersonTraitFilterCriteria f)
        {
            var type = TraitType(f.TraitTypeId).DataType;
            var op = f.ConditionOperator;
            if (op == PersonTraitFilterConditionOperator.Auto)
            {
                op = type == PersonTraitDataType.Text ? PersonTraitFilterConditionOperator.Like : PersonTraitFilterConditionOperator.Equals;
            }

            switch (op)
            {
                case PersonTraitFilterConditionOperator.Exists: return true;
                case PersonTraitFilterConditionOperator.NotExists: return false;
                case PersonTraitFilterConditionOperator.Like: return Like(t.Value, f.Value ?? "");
                case PersonTraitFilterConditionOperator.NotLike: return !Like(t.Value, f.Value ?? "");
            }

            int order;
            try
            {
                switch (type)
                {
                    case PersonTraitDataType.Integer: order = long.Parse(t.Value, CultureInfo.InvariantCulture).CompareTo(long.Parse(f.Value, CultureInfo.InvariantCulture)); break;
                    case PersonTraitDataType.Date: order = DateTime.Parse(t.Value, CultureInfo.InvariantCulture).CompareTo(DateTime.Parse(f.Value, CultureInfo.InvariantCulture)); break;
                    case PersonTraitDataType.Bool: order = bool.Parse(t.Value).CompareTo(bool.Parse(f.Value)); break;
                    default: order = string.Compare(t.Value, f.Value, StringComparison.OrdinalIgnoreCase); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is OverflowException)
            {
                throw Caller.Fault($"'{f.Value}' is not a value of trait type {f.TraitTypeId} ({type}).");
            }

            switch (op)
            {
                case PersonTraitFilterConditionOperator.Equals: return order == 0;
                case PersonTraitFilterConditionOperator.NotEquals: return order != 0;
                case PersonTraitFilterConditionOperator.Less: return order < 0;
                case PersonTraitFilterConditionOperator.Greater: return order > 0;
                case PersonTraitFilterConditionOperator.LessOrEquals: return order <= 0;
                default: return order >= 0;
            }
        }
    }
}
