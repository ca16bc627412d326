/*
 * Hosts a WCF Data Service over the MSEC entity model and supplies shared helpers for its service
 * operations. InitializeService grants full access to every entity set and read access to every
 * operation, capped at OData protocol V2. The helpers choose JSON or XML output from the $format
 * query value, falling back to the request Content-Type. Serialized content is put in
 * HttpContext.Items with a "Response-Handled" header rather than returned. Request and response
 * bodies reach trace logs only after passing through SOLogFilter.
 */
using System;
using System.Web;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Personify.Logging;

using Personify.DataServices.Common.Helpers;

using Personify.DataServices.Serialization;

using Personify.DataServices.EF.Model.MSEC.DataModel;

namespace ZalviVia.OBNORA
{
	[ServiceBehavior(IncludeExceptionDetailInFaults = true), AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	[JSONPSupportBehavior]
	public partial class DranoTroMSEC : DataService<PersonifyEntitiesMSEC>
	{
		#region Constants
		/// <summary>
		/// Key in HttpContext.Items under which the running service operation's name is stored.
		/// </summary>
		const string PersonifyServiceOperationNameKey = "Personify.ServiceOperationName";
		#endregion
		#region Private Variables

		private static Logger _logger = LogManager.GetCurrentClassLogger();
		private static Logger _loggerRequestResponseEntities = LogManager.GetLogger("Personify.DataServices.RequestResponse.Entities");
		private static Logger _loggerRequestResponseServiceOperations = LogManager.GetLogger("Personify.DataServices.RequestResponse.ServiceOperations");

		private string _ModelAssemblyName = null;
		#endregion

		private string ModelAssemblyName
		{
			get
			{
				if (string.IsNullOrEmpty(_ModelAssemblyName))
				{
					// Resolves the generic argument of DataService<PersonifyEntitiesMSEC> to its
					// assembly name, then caches it for this instance.
					_ModelAssemblyName = this.GetType().BaseType.GetGenericArguments()[0].Module.Assembly.GetName().Name;
				}
				return _ModelAssemblyName;
			}
		}

		// This method is called only once to initialize service-wide policies.
		public static void InitializeService(DataServiceConfiguration config)
		{
			config.SetEntitySetAccessRule("*", EntitySetRights.All);
			config.SetServiceOperationAccessRule("*", ServiceOperationRights.AllRead);
			config.DataServiceBehavior.MaxProtocolVersion = DataServiceProtocolVersion.V2;
			config.UseVerboseErrors = true;
		}

		SourceFormatEnum GetOutputFormat()
		{
			//The request @URI could have $format in it (JSON format)
			string format = GetFormatFromUri() ?? string.Empty;
			if (string.IsNullOrEmpty(format))
			{
				//No format was found in the URI..retrieve it from the request's header content type
				return GetSourceFormatting(HttpContext.Current.Request.ContentType);
			}
			// Any non-empty $format other than "json" (case-insensitive) yields XML, so "atom"
			// gives XML.
			return format.ToLower() == "json" ? SourceFormatEnum.JSON : SourceFormatEnum.XML;
		}

		//The URI could have "$format" in it
		string GetFormatFromUri()
		{
			return HttpContext.Current.Request.QueryString["$format"];
		}

		SourceFormatEnum GetSourceFormatting(string ContentType)
		{
			// Substring match, so "application/json; charset=utf-8" counts as JSON; null or empty
			// falls to XML.
			if (!string.IsNullOrEmpty(ContentType) && ContentType.ToLower().Contains("application/json"))
			{
				return SourceFormatEnum.JSON;
			}
			return SourceFormatEnum.XML;
		}

		void AddResponseHeaders(string Content)
		{
			HttpContext.Current.Items["response_content"] = Content;
			HttpContext.Current.Response.Headers.Add("Response-Handled", "true");
		}

		string ReturnResponseForServiceOperations(string Content, double secondsElapsed = 0)
		{
			AddResponseHeaders(Content);

			if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
			{
				// Placeholder {2} is the elapsed seconds, so the message opens with the timing;
				// 1500 ms passed as 1.5 logs "Took 1.5 s.".
				_loggerRequestResponseServiceOperations.Trace("Took {2} s.{0}Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterServiceOperationResponse(Content), secondsElapsed);
			}

			// The real content travels through HttpContext.Items set above, not this return value.
			return string.Empty;
		}

		void LogServiceOperationRequest(string request)
		{
			if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
			{
				_loggerRequestResponseServiceOperations.Trace("Request Message Content: {0}", new SOLogFilter().FilterServiceOperationRequest(request));
			}
		}
	}
}
