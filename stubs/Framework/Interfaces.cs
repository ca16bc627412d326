// Stand-in for the vendor framework's business entity base, operation manager contract and CRUD result types.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Personify.Persistence;

namespace Personify.DataServices.Common.Interfaces
{
    /// <summary>
    /// Base of every entity and operation input. Fields that a type does not declare are kept as
    /// the client sent them and written back out.
    /// </summary>
    public class BusinessEntity
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EntityGUID { get; set; }

        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; set; } = new Dictionary<string, JToken>();
    }

    public interface IServiceOperationManager
    {
        BusinessEntity DoProcess(IBocStateProvider state, BusinessEntity input);
    }

    public class CreateEntityReturnType
    {
        public BusinessEntity Businessentity { get; set; }
        public List<Exception> Exceptions { get; } = new List<Exception>();
    }

    public class SaveEntityReturnType : CreateEntityReturnType
    {
        public List<string> ValidationIssues { get; } = new List<string>();
        public bool HasValidationIssues { get { return ValidationIssues.Count > 0; } }
        public bool HasException { get { return Exceptions.Count > 0; } }
    }
}
