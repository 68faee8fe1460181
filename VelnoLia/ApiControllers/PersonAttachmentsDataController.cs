/*
 * Returns the stored content of one person attachment to an authorized caller over an HTTP POST
 * whose body is the attachment id. A service client bound to the current user makes two calls in
 * sequence: the first fetches the attachment's metadata and the second fetches its data stream.
 * Both calls must succeed before an AttachmentFileResult combines their results into the response.
 */
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Net;
using System.Net.Http;
using System.Web.Http.Results;
using Common.Logging;
using Jalbeno.Framework.Guard;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.AttachmentService.Contracts.DataContracts;
using Jalbeno.WCF.AttachmentService.Contracts.MessageContracts;
using Jalbeno.WCF.AttachmentService.Contracts.ServiceContracts;
using VelnoLia.Controllers;
using VelnoLia.Data;
using VelnoLia.Infrastructure;

namespace VelnoLia.ApiControllers
{
    [Authorize]
    public class PersonAttachmentsDataController : LocalizedApiControllerBase
    {
        public PersonAttachmentsDataController(ILog log) : base(log)
        {
        }

        [HttpPost]
        public IHttpActionResult Get([FromBody] int id)
        {
            var service = ServiceClientFactory.CreatePersonAttachmentServiceClient(User);

            var defResponse = service.Return(s => s.GetPersonAttachment(
                new GetPersonAttachmentRequest {PersonAttachmentId = id}));

            // A failed metadata lookup is reported as a bad request (400) carrying the service
            // message in the ApiError body, and the data call is never made.
            if (!defResponse.Success)
                return new NegotiatedContentResult<ApiError>(
                    HttpStatusCode.BadRequest,
                    new ApiError((int)HttpStatusCode.BadRequest, HttpStatusCode.BadRequest.ToString(), defResponse.Message),
                    this);

            var docResponse = service.Return(s => s.GetPersonAttachmentData(
                new GetPersonAttachmentDataRequest { PersonAttachmentId = id }));

            // Once the metadata was found, a failure to fetch the data is reported as a server
            // error (500) instead of 400.
            if (!docResponse.Success)
                return new NegotiatedContentResult<ApiError>(
                    HttpStatusCode.InternalServerError,
                    new ApiError((int)HttpStatusCode.InternalServerError, HttpStatusCode.InternalServerError.ToString(), docResponse.Message),
                    this);

            return new AttachmentFileResult(
                    defResponse.PersonAttachment,
                    docResponse.Stream,
                    null);
        }
    }
}
