/*
 * Exercises the JSON master-data API with an admin bearer token that is fetched once and shared by
 * every request. Person searches post a filter object serialized with System.Text.Json and compare
 * the ids that come back, joined by commas in response order, so each test pins both which people
 * match and their order. Include flags decide whether contracts, traits and the profile picture
 * are sent with each person. Apply flags cut that included data down to the entries that match the
 * filters.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Xunit;

namespace VelnoLia.Tests
{
    [Collection("site")]
    public class MasterDataApiTests
    {
        /// <summary>
        /// The Lazy delays the token request until first use, after the fixture has started the
        /// program, and then reuses the one token for every test in the class.
        /// </summary>
        private static readonly System.Lazy<string> Token = new System.Lazy<string>(() => Site.Token("admin", "admin-pass"));

        private static HttpClient Api()
        {
            var client = Site.Browser();
            // Set as a default header so every request made by this client carries the token.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token.Value);
            return client;
        }

        /// <summary>
        /// The default serializer keeps the anonymous type's property names as written, which are
        /// the names the API expects, and turns a bare int into a plain JSON number.
        /// </summary>
        private static HttpResponseMessage Post(string path, object body) =>
            Api().PostAsync(path, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json")).Result;

        private static JsonElement Persons(object filter)
        {
            var response = Post("/api/Persons", filter);
            // The status is checked before parsing, so a refused filter fails with its status code
            // instead of a JSON parse error.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JsonDocument.Parse(Site.Text(response)).RootElement;
        }

        /// <summary>
        /// Persons with ids 1, 2 and 4 in that order give "1,2,4".
        /// </summary>
        private static string Ids(object filter) => string.Join(",", Persons(filter).EnumerateArray().Select(p => p.GetProperty("Id").GetInt32()));

        [Fact]
        public void ListsComeFromMasterData()
        {
            var api = Api();
            Assert.Contains("\"Name\":\"Employee\"", Site.Text(api.GetAsync("/api/ContactCategories").Result));
            Assert.Contains("\"ShortName\":\"ORCH\"", Site.Text(api.GetAsync("/api/Departments").Result));
            Assert.Contains("\"Name\":\"Playhouse\"", Site.Text(api.GetAsync("/api/OwnerGroups").Result));
            // Trait types report their DataType as a number, and Name is expected directly before
            // it in the JSON.
            Assert.Contains("\"Name\":\"Years in house\",\"DataType\":1", Site.Text(api.GetAsync("/api/PersonTraitTypes").Result));
        }

        [Fact]
        public void PersonSearchWithSeveralFilters()
        {
            // Several criteria together leave exactly two people, in last-name order, each with
            // contract data that includes the department.
            var found = Persons(new { DepartmentId = 1, ContractStart = "2025-01-01", ContractEnd = "2025-12-31", ContactCategoryId = 1, IncludeContractData = true });
            Assert.Equal(new[] { "Berger", "Nowak" }, found.EnumerateArray().Select(p => p.GetProperty("LastName").GetString()));
            // The department is nested inside each contract, not sent as a bare id.
            Assert.Equal("Orchestra", found[0].GetProperty("Contracts")[0].GetProperty("Department").GetProperty("Name").GetString());
        }

        [Fact]
        public void AttachmentFileHasBytesTypeAndName()
        {
            // The body is the bare JSON number 101, which is the attachment id.
            var response = Post("/api/PersonAttachmentsData", 101);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("berger-portrait.png", response.Content.Headers.ContentDisposition.FileName);
            var bytes = response.Content.ReadAsByteArrayAsync().Result;
            Assert.Equal(69, bytes.Length);
            // A PNG file signature has the letters PNG at byte offsets 1 to 3.
            Assert.Equal("PNG", Encoding.ASCII.GetString(bytes, 1, 3));
        }

        [Fact]
        public void EachCriterionNarrowsTheResult()
        {
            // The empty filter returns all four people in the order 1, 2, 4, 3, and every narrowed
            // result below keeps that order.
            Assert.Equal("1,2,4,3", Ids(new { }));
            Assert.Equal("2", Ids(new { AnyName = "karl-heinz" }));
            Assert.Equal("3", Ids(new { SearchName = "vogt" }));
            Assert.Equal("1", Ids(new { FirstName = "an" }));
            Assert.Equal("1,2", Ids(new { LastName = "er" }));
            Assert.Equal("3", Ids(new { PersonId = 3 }));
            Assert.Equal("4,3", Ids(new { ContactCategoryId = 2 }));
            Assert.Equal("2", Ids(new { DepartmentId = 2 }));
            Assert.Equal("4", Ids(new { PersonalNumber = "P-1004" }));
            // ContractStart and ContractEnd are each tried on their own here, with no matching
            // other bound.
            Assert.Equal("1,2", Ids(new { ContractStart = "2026-08-01" }));
            Assert.Equal("2", Ids(new { ContractEnd = "2012-01-01" }));
            Assert.Equal("2,3", Ids(new { ContractOwnerId = 2 }));
            Assert.Equal("4,3", Ids(new { PersonOwnerId = 2 }));
        }

        [Fact]
        public void TraitOperatorsFollowTheDataType()
        {
            // Each case gives a trait type id, an operator code, the comparison value (null where
            // none is needed) and the expected ids.
            var cases = new (int Type, int Op, string Value, string Ids)[]
            {
                (1, 0, "viol", "1,3"), (1, 1, "viola", "3"), (1, 8, "viol", "4"),
                (2, 4, "10", "1,2"), (2, 5, "11", "1,4"), (3, 3, "2016-01-01", "1"), (3, 6, "2016-01-01", "4"),
                (4, 0, "true", "1"), (4, 2, "true", "2"), (3, 9, null, "1,4"), (1, 10, null, "2")
            };
            foreach (var c in cases)
            {
                // Each case sends a single trait condition, so the result depends only on that
                // type, operator and value.
                Assert.Equal(c.Ids, Ids(new { TraitFilter = new[] { new { TraitTypeId = c.Type, ConditionOperator = c.Op, Value = c.Value } } }));
            }

            // Two trait conditions in one filter together leave one person; the second condition
            // passes an empty value.
            Assert.Equal("1", Ids(new { TraitFilter = new[] { new { TraitTypeId = 1, ConditionOperator = 7, Value = "viol" }, new { TraitTypeId = 2, ConditionOperator = 9, Value = "" } } }));
        }

        [Fact]
        public void IncludeFlagsSayWhatComesWith()
        {
            var plain = Persons(new { PersonId = 1 })[0];
            // Without include flags the contract, trait and picture properties are still present
            // in the JSON but null.
            Assert.Equal(JsonValueKind.Null, plain.GetProperty("Contracts").ValueKind);
            Assert.Equal(JsonValueKind.Null, plain.GetProperty("Traits").ValueKind);
            Assert.Equal(JsonValueKind.Null, plain.GetProperty("ProfilePicture").ValueKind);

            var full = Persons(new { PersonId = 1, IncludeContractData = true, IncludeTraitData = true, IncludeProfilePictureData = true })[0];
            Assert.Equal(1, full.GetProperty("Contracts").GetArrayLength());
            Assert.Equal(4, full.GetProperty("Traits").GetArrayLength());
            // The profile picture has id 101, the same attachment the file test downloads.
            Assert.Equal(101, full.GetProperty("ProfilePicture").GetProperty("Id").GetInt32());

            var applied = Persons(new
            {
                PersonId = 2, ContractOwnerId = 2, IncludeContractData = true, ApplyContractFilterToData = true,
                TraitFilter = new[] { new { TraitTypeId = 4, ConditionOperator = 9 } }, IncludeTraitData = true, ApplyTraitFilterToData = true
            })[0];
            // With the apply flag, only the contract matching ContractOwnerId comes back, not all
            // of the person's contracts.
            Assert.Equal(22, applied.GetProperty("Contracts").EnumerateArray().Single().GetProperty("Id").GetInt32());
            // Likewise, only the trait that meets the trait filter is included.
            Assert.Equal(212, applied.GetProperty("Traits").EnumerateArray().Single().GetProperty("Id").GetInt32());
        }

        [Fact]
        public void UnknownAttachmentGives400WithApiError()
        {
            var response = Post("/api/PersonAttachmentsData", 999);
            // An unknown attachment gives 400 with a JSON error body rather than an empty
            // response.
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var error = JsonDocument.Parse(Site.Text(response)).RootElement;
            // The error body repeats the HTTP status as a number and names the requested id in its
            // message.
            Assert.Equal(400, error.GetProperty("StatusCode").GetInt32());
            Assert.Equal("There is no attachment with the id 999.", error.GetProperty("Message").GetString());
        }
    }
}
