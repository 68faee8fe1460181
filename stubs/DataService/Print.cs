// Stand-in for the data services' print renderer: the file result of a print, a small plain document.
using System.IO;
using System.Text;
using Jalbeno.WCF.Common.Contracts.DataContracts;

namespace DataService
{
    public static class Print
    {
        public static CreateFileResultMetaData Failed(string message) =>
            new CreateFileResultMetaData { OperationResult = new OperationResult { Success = false, Message = message } };

        public static CreateFileResultMetaData Succeeded(string fileName, string fileType = "text/plain") => new CreateFileResultMetaData
        {
            OperationResult = new OperationResult { Success = true },
            FileMetaData = new FileMetaData { FileType = fileType, FileName = fileName }
        };

        public static Stream Document(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));
    }
}
