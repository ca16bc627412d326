/*
 * Checks the typed operations of the three services, which answer with their input. It covers
 * JSON, XML, the $format and $callback query options, error bodies, wrong verbs and unknown
 * operations. It also reads the ZalviVia trace log to confirm that the Password value is masked
 * there. The closing theory uses Services.TypedOperations to try every typed operation of each
 * service class.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Xunit;

namespace ServiceTests
{
    public class TypedOperationTests
    {
        private readonly Services _services = new Services();

        [Fact]
        public void DranoTroAnswersInTheFormatAskedAndLogsWithSecretsMasked()
        {
            var json = _services.Post(Services.DranoTro + "/GetProductRelatedFiles", "{\"ProductId\":\"P-1\",\"Quantity\":\"2\",\"Password\":\"pw-1234\"}");
            Assert.Equal(HttpStatusCode.OK, json.StatusCode);
            Assert.Equal("application/json", json.Content.Headers.ContentType.MediaType);
            // The response echoes the Password unmasked, and only the log masks it.
            Assert.Equal("{\"ProductId\":\"P-1\",\"Quantity\":\"2\",\"Password\":\"pw-1234\"}", Services.Text(json));

            const string xmlBody = "<GetProductRelatedFilesInput><ProductId>P-1</ProductId><Quantity>2</Quantity></GetProductRelatedFilesInput>";
            var xml = _services.Post(Services.DranoTro + "/GetProductRelatedFiles", xmlBody, "application/xml");
            Assert.Equal("application/xml", xml.Content.Headers.ContentType.MediaType);
            Assert.Equal(xmlBody, Services.Text(xml));

            // $format=json makes the answer JSON even when the body is XML.
            var asJson = _services.Post(Services.DranoTro + "/GetProductRelatedFiles?$format=json", xmlBody, "application/xml");
            Assert.Equal("{\"ProductId\":\"P-1\",\"Quantity\":\"2\"}", Services.Text(asJson));

            // $callback wraps the JSON in a call to that name.
            var jsonp = _services.Post(Services.DranoTro + "/GetProductRelatedFiles?$format=json&$callback=cb", "{\"ProductId\":\"P-1\"}");
            Assert.Equal("cb({\"ProductId\":\"P-1\"})", Services.Text(jsonp));

            // The log grows across runs, so the masked lines only need to appear somewhere in it.
            var log = File.ReadAllText(Path.Combine(Services.Repository, "ZalviVia", "App_Data", "logs", "trace.log"));
            Assert.Contains("Request Message Content: {\"ProductId\":\"P-1\",\"Quantity\":\"2\",\"Password\":\"*****\"}", log);
            Assert.Contains("Serialized Response Content: {\"ProductId\":\"P-1\",\"Quantity\":\"2\",\"Password\":\"*****\"}", log);
            // The password text must appear nowhere in the whole log.
            Assert.DoesNotContain("pw-1234", log);
        }

        [Fact]
        public void DranoTroRefusesBadBodiesVerbsAndOperations()
        {
            // The XML ends inside an element, so parsing fails.
            var bad = _services.Post(Services.DranoTro + "/GetProductRelatedFiles", "<GetProductRelatedFilesInput><ProductId>", "application/xml");
            Assert.False(bad.IsSuccessStatusCode);
            var error = XElement.Parse(Services.Text(bad));
            Assert.Equal("error", error.Name.LocalName);
            // Elements are matched by local name, so a namespace on the error body does not
            // matter.
            Assert.Contains("Unexpected end of file", error.Elements().Single(e => e.Name.LocalName == "message").Value);

            // The operation accepts POST only, so GET gets 405.
            Assert.Equal(HttpStatusCode.MethodNotAllowed, _services.Get(Services.DranoTro + "/GetProductRelatedFiles").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _services.Post(Services.DranoTro + "/NoSuchOperation", "{}").StatusCode);
        }

        [Fact]
        public void DranoTroOBNORAAnswersShptMemberSearch()
        {
            var json = _services.Post(Services.DranoTroOBNORA + "/ShptMemberSearch", "{\"LastName\":\"Smith\",\"City\":\"Oslo\"}");
            Assert.Equal(HttpStatusCode.OK, json.StatusCode);
            Assert.Equal("{\"LastName\":\"Smith\",\"City\":\"Oslo\"}", Services.Text(json));

            var xml = _services.Post(Services.DranoTroOBNORA + "/ShptMemberSearch", "<In><LastName>Smith</LastName><City>Oslo</City></In>", "application/xml");
            // Whatever root the request used, the XML answer is rooted at ShptMemberSearchInput.
            Assert.Equal("<ShptMemberSearchInput><LastName>Smith</LastName><City>Oslo</City></ShptMemberSearchInput>", Services.Text(xml));
        }

        [Fact]
        public void DranoTroMSECAnswersECPlaceOrderAndNotTheOtherServicesOperations()
        {
            var json = _services.Post(Services.DranoTroMSEC + "/ECPlaceOrder", "{\"OrderNumber\":\"O-7\",\"Total\":\"12.50\"}");
            Assert.Equal(HttpStatusCode.OK, json.StatusCode);
            Assert.Equal("{\"OrderNumber\":\"O-7\",\"Total\":\"12.50\"}", Services.Text(json));

            var xml = _services.Post(Services.DranoTroMSEC + "/ECPlaceOrder", "<In><OrderNumber>O-7</OrderNumber><Total>12.50</Total></In>", "application/xml");
            Assert.Equal(HttpStatusCode.OK, xml.StatusCode);
            // Only the child elements are checked, since the root name of the answer is not fixed
            // here.
            Assert.Contains("<OrderNumber>O-7</OrderNumber><Total>12.50</Total>", Services.Text(xml));

            // ShptMemberSearch belongs to DranoTroOBNORA, so this service answers 404.
            Assert.Equal(HttpStatusCode.NotFound, _services.Post(Services.DranoTroMSEC + "/ShptMemberSearch", "{}").StatusCode);
        }

        [Theory]
        [InlineData(typeof(ZalviVia.DranoTro), Services.DranoTro)]
        [InlineData(typeof(ZalviVia.OBNORA.DranoTroOBNORA), Services.DranoTroOBNORA)]
        [InlineData(typeof(ZalviVia.OBNORA.DranoTroMSEC), Services.DranoTroMSEC)]
        public void EveryTypedOperationAnswersWithItsInput(Type service, string path)
        {
            // Failing operation names are collected rather than asserted one by one, so a single
            // run reports them all.
            var failed = Services.TypedOperations(service)
                .Where(operation =>
                {
                    var json = _services.Post(path + "/" + operation, "{\"Id\":\"7\",\"Name\":\"x\"}");
                    var xml = _services.Post(path + "/" + operation, "<In><Id>7</Id><Name>x</Name></In>", "application/xml");
                    return json.StatusCode != HttpStatusCode.OK || Services.Text(json) != "{\"Id\":\"7\",\"Name\":\"x\"}"
                        || xml.StatusCode != HttpStatusCode.OK || !Services.Text(xml).Contains("><Id>7</Id><Name>x</Name></");
                })
                .ToList();
            Assert.Empty(failed);
        }
    }
}
