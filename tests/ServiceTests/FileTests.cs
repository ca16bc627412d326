/*
 * Exercises the file endpoints of the running services over HTTP: upload, download, calendar
 * download, folder zip, cart workflow save and customer image upload, plus the input checks each
 * one makes. Each test sends a request through a Services client. It then checks either the
 * response or the files the service left under a part's App_Data folder. Download tests first
 * write their source files into that same tree with WriteDownload, so the service and the tests
 * must share one repository on disk.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace ServiceTests
{
    public class FileTests
    {
        private readonly Services _services = new Services();

        /// <summary>
        /// Joins Repository, the part name, App_Data and any further segments, so
        /// AppData("ZalviVia", "Uploads", "k", "notes.txt") gives
        /// Repository/ZalviVia/App_Data/Uploads/k/notes.txt.
        /// </summary>
        private static string AppData(string part, params string[] path)
        {
            return Path.Combine(new[] { Services.Repository, part, "App_Data" }.Concat(path).ToArray());
        }

        private static void WriteDownload(string part, string relativePath, string content)
        {
            var path = AppData(part, "Downloads", relativePath);
            // File.WriteAllText throws when the folder is missing, so every missing folder on the
            // path is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        [Fact]
        public void FileUploadKeepsTheBytesUnderANewKey()
        {
            // Query values are passed inside single quotes, and the body is sent as raw bytes
            // rather than JSON.
            var uploaded = _services.Post(Services.DranoTro + "/FileUpload?fileName='notes.txt'", new ByteArrayContent(new byte[] { 1, 2, 3, 250 }));
            Assert.Equal(HttpStatusCode.OK, uploaded.StatusCode);
            // The body reads key_name, and the key is taken as the text before the first
            // underscore to find the folder the bytes were stored in.
            var keyAndName = Services.Text(uploaded);
            Assert.EndsWith("_notes.txt", keyAndName);
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(AppData("ZalviVia", "Uploads", keyAndName.Split('_')[0], "notes.txt")));
        }

        [Fact]
        public void FileDownloadSendsTheFile()
        {
            WriteDownload("ZalviVia", Path.Combine("Documents", "a.txt"), "contents of a");
            var found = _services.Get(Services.DranoTro + "/FileDownload?downloadResourceType='Documents'&fileName='a.txt'&additionalPathExtension=''");
            Assert.Equal("contents of a", Services.Text(found));
            // The header may carry the file name in double quotes, so they are trimmed before
            // comparing.
            Assert.Equal("a.txt", found.Content.Headers.ContentDisposition.FileName.Trim('"'));

            var missing = _services.Get(Services.DranoTro + "/FileDownload?downloadResourceType='Documents'&fileName='none.txt'&additionalPathExtension=''");
            // A missing file is reported in the body text, and the status code is not checked
            // here.
            Assert.Equal("File not found", Services.Text(missing));
        }

        [Fact]
        public void ICSFileDownloadSendsACalendarEventForTheId()
        {
            var ics = _services.Get(Services.DranoTroOBNORA + "/ICSFileDownload?icsid='M-100'");
            Assert.Equal("M-100.ics", ics.Content.Headers.ContentDisposition.FileName.Trim('"'));
            var text = Services.Text(ics);
            Assert.StartsWith("BEGIN:VCALENDAR", text);
            // iCalendar lines end in CRLF, so the event must open with its UID set to the
            // requested id.
            Assert.Contains("BEGIN:VEVENT\r\nUID:M-100\r\n", text);
        }

        [Fact]
        public void DownloadFolderZipsTheFilesUnderTheirAliases()
        {
            WriteDownload("ZalviViaOBNORA", Path.Combine("Documents", "Minutes", "one.txt"), "one");
            WriteDownload("ZalviViaOBNORA", Path.Combine("Documents", "Minutes", "two.txt"), "two");
            var zip = _services.Post(Services.DranoTroOBNORA + "/DownloadFolder", "{\"DownloadResourceType\":\"Documents\",\"FolderName\":\"Minutes\",\"CompressionLevel\":12," +
                "\"FileNames\":[{\"FileName\":\"one.txt\",\"FileAlias\":\"first.txt\"},{\"FileName\":\"two.txt\",\"FileAlias\":\"second.txt\"}]}");
            Assert.Equal("application/zip", zip.Content.Headers.ContentType.MediaType);
            using (var archive = new ZipArchive(zip.Content.ReadAsStreamAsync().Result))
            {
                // Entries come out in the order of FileNames, each named by its FileAlias rather
                // than its file name.
                Assert.Equal(new[] { "first.txt", "second.txt" }, archive.Entries.Select(e => e.FullName));
                Assert.Equal("two", new StreamReader(archive.GetEntry("second.txt").Open()).ReadToEnd());
            }

            // This request goes to the ZalviVia part, so the file is written under that part's
            // tree.
            WriteDownload("ZalviVia", Path.Combine("Documents", "Minutes", "one.txt"), "one");
            var listedTwice = _services.Post(Services.DranoTro + "/DownloadFolder", "{\"DownloadResourceType\":\"Documents\",\"FolderName\":\"Minutes\"," +
                "\"FileNames\":[{\"FileName\":\"one.txt\",\"FileAlias\":\"first.txt\"},{\"FileName\":\"one.txt\",\"FileAlias\":\"again.txt\"}]}");
            using (var archive = new ZipArchive(listedTwice.Content.ReadAsStreamAsync().Result))
            {
                // When one file is listed twice, the archive holds a single entry, named by the
                // later alias.
                Assert.Equal(new[] { "again.txt" }, archive.Entries.Select(e => e.FullName));
            }
        }

        [Fact]
        public void SaveCartWorkflowDataKeepsTheDataForTheItem()
        {
            var saved = _services.Post(Services.DranoTro + "/SaveCartWorkflowData?shoppingCartItemId='42'", "<Workflow><Step>2</Step></Workflow>", "application/xml");
            Assert.Equal("True", Services.Text(saved));
            // The posted body is stored unchanged as <shoppingCartItemId>.xml.
            Assert.Equal("<Workflow><Step>2</Step></Workflow>", File.ReadAllText(AppData("ZalviVia", "CartWorkflow", "42.xml")));
        }

        [Fact]
        public void UploadCusImageMobileKeepsTheCustomersImage()
        {
            // The form sends the two id fields and an image part named "image" with a file name.
            var form = new MultipartFormDataContent { { new StringContent("C-77"), "masterCustomerId" }, { new StringContent("1"), "subCustomerId" }, { new ByteArrayContent(new byte[] { 137, 80, 78, 71 }), "image", "me.png" } };
            var uploaded = _services.Post(Services.DranoTroOBNORA + "/UploadCusImageMobile", form);
            Assert.Equal("True", Services.Text(uploaded));
            // The image is stored under a name built as masterCustomerId_subCustomerId, with no
            // extension, and its bytes are unchanged.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(AppData("ZalviViaOBNORA", "CustomerImages", "C-77_1")));
        }

        [Fact]
        public void FileOperationsRefuseBadInput()
        {
            // A file name that climbs out of the upload folder with "../" is refused with 400.
            var outside = _services.Post(Services.DranoTro + "/FileUpload?fileName='../x.txt'", new ByteArrayContent(new byte[] { 1 }));
            Assert.Equal(HttpStatusCode.BadRequest, outside.StatusCode);
            Assert.Contains("The file name is not valid", Services.Text(outside));

            // An empty body is refused before the id is looked at.
            var empty = _services.Post(Services.DranoTroOBNORA + "/SaveCartWorkflowData?shoppingCartItemId='43'", new ByteArrayContent(new byte[0]));
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            Assert.Contains("Invalid Input to SaveCartWorkflowData", Services.Text(empty));

            var notANumber = _services.Post(Services.DranoTroOBNORA + "/SaveCartWorkflowData?shoppingCartItemId='abc'", "<Workflow/>", "application/xml");
            Assert.Equal(HttpStatusCode.BadRequest, notANumber.StatusCode);
            Assert.Contains("Invalid value found for ShoppingCartItemId", Services.Text(notANumber));

            // The form leaves out masterCustomerId, so the check that needs both ids fails.
            var form = new MultipartFormDataContent { { new StringContent("1"), "subCustomerId" }, { new ByteArrayContent(new byte[] { 1 }), "image", "me.png" } };
            var noCustomer = _services.Post(Services.DranoTro + "/UploadCusImageMobile", form);
            Assert.Equal(HttpStatusCode.BadRequest, noCustomer.StatusCode);
            Assert.Contains("Both MasterCustomerId and SubCustomerId parameters have to be provided", Services.Text(noCustomer));
        }
    }
}
