// Stand-in for the vendor framework's helpers: settings, the API floor version check, files sent to the
// client, reflection over the model assemblies, and the JSONP marker that the host reads.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Interfaces;

namespace Personify.DataServices.Common.Helpers
{
    public static class Utils
    {
        public enum ServiceNameType
        {
            ServiceOperation, APIName, APIOperation, CRMService, CSL, Classic, ComplexWebService, Create, Data, DataService, Data_Service,
            Default, DranoTro, Element, EntityFramework, OBNORA, Operation, OperationService, Operations, Persistence,
            Public, RegularAPIService, SOAPIName, Select, ServiceOp, ServiceOperationName, Web, ZalviVia
        }

        /// <summary>
        /// Refuses the call when the model assembly is older than the APIFloorVersion setting (no setting, no floor).
        /// </summary>
        public static void CheckAPIFloorVersion(string modelAssemblyName, string name, ServiceNameType serviceNameType = ServiceNameType.ServiceOperation)
        {
            var floor = ConfigurationManager.AppSettings["APIFloorVersion"];
            if (string.IsNullOrEmpty(floor))
            {
                return;
            }
            var version = Assembly.Load(modelAssemblyName).GetName().Version;
            if (version < new Version(floor))
            {
                var message = string.Format("{0} '{1}' needs API version {2} or later; {3} is {4}.", serviceNameType, name, floor, modelAssemblyName, version);
                throw new BusinessException(message, message);
            }
        }

        /// <summary>The user that adds or modifies records in this request.</summary>
        public static string ComputedAddModOperFromHttpRequest
        {
            get
            {
                var user = HttpContext.Current.User;
                return user != null && user.Identity.IsAuthenticated ? user.Identity.Name : HttpContext.Current.Request.UserHostAddress;
            }
        }

        public static string GetDataServicesFileUploadPath()
        {
            return GetFolderSetting("DataServicesFileUploadPath");
        }

        public static string GetUniqueKey()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>Makes the file the whole response, as an attachment of that type; no file, no change.</summary>
        public static void SendFileToClient(string filePath, string mimeType)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return;
            }
            var response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = mimeType;
            response.AddHeader("Content-Disposition", string.Format("attachment; filename=\"{0}\"", Path.GetFileName(filePath)));
            response.BinaryWrite(File.ReadAllBytes(filePath));
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

        /// <summary>A folder from appSettings; "~/" paths lie under the application root.</summary>
        public static string GetFolderSetting(string key)
        {
            var folder = ConfigurationManager.AppSettings[key];
            return folder != null && folder.StartsWith("~") ? HostingEnvironment.MapPath(folder) : folder;
        }
    }

    public static class ReflectionHelper
    {
        public static Type GetBusinessEntityType(string entityName, string modelAssemblyName)
        {
            return Assembly.Load(modelAssemblyName).GetTypes()
                .FirstOrDefault(t => t.Name == entityName && typeof(BusinessEntity).IsAssignableFrom(t));
        }

        public static string GetBusinessEntityPropertyValue(BusinessEntity entity, string propertyName)
        {
            var property = entity.GetType().GetProperty(propertyName);
            var value = property != null ? property.GetValue(entity) : null;
            return value == null ? null : value.ToString();
        }
    }

    /// <summary>Marks a service whose JSON responses are wrapped in the $callback function that a request names.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JSONPSupportBehaviorAttribute : Attribute
    {
    }
}

namespace Personify.DataServices.Common.Constants
{
    public static class ServiceConstants
    {
        public const string HTTP_POST = "POST";
    }
}
