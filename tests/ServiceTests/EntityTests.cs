/*
 * Exercises the entity endpoints of the DranoTro and DranoTroOBNORA services over HTTP. Create
 * makes an OrderLine, Save returns the posted entity, and Delete removes it. The tests also check
 * that bad or mismatched requests come back as 400 Bad Request with the reason in the body. A
 * second Services instance shows that a saved entity is only found through the client whose
 * session created it.
 */
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ServiceTests
{
    public class EntityTests
    {
        /// <summary>
        /// xUnit builds a new EntityTests for each test, so every test starts with its own client
        /// and session.
        /// </summary>
        private readonly Services _services = new Services();

        /// <summary>
        /// Asks for JSON with $format=json, fails the test unless the answer is 200, and returns
        /// the parsed entity.
        /// </summary>
        private JObject Create(string service)
        {
            var created = _services.Get(service + "/Create?EntityName='OrderLine'&$format=json");
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            return JObject.Parse(Services.Text(created));
        }

        [Fact]
        public void CreateKeepsANewEntityWithAGuid()
        {
            // Without $format the answer is XML, whose root element is named after the entity
            // type.
            var created = _services.Get(Services.DranoTroOBNORA + "/Create?EntityName='OrderLine'");
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            var entity = XElement.Parse(Services.Text(created));
            Assert.Equal("OrderLine", entity.Name.LocalName);
            // A GUID in its 36-character form: 32 lowercase hex digits plus four dashes.
            Assert.Matches("^[0-9a-f-]{36}$", entity.Element("EntityGUID").Value);
        }

        [Fact]
        public void SaveChangesTheEntityInTheClientsSessionOnly()
        {
            var entity = Create(Services.DranoTro);
            entity["ProductCode"] = "P-9";
            entity["Quantity"] = "3";
            var saved = _services.Post(Services.DranoTro + "/Save?EntityName='OrderLine'", entity.ToString());
            Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
            // The echoed entity must match the posted one exactly, including the new ProductCode
            // and Quantity.
            Assert.True(JToken.DeepEquals(entity, JObject.Parse(Services.Text(saved))));

            // A fresh Services has none of this client's session, so the same EntityGUID is
            // unknown to it.
            var other = new Services().Post(Services.DranoTro + "/Save?EntityName='OrderLine'", entity.ToString());
            Assert.Equal(HttpStatusCode.BadRequest, other.StatusCode);
            Assert.Contains("no data retrieved from session state", Services.Text(other));
        }

        [Fact]
        public void DeleteRemovesTheEntity()
        {
            var entity = Create(Services.DranoTroOBNORA).ToString();
            var deleted = _services.Post(Services.DranoTroOBNORA + "/Delete?EntityName='OrderLine'", entity);
            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            Assert.Equal(JObject.Parse(entity)["EntityGUID"], JObject.Parse(Services.Text(deleted))["EntityGUID"]);

            // The first Delete removed the entity from the session, so repeating it fails.
            var again = _services.Post(Services.DranoTroOBNORA + "/Delete?EntityName='OrderLine'", entity);
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Contains("no data retrieved from session state", Services.Text(again));
        }

        [Fact]
        public void EntityErrorsAreBadRequests()
        {
            var entity = Create(Services.DranoTro);
            var noGuid = _services.Post(Services.DranoTro + "/Save?EntityName='OrderLine'", "{\"Quantity\":\"3\"}");
            Assert.Equal(HttpStatusCode.BadRequest, noGuid.StatusCode);
            Assert.Contains("EntityGUID is empty", Services.Text(noGuid));

            // A valid OrderLine posted under another EntityName is refused. The reason is read
            // from error.message.value in the JSON body.
            var otherType = _services.Post(Services.DranoTro + "/Save?EntityName='OrderNumberParam'", entity.ToString());
            Assert.Equal(HttpStatusCode.BadRequest, otherType.StatusCode);
            Assert.Contains("is a OrderLine", (string)JObject.Parse(Services.Text(otherType))["error"]["message"]["value"]);

            var unknown = _services.Get(Services.DranoTro + "/Create?EntityName='NoSuchEntity'");
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            Assert.Contains("NoSuchEntity", Services.Text(unknown));
        }
    }
}
