// Stand-in for the WCF Data Services runtime, which Mono only ships as a shell. Mapped to *.svc in each
// Web.config, it finds the service named by the .svc file, dispatches the first path segment to the public
// [WebGet]/[WebInvoke] method of that name with its parameters from the query string, hands it the request
// body as WCF's raw mode does, and writes the answer or an OData error. InitializeService is not called:
// every operation is allowed and errors are verbose, as it asks.
using System;
using System.Data.Services;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Personify.DataServices.Common.Helpers;

namespace Stubs.Host
{
    public class DataServiceHandler : IHttpHandler, IRequiresSessionState
    {
        private static readonly XNamespace Metadata = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            var request = context.Request;
            var json = "json".Equals(request.QueryString["$format"], StringComparison.OrdinalIgnoreCase)
                || (request.ContentType ?? string.Empty).ToLower().Contains("application/json");
            var serviceType = BuildManager.GetType(Regex.Match(File.ReadAllText(request.PhysicalPath), "Service=\"([^\"]+)\"").Groups[1].Value, true);
            try
            {
                // Only the first path segment picks the operation, and any later segments are
                // ignored, whereas the WCF Data Services runtime reads them as further parts of
                // the request.
                var operation = request.PathInfo.Trim('/').Split('/')[0];
                var method = serviceType.GetMethod(operation, BindingFlags.Public | BindingFlags.Instance);
                var get = method == null ? null : method.GetCustomAttribute<WebGetAttribute>();
                var invoke = method == null ? null : method.GetCustomAttribute<WebInvokeAttribute>();
                if (get == null && invoke == null)
                {
                    throw new DataServiceException(404, "Resource not found for the segment '" + operation + "'.");
                }
                if (!request.HttpMethod.Equals(get != null ? "GET" : invoke.Method ?? "POST", StringComparison.OrdinalIgnoreCase))
                {
                    throw new DataServiceException(405, "Method not allowed for the segment '" + operation + "'.");
                }
                var arguments = method.GetParameters().Select(p => Bind(request.QueryString[p.Name], p.ParameterType)).ToArray();

                var result = Invoke(serviceType, method, arguments, request);
                if (context.Response.Headers["Response-Handled"] != null)
                {
                    Write(context, serviceType, 200, (string)context.Items["response_content"], json);
                }
                else if (context.Response.Headers["Content-Disposition"] == null)
                {
                    // A result that is not a string is written as an empty body with status 200,
                    // whereas the WCF Data Services runtime serializes entities, collections and
                    // primitive values in the requested format.
                    Write(context, serviceType, 200, result as string, json);
                }
            }
            catch (DataServiceException e)
            {
                WriteError(context, serviceType, e.StatusCode, e.ErrorCode, e.Message, e.MessageLanguage, e.InnerException, json);
            }
            catch (Exception e)
            {
                WriteError(context, serviceType, 500, string.Empty, e.Message, "en-US", e.InnerException, json);
            }
        }

        private static object Invoke(Type serviceType, MethodInfo method, object[] arguments, HttpRequest request)
        {
            var previous = OperationContext.Current;
            var body = new BinaryReader(request.InputStream).ReadBytes(request.ContentLength);
            var message = Message.CreateMessage(MessageVersion.None, string.Empty,
                XmlReader.Create(new StringReader("<Binary>" + Convert.ToBase64String(body) + "</Binary>")));
            OperationContext.Current = new OperationContext((IContextChannel)new ChannelProxy().GetTransparentProxy())
            {
                RequestContext = new RawRequestContext(message)
            };
            try
            {
                return method.Invoke(Activator.CreateInstance(serviceType), arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                OperationContext.Current = previous;
            }
        }

        /// <summary>A query string value; an OData string literal ('x') loses its quotes.</summary>
        private static object Bind(string value, Type type)
        {
            if (value != null && value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
            {
                value = value.Substring(1, value.Length - 2).Replace("''", "'");
            }
            return value == null || type == typeof(string) ? value : Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }

        private static void WriteError(HttpContext context, Type serviceType, int status, string code, string message, string language, Exception inner, bool json)
        {
            string body;
            if (json)
            {
                var error = new JObject(new JProperty("code", code ?? string.Empty),
                    new JProperty("message", new JObject(new JProperty("lang", language), new JProperty("value", message))));
                if (inner != null)
                {
                    error.Add("innererror", new JObject(new JProperty("message", inner.Message), new JProperty("type", inner.GetType().FullName)));
                }
                body = new JObject(new JProperty("error", error)).ToString();
            }
            else
            {
                var error = new XElement(Metadata + "error", new XElement(Metadata + "code", code ?? string.Empty),
                    new XElement(Metadata + "message", new XAttribute(XNamespace.Xml + "lang", language ?? "en-US"), message));
                if (inner != null)
                {
                    error.Add(new XElement(Metadata + "innererror", new XElement(Metadata + "message", inner.Message), new XElement(Metadata + "type", inner.GetType().FullName)));
                }
                body = new XDeclaration("1.0", "utf-8", "yes") + Environment.NewLine + error;
            }
            context.Response.Clear();
            Write(context, serviceType, status, body, json);
        }

        private static void Write(HttpContext context, Type serviceType, int status, string body, bool json)
        {
            var response = context.Response;
            var callback = context.Request.QueryString["$callback"];
            response.StatusCode = status;
            response.ContentType = json ? "application/json" : "application/xml";
            response.ContentEncoding = Encoding.UTF8;
            if (json && !string.IsNullOrEmpty(callback) && serviceType.IsDefined(typeof(JSONPSupportBehaviorAttribute), true))
            {
                response.ContentType = "text/javascript";
                body = callback + "(" + body + ")";
            }
            response.Write(body);
        }

        private class RawRequestContext : RequestContext
        {
            private readonly Message _message;

            public RawRequestContext(Message message)
            {
                _message = message;
            }

            public override Message RequestMessage
            {
                get { return _message; }
            }

            public override void Abort() { }
            public override void Close() { }
            public override void Close(TimeSpan timeout) { }
            /// <summary>
            /// Reply throws here, whereas a WCF request context sends the message back to the
            /// client; answers go out through Write instead.
            /// </summary>
            public override void Reply(Message message) { throw new NotSupportedException(); }
            public override void Reply(Message message, TimeSpan timeout) { throw new NotSupportedException(); }
            public override IAsyncResult BeginReply(Message message, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public override IAsyncResult BeginReply(Message message, TimeSpan timeout, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public override void EndReply(IAsyncResult result) { throw new NotSupportedException(); }
        }

        /// <summary>OperationContext wants a channel; nothing here calls it, so every member answers its default.</summary>
        private class ChannelProxy : RealProxy
        {
            public ChannelProxy() : base(typeof(IContextChannel))
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
