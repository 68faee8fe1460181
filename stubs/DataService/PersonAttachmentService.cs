// Stand-in for the person attachment data service: definitions and contents of seeded attachments (portraits, documents).
using System;
using System.IO;
using System.Linq;
using System.Text;
using Jalbeno.Framework.ServiceProxy;
using Jalbeno.WCF.AttachmentService.Contracts.DataContracts;
using Jalbeno.WCF.AttachmentService.Contracts.MessageContracts;
using Jalbeno.WCF.AttachmentService.Contracts.ServiceContracts;

namespace DataService
{
    public class PersonAttachmentService : IPersonAttachmentService
    {
        public class Attachment
        {
            public PersonAttachment Definition;
            public byte[] Data;
        }

        private static readonly Attachment[] Attachments =
        {
            Seed(101, "berger-portrait.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGM4YGAAAALUASE6aDcJAAAAAElFTkSuQmCC")),
            Seed(102, "berger-contract.txt", Encoding.UTF8.GetBytes("Contract of Anna Berger, orchestra, from 2015-09-01.\n")),
            Seed(103, "vogt-portrait.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNQSDgAAAHkAUGcFuGgAAAAAElFTkSuQmCC"))
        };

        private static Attachment Seed(int id, string fileName, byte[] data) => new Attachment
        {
            Definition = new PersonAttachment { Id = id, FileName = fileName, FileExtension = Path.GetExtension(fileName), FileSize = data.Length },
            Data = data
        };

        public static Attachment Find(int id) => Attachments.FirstOrDefault(a => a.Definition.Id == id);

        public GetPersonAttachmentResponse GetPersonAttachment(GetPersonAttachmentRequest request)
        {
            var error = Check(request.PersonAttachmentId);
            return new GetPersonAttachmentResponse
            {
                Success = error == null,
                Message = error,
                PersonAttachment = error == null ? Find(request.PersonAttachmentId).Definition : null
            };
        }

        public GetPersonAttachmentDataResponse GetPersonAttachmentData(GetPersonAttachmentDataRequest request)
        {
            var error = Check(request.PersonAttachmentId);
            return new GetPersonAttachmentDataResponse
            {
                Success = error == null,
                Message = error,
                Stream = new MemoryStream(error == null ? Find(request.PersonAttachmentId).Data : new byte[0])
            };
        }

        /// <summary>Null when the call may have the attachment, else why not.</summary>
        private static string Check(int id)
        {
            Caller.User();
            if (HeaderEndpointBehavior.Read(DatabaseIdentifierHeaderEndpointBehavior.HeaderName) != SystemService.DatabaseIdentifier)
            {
                return "The client's database identifier does not match the data service's database.";
            }

            return Find(id) == null ? $"There is no attachment with the id {id}." : null;
        }
    }
}
