/*
 * Adds a file's name, path and raw bytes to BaseModel's result fields.
 */
namespace M.Common.Helpers
{
    public class FileUploadInfo : BaseModel
    {
        public string FileName { get; set; }
        public string Path { get; set; }
        public byte[] FileData { get; set; }
    }
}
