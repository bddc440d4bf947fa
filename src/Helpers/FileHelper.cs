/*
 * Writes a text string to disk as a one-paragraph A4 PDF with iTextSharp, maps a file extension to
 * a MIME type, and copies a stream into a byte array. WritePdf is an instance method, and the
 * other two are static and independent of it.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Linq;

namespace M.Common.Helpers
{
    public class FileHelper
    {
        /// <summary>
        /// Returns true once the document is closed, and any exception, such as a missing directory
        /// or font file, returns false. An existing file of the same name is overwritten.
        /// </summary>
        public bool WritePdf(string directory, string fileName, string data)
        {
            try
            {
                Document document = new Document(PageSize.A4);
                // The file stream is handed to the writer and closed when the document is closed,
                // or disposed on leaving the try when an exception comes first.
                using FileStream stream = new FileStream(directory + "/" + fileName, FileMode.Create);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                // Loads sylfaen.ttf from the fonts folder under SystemRoot with Identity-H
                // encoding and embedding, so non-Latin text renders in the file, at 14 pt black.
                Font font = new Font(BaseFont.CreateFont(Environment.GetEnvironmentVariable("SystemRoot") + "\\fonts\\sylfaen.ttf", BaseFont.IDENTITY_H, BaseFont.EMBEDDED), 14, Font.NORMAL, BaseColor.Black);
                document.Add(new Paragraph(data, font));
                document.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Lower-cases the extension so .PDF matches .pdf, and an unknown or missing extension
        /// falls back to text/plain. A null path throws, since Path.GetExtension returns null.
        /// </summary>
        public static String GetContenTypeFile(string path)
        {
            string mimeType = String.Empty;
            string fileExtension = Path.GetExtension(path).ToLower();
            switch (fileExtension)
            {
                case ".xlsx":
                    mimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case ".docx":
                    mimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                    break;
                case ".xls":
                    mimeType = "application/vnd.ms-excel";
                    break;
                case ".doc":
                    mimeType = "application/msword";
                    break;
                case ".pdf":
                    mimeType = "application/pdf";
                    break;
                case ".xml":
                    mimeType = "application/xml";
                    break;
                case ".zip":
                    mimeType = "application/zip";
                    break;
                case ".rar":
                    mimeType = "application/octet-stream";
                    break;
                case ".csv":
                    mimeType = "text/csv";
                    break;
                case ".jpg":
                case ".jpe":
                case ".jpeg":
                    mimeType = "image/pjpeg";
                    break;
                case ".png":
                    mimeType = "image/png";
                    break;
                case ".gif":
                    mimeType = "image/gif";
                    break;
                default:
                    mimeType = "text/plain";
                    break;
            }
            return mimeType;
        }

        /// <summary>
        /// Copies from the stream's current position in 16 KB chunks until Read returns 0, and
        /// leaves the input open for the caller.
        /// </summary>
        public static byte[] GetBytesFromStream(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
