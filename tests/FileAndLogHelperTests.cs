/*
 * Checks several helpers. FileHelper's PDF writing fails without its font file, and content types
 * are chosen by file extension. It also covers reading a stream from its position, LogHelper's
 * level-filtered log files under the application's base directory, and deep copying with
 * CloneObject.
 */
using M.Common.Helpers;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace M.Common.Tests
{
    public class FileAndLogHelperTests
    {
        [Fact]
        public void WritePdf_NeedsTheFont()
        {
            // Stand-in for the Windows font: the path "<SystemRoot>\fonts\sylfaen.ttf" is one file name here.
            var dir = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("SystemRoot", dir + "/win");
            var helper = new FileHelper();

            // No font file exists yet, so WritePdf returns false instead of throwing.
            Assert.False(helper.WritePdf(dir, "missing.pdf", "Xin chào"));

            File.Copy("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", dir + "/win\\fonts\\sylfaen.ttf");
            Assert.True(helper.WritePdf(dir, "report.pdf", "Xin chào, thị trường chứng khoán"));
            // A written PDF starts with the "%PDF" header, which confirms a file was produced for
            // the Vietnamese text.
            Assert.Equal("%PDF", File.ReadAllText(dir + "/report.pdf").Substring(0, 4));
        }

        /// <summary>
        /// The extension match ignores case, jpeg maps to image/pjpeg, and an unknown or missing
        /// extension falls back to text/plain.
        /// </summary>
        [Theory]
        [InlineData("report.PDF", "application/pdf")]
        [InlineData("/data/photo.jpeg", "image/pjpeg")]
        [InlineData("notes.abc", "text/plain")]
        [InlineData("README", "text/plain")]
        public void ContentType_ByExtension(string path, string expected)
        {
            Assert.Equal(expected, FileHelper.GetContenTypeFile(path));
        }

        [Fact]
        public void GetBytesFromStream_ReadsFromPositionToEnd()
        {
            var data = Enumerable.Range(0, 40000).Select(i => (byte)i).ToArray();
            // Position 100 checks that reading starts at the current position rather than the
            // start, so bytes 100 to 39999 are expected.
            var stream = new MemoryStream(data) { Position = 100 };
            Assert.Equal(data.Skip(100).ToArray(), FileHelper.GetBytesFromStream(stream));
        }

        [Fact]
        public void WriteLog_WritesToTheFileNamedByFileName()
        {
            var name = "Common/Test" + Guid.NewGuid().ToString("N");
            // Level 4 is written with an "ERROR" prefix; level 9 produces no file at all.
            LogHelper.WriteLog("kết nối thất bại", name, 4);
            LogHelper.WriteLog("không ghi", name + "x", 9);

            var path = Path.Combine(AppContext.BaseDirectory, name + ".log");
            // FileShare.ReadWrite lets the read succeed even if the log writer still holds the
            // file open.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("ERROR kết nối thất bại", reader.ReadToEnd());
            }
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, name + "x.log")));
        }

        [Fact]
        public void CloneObject_CopiesWithoutSharing()
        {
            var source = new FileUploadInfo { FileName = "a.pdf", FileData = new byte[] { 1, 2 }, ErrorCode = "01" };
            var copy = source.CloneObject<FileUploadInfo>();
            // Changing the copy's array must leave the source's first byte at 1, so the byte array
            // is copied, not shared.
            copy.FileData[0] = 9;

            Assert.Equal("a.pdf", copy.FileName);
            Assert.Equal("01", copy.ErrorCode);
            Assert.Equal(1, source.FileData[0]);
        }
    }
}
