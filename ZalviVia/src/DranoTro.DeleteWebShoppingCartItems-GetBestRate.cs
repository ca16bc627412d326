/*
 * Exposes seven POST service operations on the data service, and all of them run the same
 * pipeline. Each one tags the current HTTP request with its operation name, runs a version check,
 * and looks up a handler by that name. It then reads and logs the raw request body and
 * deserializes it into a typed input, picking the format from the request content type. That input
 * goes with a fresh state manager to the handler's DoProcess, whose result is serialized in the
 * output format; the state manager is saved and the text is returned with the elapsed seconds.
 * Failures are logged and rethrown as DataServiceException, and the finally block always removes
 * the name tag.
 */
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.Base;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using System;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
		/// <summary>
		/// POST with a bare body style, so the message body is not wrapped in an element named
		/// after the operation; the string returned is the already serialized XML or JSON built
		/// below.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "DeleteWebShoppingCartItems", BodyStyle = WebMessageBodyStyle.Bare)]
		public string DeleteWebShoppingCartItems(string DeleteWebShoppingCartItemsInput)
		{
			// Declared outside the try block; the success path assigns it before returning, and
			// the catch blocks never read it.
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				// Timing starts before the version check and handler lookup, so the reported
				// duration includes them. ElapsedMilliseconds is read when the
				// ReturnResponseForServiceOperations argument is evaluated, so the work inside
				// that call is not counted.
				var watch = new Stopwatch();
				watch.Start();
				// Stores the operation name in the per-request Items collection, where other code
				// running in this request can read it; the finally block removes it again. The
				// same literal feeds the log line, the version check and the factory lookup, so a
				// rename has to change all four.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteWebShoppingCartItems";
				_logger.Debug("{0}In 'DeleteWebShoppingCartItems' Service Operation{0}=============================", System.Environment.NewLine);
				// Runs before any request content is read, so anything it throws skips
				// deserialization and the handler and goes straight to the catch chain below.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteWebShoppingCartItems", Utils.ServiceNameType.Persistence);
				// The handler is chosen by a name string at run time, and nothing in this method
				// ties it at compile time to the input type deserialized below, so the two are
				// kept in step by hand.
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteWebShoppingCartItems");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				// The body is taken from the WCF request message as readable text, and this one
				// string is both logged and deserialized.
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// The format used to parse the text is derived from the request Content-Type
				// header, so the header, not the body, decides how the body is read.
				var _DeleteWebShoppingCartItemsInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.DeleteWebShoppingCartItemsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				// A new state manager is created for every call, so nothing is carried between
				// requests through this variable.
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute DeleteWebShoppingCartItems.DoProcess()..and serialize the response");
				// DoProcess and serialization share one expression. If either throws, Save below
				// is never reached, so a failed request saves nothing through this state manager.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _DeleteWebShoppingCartItemsInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed DeleteWebShoppingCartItems.DoProcess()..Trying to save to session (if any)..");
				// Save runs after the response text is fully built but before it is handed back.
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// Dividing by a double gives seconds with a fraction: 1530 ms becomes 1.53, where
				// integer division would give 1.
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				// Business errors are logged only at debug level. The client sees just
				// ShortMessage, with status 400 and error code PersonifyError.
				var message = string.Format("Exception occured while executing DeleteWebShoppingCartItems service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				// Runtime errors are logged at error level. Unlike the business case, the client
				// message is the full formatted text, which includes re.Message.
				var message = string.Format("Runtime exception occured while executing DeleteWebShoppingCartItems service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				// This general catch has to stay last, because C# rejects a catch clause placed
				// after one for a base type. Its status and message come from ExceptionManager
				// rather than a fixed 400.
				var message = string.Format("Runtime exception occured while executing DeleteWebShoppingCartItems service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Runs after success and after every rethrow, so the operation name never outlives
				// the call in Items.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline as DeleteWebShoppingCartItems, with AffiliateRosterInput as the typed
		/// input and GetAffiliateRoster as the handler key.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetAffiliateRoster", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetAffiliateRoster(string AffiliateRosterInput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				// This key must stay paired with the finally block below; if either is removed or
				// renamed alone, the Items entry is left behind or never cleared.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAffiliateRoster";
				_logger.Debug("{0}In 'GetAffiliateRoster' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAffiliateRoster", Utils.ServiceNameType.Persistence);
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAffiliateRoster");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				// Reading the message here happens after the version check, so a rejected version
				// never logs the request body.
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// The generic argument fixes the input type; the handler found under
				// "GetAffiliateRoster" receives exactly this object.
				var _AffiliateRosterInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.AffiliateRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetAffiliateRoster.DoProcess()..and serialize the response");
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _AffiliateRosterInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetAffiliateRoster.DoProcess()..Trying to save to session (if any)..");
				// Saved only on the success path; on any exception the state manager is simply
				// dropped.
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetAffiliateRoster service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				// The DataServiceException arguments are status 400, error code, client message,
				// message language "US-EN", and the original exception kept as the inner
				// exception.
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetAffiliateRoster service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetAffiliateRoster service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Cleared here even when deserialization or DoProcess throws.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline, keyed "GetApplicationParameterValue".
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "GetApplicationParameterValue", BodyStyle = WebMessageBodyStyle.Bare)]
		public string GetApplicationParameterValue(string GeneralStringOutput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetApplicationParameterValue";
				_logger.Debug("{0}In 'GetApplicationParameterValue' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetApplicationParameterValue", Utils.ServiceNameType.Persistence);
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetApplicationParameterValue");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// The body is deserialized as GeneralStringOutput, the same name the string
				// parameter carries, and that object is what the handler receives as input.
				var _GeneralStringOutput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GeneralStringOutput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetApplicationParameterValue.DoProcess()..and serialize the response");
				// The output format comes from GetOutputFormat, independent of the request
				// Content-Type used above, so a request and its response can use different
				// formats.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _GeneralStringOutput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetApplicationParameterValue.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetApplicationParameterValue service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				// ShortMessage goes to the client while the full exception stays attached as inner
				// exception and in the debug log.
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetApplicationParameterValue service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				// The error code PersonifyRuntimeError lets a client tell this case from a business
				// failure, though both use status 400.
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetApplicationParameterValue service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Runs last on every path through the method.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline, keyed "GetAwardsProgramDetail".
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramDetail", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetAwardsProgramDetail(string GetAwardsProgramListingInput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramDetail";
				_logger.Debug("{0}In 'GetAwardsProgramDetail' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramDetail", Utils.ServiceNameType.Persistence);
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramDetail");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into GetAwardsProgramListingInput, the same input type
				// GetAwardsProgramListing uses; only the handler key differs between the two
				// operations.
				var _GetAwardsProgramListingInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetAwardsProgramListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramDetail.DoProcess()..and serialize the response");
				// Which handler runs here depends only on the factory key above, so the same input
				// can drive listing and detail behaviour.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _GetAwardsProgramListingInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetAwardsProgramDetail.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The elapsed value passed here is in seconds, taken from the watch started at the
				// top of this method.
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetAwardsProgramDetail service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				// Same mapping as the other operations: a business failure always becomes status
				// 400 with ShortMessage.
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramDetail service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramDetail service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Removes the key set at the top so later work in this HTTP request does not see
				// this operation's name.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline, keyed "GetAwardsProgramListing".
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramListing", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetAwardsProgramListing(string GetAwardsProgramListingInput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramListing";
				_logger.Debug("{0}In 'GetAwardsProgramListing' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramListing", Utils.ServiceNameType.Persistence);
				// Resolved by name on each call; the returned instance is used only within this
				// request.
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramListing");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Shares its input type with GetAwardsProgramDetail, so a change to
				// GetAwardsProgramListingInput affects both operations.
				var _GetAwardsProgramListingInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetAwardsProgramListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramListing.DoProcess()..and serialize the response");
				// The serialized text returned here is what ReturnResponseForServiceOperations
				// receives below.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _GetAwardsProgramListingInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetAwardsProgramListing.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetAwardsProgramListing service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramListing service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramListing service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				// ExceptionManager builds the exception thrown to the client; this method adds
				// only the log entry.
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Cleanup of the per-request operation name.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline, keyed "GetAwardsProgramNavigationBar".
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramNavigationBar", BodyStyle = WebMessageBodyStyle.Bare)]
		public string GetAwardsProgramNavigationBar(string GetAwardsProgramNavigationBarInput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				// The Items entry holds this name only while the method runs.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramNavigationBar";
				_logger.Debug("{0}In 'GetAwardsProgramNavigationBar' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramNavigationBar", Utils.ServiceNameType.Persistence);
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramNavigationBar");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Uses its own GetAwardsProgramNavigationBarInput type, unlike the detail and
				// listing operations, which share one.
				var _GetAwardsProgramNavigationBarInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetAwardsProgramNavigationBarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramNavigationBar.DoProcess()..and serialize the response");
				// The handler gets the new state manager and the typed input; its return value is
				// serialized straight away.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _GetAwardsProgramNavigationBarInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetAwardsProgramNavigationBar.DoProcess()..Trying to save to session (if any)..");
				// State is saved only after serialization succeeds.
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				// The client message here embeds re.Message.
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Runs on success and failure alike.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Same pipeline, keyed "GetBestRateStructureForCustomer".
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetBestRateStructureForCustomer", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetBestRateStructureForCustomer(string GetBestRateStructureForCustomerInput)
		{
			var responseString = string.Empty;
			try
			{
				#region Setup Logging and Utils for current request
				var watch = new Stopwatch();
				watch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBestRateStructureForCustomer";
				_logger.Debug("{0}In 'GetBestRateStructureForCustomer' Service Operation{0}=============================", System.Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetBestRateStructureForCustomer", Utils.ServiceNameType.Persistence);
				// The key string must match the one used to register the handler with
				// PersonifyServiceOperationFactory for the lookup to find it.
				var serviceOpMgrInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBestRateStructureForCustomer");
				#endregion

				#region parse and log request / deserialize objects passed into the service
				_logger.Trace("Reading request content..");
				string requestContentString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestContentString);

				_logger.Trace("Trying to deserialize the entity sent..");
				// The body is parsed into GetBestRateStructureForCustomerInput in the format
				// chosen from Content-Type.
				var _GetBestRateStructureForCustomerInput = requestContentString.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetBestRateStructureForCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				#endregion

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetBestRateStructureForCustomer.DoProcess()..and serialize the response");
				// The result of DoProcess is serialized immediately.
				responseString = serviceOpMgrInstance.DoProcess(stateMgr, _GetBestRateStructureForCustomerInput).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetBestRateStructureForCustomer.DoProcess()..Trying to save to session (if any)..");
				// The state manager is saved only after a successful serialization; an exception
				// in DoProcess or Serialize leaves it unsaved.
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The elapsed seconds are computed at this point, just before returning.
				return ReturnResponseForServiceOperations(responseString, watch.ElapsedMilliseconds / (double)1000);
			}
			catch (BusinessException be)
			{
				var message = string.Format("Exception occured while executing GetBestRateStructureForCustomer service operation: {0}", be.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, be);
				throw new System.Data.Services.DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
			}
			catch (RuntimeException re)
			{
				var message = string.Format("Runtime exception occured while executing GetBestRateStructureForCustomer service operation: {0}", re.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, re);
				// The runtime exception is kept as the inner exception for server-side diagnosis.
				throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
			}
			catch (Exception ex)
			{
				var message = string.Format("Runtime exception occured while executing GetBestRateStructureForCustomer service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, ex);
				// Exceptions not caught above are mapped by ExceptionManager.
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Clears the operation name on every path.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

    }
}
