/*
 * Exposes seven POST service operations on a WCF Data Services endpoint over the MSEC entity
 * model, and each one follows the same pipeline. It tags the current HTTP request with the
 * operation name, runs the floor-version check and resolves an operation manager by name. It then
 * reads and logs the raw request message and deserializes it into an operation-specific input
 * entity. DoProcess runs against a fresh state manager, and the result is serialized, state is
 * saved, and the response is returned with the elapsed seconds. Failures are logged and rethrown
 * in a form chosen by exception type, and the operation-name entry in HttpContext.Current.Items is
 * cleared on every exit path.
 */
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.Web;
using System.ServiceModel.Activation;
using Personify.Logging;

namespace ZalviVia.OBNORA
{

	public partial class DranoTroMSEC : System.Data.Services.DataService<Personify.DataServices.EF.Model.MSEC.DataModel.PersonifyEntitiesMSEC>
	{
		
		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		
		[System.Data.Services.SingleResult()]
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetProductListingDetail", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		public string GetProductListingDetail(string ProductListingDetailInput)
		{
			// The result string starts empty and is assigned only once DoProcess and serialization
			// have both succeeded; on any failure the method throws instead of returning it.
			string strResults = string.Empty;
			// The outer try exists only to pair with the finally below, so the Items entry set
			// inside is removed after a successful return and after each rethrow from the inner
			// catch blocks.
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					// Timing starts before the version check and the factory lookup, so the
					// reported elapsed time covers the whole pipeline up to the return, not just
					// DoProcess.
					stopWatch = new Stopwatch();
					stopWatch.Start();
					// Stores the operation name in the per-request HttpContext items so code
					// running later in this request can read which operation is executing. The
					// same literal is used in the log text, the version check and the factory
					// lookup, so it must be changed in every place, together with the UriTemplate,
					// when renaming.
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductListingDetail";
					_logger.Debug("{0}In 'GetProductListingDetail' Service Operation{0}=============================", Environment.NewLine);

					// Runs before any request content is read, so an exception raised here skips
					// the request logging and is routed through the catch blocks below according
					// to its type.
					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetProductListingDetail", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					// The manager that does the actual work is looked up by this name string,
					// which is the only link between this endpoint and its handler.
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductListingDetail");
					_logger.Trace("Reading request content..");
					// The input entity is built from the raw message body of the current WCF
					// request, which is read here as text.
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					// Logging happens before deserialization, so a body that fails to parse has
					// still been recorded.
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					// The source format is chosen from the request Content-Type header,
					// independently of GetOutputFormat used for the response, so the input and
					// output formats are decided separately.
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.ProductListingDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					// Each call gets a new state manager from the factory. It is handed to
					// DoProcess and saved afterwards within this call only.
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetProductListingDetail.DoProcess()..and serialize the response");
					// DoProcess and serialization form one expression, so an exception from either
					// leaves strResults empty and jumps to the catch blocks without reaching Save.
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetProductListingDetail.DoProcess()..Trying to save to session (if any)..");
					// Save runs only after serialization has succeeded; none of the failure paths
					// attempt a save.
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					// Integer milliseconds divided by 1000.0 gives fractional seconds as a double,
					// so 1250 ms becomes 1.25. That value is passed along with the serialized text
					// to produce the returned string.
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					// Business exceptions report their ShortMessage and are logged only at debug
					// level, unlike the two runtime branches below, which log at error level.
					var message = String.Format("Exception occured while executing GetProductListingDetail service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					// Maps to HTTP 400 with code PersonifyError and "US-EN" as the message
					// language, keeping the original as the inner exception. An exception thrown
					// from a catch clause is not caught by the later catch clauses of the same
					// try, so this leaves the method directly.
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					// Runtime exceptions use the full Message, and the caller receives this
					// formatted text, which includes the operation name, rather than the bare
					// message.
					var message = String.Format("Runtime exception occured while executing GetProductListingDetail service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					// Also HTTP 400; only the PersonifyRuntimeError code and the longer message
					// distinguish it from a business error.
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					// Catch-all for every other exception type. It must stay after the two
					// specific catches, because C# rejects a catch clause that follows one for its
					// own base type.
					var message = String.Format("Runtime exception occured while executing GetProductListingDetail service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					// The exception to throw is built by ExceptionManager, so its status code and
					// message come from there rather than from this method.
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Clears the operation name so it does not linger on the request after this
				// operation ends. Items is an IDictionary, whose Remove leaves the collection
				// unchanged if the key is absent.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetProductRelatedFiles", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		[System.Data.Services.SingleResult()]
		public string GetProductRelatedFiles(string GetProductRelatedFilesInput)
		{
			// Runs the same pipeline as GetProductListingDetail; only the operation-name literal
			// and the GetProductRelatedFilesInput entity type differ, so a change to the shared
			// behavior has to be repeated in each copy.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductRelatedFiles";
					_logger.Debug("{0}In 'GetProductRelatedFiles' Service Operation{0}=============================", Environment.NewLine);

					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetProductRelatedFiles", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					// Whatever the factory does with this name happens before the request body is
					// read or logged, so a lookup failure leaves no logged request for this call.
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductRelatedFiles");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					// The type argument here is the only place this method names its input shape;
					// the Content-Type rule for choosing the format is the same as in the other
					// operations.
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.GetProductRelatedFilesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetProductRelatedFiles.DoProcess()..and serialize the response");
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetProductRelatedFiles.DoProcess()..Trying to save to session (if any)..");
					// Persists the state that DoProcess worked on, so it must stay after DoProcess
					// and before the return.
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetProductRelatedFiles service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					// The status and code for business failures are identical across every
					// operation in this class, so only the message text distinguishes which
					// operation failed.
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProductRelatedFiles service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProductRelatedFiles service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Removal happens here even when the version check or the factory lookup threw
				// before any request content was read.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetProductRelatedLinks", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		[System.Data.Services.SingleResult()]
		public string GetProductRelatedLinks(string GetProductRelatedLinksInput)
		{
			// Same sequence again for GetProductRelatedLinks, with GetProductRelatedLinksInput as
			// the deserialized entity.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					// This key is shared by every operation in the class, so each one overwrites
					// it on entry and removes it on exit.
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductRelatedLinks";
					_logger.Debug("{0}In 'GetProductRelatedLinks' Service Operation{0}=============================", Environment.NewLine);

					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetProductRelatedLinks", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductRelatedLinks");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					// Deserialized as GetProductRelatedLinksInput; a body that does not match this
					// shape throws, is already logged, and is handled by the catch blocks.
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.GetProductRelatedLinksInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetProductRelatedLinks.DoProcess()..and serialize the response");
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetProductRelatedLinks.DoProcess()..Trying to save to session (if any)..");
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					// The stopwatch is never stopped; the elapsed value is read while it is still
					// running, just before the response is built.
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetProductRelatedLinks service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProductRelatedLinks service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					// This message already contains the operation name, so the 400 response tells
					// the caller which operation failed.
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProductRelatedLinks service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Same cleanup on every exit as the other operations.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.Data.Services.SingleResult()]
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetProfileSuggested", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		public string GetProfileSuggested(string GetProfileSuggestedInput)
		{
			// GetProfileSuggested follows the same pipeline, using GetProfileSuggestedInput as its
			// input entity.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProfileSuggested";
					_logger.Debug("{0}In 'GetProfileSuggested' Service Operation{0}=============================", Environment.NewLine);

					// The version check is told this operation belongs to the CRM service type, as
					// are all the operations in this class.
					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetProfileSuggested", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProfileSuggested");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.GetProfileSuggestedInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetProfileSuggested.DoProcess()..and serialize the response");
					// The returned entity is serialized in the format GetOutputFormat picks, which
					// may differ from the request's format.
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetProfileSuggested.DoProcess()..Trying to save to session (if any)..");
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetProfileSuggested service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					// A business failure keeps ShortMessage as the response text, while the log
					// entry adds the operation name.
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProfileSuggested service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetProfileSuggested service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Removes the operation name on every exit path of GetProfileSuggested.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.Data.Services.SingleResult()]
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetReceiptOrdersSummary", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		public string GetReceiptOrdersSummary(string GetReceiptOrdersSummaryInput)
		{
			// GetReceiptOrdersSummary repeats the pipeline with GetReceiptOrdersSummaryInput as
			// its input entity.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetReceiptOrdersSummary";
					_logger.Debug("{0}In 'GetReceiptOrdersSummary' Service Operation{0}=============================", Environment.NewLine);

					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetReceiptOrdersSummary", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					// The handler is resolved under GetReceiptOrdersSummary, the same literal used
					// in the Items entry and the log text above.
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetReceiptOrdersSummary");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.GetReceiptOrdersSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetReceiptOrdersSummary.DoProcess()..and serialize the response");
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetReceiptOrdersSummary.DoProcess()..Trying to save to session (if any)..");
					// If Save itself throws, the response is not returned and the exception goes
					// through the same catch blocks as a processing failure.
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetReceiptOrdersSummary service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetReceiptOrdersSummary service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetReceiptOrdersSummary service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					// Unclassified failures are still logged at error level before being handed to
					// ExceptionManager.
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetRelatedProductDetails", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		[System.Data.Services.SingleResult()]
		public string GetRelatedProductDetails(string ProductRelationsInput)
		{
			// GetRelatedProductDetails runs the same pipeline, but its input entity type is
			// ProductRelationsInput rather than a type named after the operation.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetRelatedProductDetails";
					_logger.Debug("{0}In 'GetRelatedProductDetails' Service Operation{0}=============================", Environment.NewLine);

					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetRelatedProductDetails", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetRelatedProductDetails");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					// ProductRelationsInput is the entity this operation deserializes into, so the
					// factory name and the entity name differ here.
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.ProductRelationsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetRelatedProductDetails.DoProcess()..and serialize the response");
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetRelatedProductDetails.DoProcess()..Trying to save to session (if any)..");
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					// Returns the serialized result with elapsed seconds computed as in the other
					// operations, e.g. 400 ms reported as 0.4.
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetRelatedProductDetails service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetRelatedProductDetails service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetRelatedProductDetails service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Clears the shared operation-name key after GetRelatedProductDetails ends.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		// This method should not have "ref" or "out" parameters.
		// Type of params should be valid XML schema type.
		[System.ServiceModel.Web.WebInvoke(Method="POST", UriTemplate="GetReportURL", BodyStyle=System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
		[System.Data.Services.SingleResult()]
		public string GetReportURL(string GetReportURLInput)
		{
			// GetReportURL follows the same pipeline, with GetReportURLInput as its input entity.
			string strResults = string.Empty;
			try
			{
				Stopwatch stopWatch = null;
				Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpmanager = null;
				try
				{
					stopWatch = new Stopwatch();
					stopWatch.Start();
					System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetReportURL";
					_logger.Debug("{0}In 'GetReportURL' Service Operation{0}=============================", Environment.NewLine);

					// As in every operation here, the version check precedes the factory lookup,
					// so an operation that fails the check never resolves its manager.
					Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetReportURL", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.CRMService);
					serviceOpmanager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetReportURL");
					_logger.Trace("Reading request content..");
					var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(requestContent);
					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceOpEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.MSEC.DataModel.GetReportURLInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var StateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
					_logger.Trace(
						"StateMgr is ready..Trying to execute GetReportURL.DoProcess()..and serialize the response");
					strResults =
						 serviceOpmanager.DoProcess(StateMgr, serviceOpEntity).Serialize(
							  GetOutputFormat());
					_logger.Trace("Executed GetReportURL.DoProcess()..Trying to save to session (if any)..");
					// State is saved only after the report result has been serialized, matching
					// the order used by the other operations.
					StateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(strResults, stopWatch.ElapsedMilliseconds / 1000.0);
				}
				catch (Personify.DataServices.Common.Exceptions.BusinessException ex)
				{
					var message = String.Format("Exception occured while executing GetReportURL service operation: {0}", ex.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(message, ex);
					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
				}
				catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
				{
					var message = String.Format("Runtime exception occured while executing GetReportURL service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					// A runtime failure here yields a 400 with code PersonifyRuntimeError and the
					// message naming GetReportURL.
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch (Exception ex)
				{
					var message = String.Format("Runtime exception occured while executing GetReportURL service operation: {0}", ex.Message);
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);
					throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				// Final cleanup of the operation-name key for GetReportURL, run whether the method
				// returned or threw.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
	}
}
