/*
 * Web API result that sends a person attachment's stream as a 200 OK response. The content type is
 * looked up from the attachment's file extension, and a Content-Disposition of attachment carries
 * the file name. That name is the one passed in, or else the attachment's own.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using Jalbeno.WCF.AttachmentService.Contracts.DataContracts;

namespace VelnoLia.Infrastructure
{
    /// <summary>
    /// Answers with an attachment's bytes as a download, typed by its file extension.
    /// </summary>
    public class AttachmentFileResult : IHttpActionResult
    {
        private readonly PersonAttachment m_attachment;
        private readonly Stream m_stream;
        private readonly string m_fileName;

        /// <param name="fileName">The download's name; null takes the attachment's.</param>
        public AttachmentFileResult(PersonAttachment attachment, Stream stream, string fileName)
        {
            m_attachment = attachment;
            m_stream = stream;
            m_fileName = fileName ?? attachment.FileName;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // The stream now belongs to the response; disposing the response disposes the stream.
            var content = new StreamContent(m_stream);
            // MimeMapping needs a file name, so the extension is appended to "file". For example,
            // ".pdf" gives "file.pdf", which maps to application/pdf. The extension must therefore
            // include its dot.
            content.Headers.ContentType = new MediaTypeHeaderValue(MimeMapping.GetMimeMapping("file" + m_attachment.FileExtension));
            content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = m_fileName };
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = content });
        }
    }
}
