// Stand-in: contracts of the Attachment data service, written from the web application's calls.
namespace Jalbeno.WCF.AttachmentService.Contracts.DataContracts
{
	using System.Runtime.Serialization;

	/// <summary>The definition of a person's attachment, without its content.</summary>
	[DataContract()]
	public class PersonAttachment
	{
		[DataMember()]
		public int Id { get; set; }

		[DataMember()]
		public string FileName { get; set; }

		/// <summary>With the leading dot, e.g. ".pdf".</summary>
		[DataMember()]
		public string FileExtension { get; set; }

		/// <summary>In bytes.</summary>
		[DataMember()]
		public long FileSize { get; set; }
	}

	[DataContract()]
	public class GetPersonAttachmentRequest
	{
		[DataMember()]
		public int PersonAttachmentId { get; set; }
	}

	[DataContract()]
	public class GetPersonAttachmentResponse
	{
		[DataMember()]
		public bool Success { get; set; }

		[DataMember()]
		public string Message { get; set; }

		[DataMember()]
		public PersonAttachment PersonAttachment { get; set; }
	}
}

namespace Jalbeno.WCF.AttachmentService.Contracts.MessageContracts
{
	using System.IO;
	using System.ServiceModel;

	[MessageContract]
	public class GetPersonAttachmentDataRequest
	{
		[MessageBodyMember]
		public int PersonAttachmentId { get; set; }
	}

	[MessageContract]
	public class GetPersonAttachmentDataResponse
	{
		[MessageHeader]
		public bool Success { get; set; }

		[MessageHeader]
		public string Message { get; set; }

		[MessageBodyMember(Order = 1)]
		public Stream Stream { get; set; }
	}
}

namespace Jalbeno.WCF.AttachmentService.Contracts.ServiceContracts
{
	using System.ServiceModel;
	using Jalbeno.WCF.AttachmentService.Contracts.DataContracts;
	using Jalbeno.WCF.AttachmentService.Contracts.MessageContracts;

	[ServiceContract]
	public interface IPersonAttachmentService
	{
		[OperationContract]
		GetPersonAttachmentResponse GetPersonAttachment(GetPersonAttachmentRequest request);

		[OperationContract]
		GetPersonAttachmentDataResponse GetPersonAttachmentData(GetPersonAttachmentDataRequest request);
	}
}
