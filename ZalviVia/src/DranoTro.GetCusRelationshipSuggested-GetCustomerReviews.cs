/*
 * Seven POST service operations on the data service. Each one reads the raw request body, runs a
 * named operation manager over it and returns the serialized result. Every method follows the same
 * path: it tags the current HTTP request with the operation name and checks the API floor version.
 * It then gets a manager from PersonifyServiceOperationFactory by that same name, deserializes the
 * body in the format given by the Content-Type header, runs DoProcess with a new state provider,
 * serializes the result, saves the state and returns the response with the elapsed time. Failures
 * are logged and rethrown as DataServiceException.
 */
using System;
using System.Data.Services;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using System.ServiceModel;
using System.Diagnostics;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Serialization;
using System.ServiceModel.Activation;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.Logging;

namespace ZalviVia
{
  public partial class DranoTro : DataService<Personify.DataServices.EF.Model.Base.DataModel.PersonifyEntitiesBase>
    {

  #region Service Operations


		/// <summary>
		/// Accepts POST at "GetCusRelationshipSuggested" with a bare body and returns a single
		/// string. The text that gets processed is taken from the current WCF request message
		/// below, not from the string parameter.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCusRelationshipSuggested", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCusRelationshipSuggested(string GetProductsByIDInput)
		{
			// Holds the serialized output. Any failure before serialization throws, so this empty
			// initial value is never returned.
			string objResult = string.Empty;

            try
            {
                // The clock starts before the version check, so the reported time covers checking,
                // reading, deserializing, processing, serializing and saving.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // HttpContext.Items lives for one HTTP request, so shared code called during this
                // request can read which operation is running. The finally block removes the entry
                // again.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusRelationshipSuggested";
                _logger.Debug("{0}In 'GetCusRelationshipSuggested' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusRelationshipSuggested", Utils.ServiceNameType.ZalviVia);

                // The manager is found by the same literal used in the UriTemplate and the log
                // lines. Renaming the operation in only one place makes the factory look up a
                // different key.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusRelationshipSuggested"); _logger.Trace("Reading request content..");
                // The raw message text is read once and used twice: it is logged first, then
                // deserialized.
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // GetSourceFormatting picks the parser from the request's Content-Type, so the
                // caller's declared format decides how the body is read. The generic argument
                // fixes the entity type DoProcess receives, here GetProductsByIDInput.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetProductsByIDInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state provider is created for each call. It is handed to DoProcess and
                // saved once processing is done.
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusRelationshipSuggested.DoProcess()..and serialize the response");
                // The response format comes from GetOutputFormat, not from the request
                // Content-Type, so input and output formats can differ.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCusRelationshipSuggested.DoProcess()..Trying to save to session (if any)..");
                // Save is reached only if DoProcess and Serialize both complete. An exception from
                // either skips it, so a failed call saves nothing.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // ElapsedMilliseconds is a long, and dividing by 1000.0 gives seconds as a double.
                // For example, 1250 ms becomes 1.25, where integer division by 1000 would give 1.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // The log text is built from ShortMessage and written at debug level, unlike the
                // other two catch blocks, which log at error level.
                string errorMsg = string.Format("Exception occured while executing GetCusRelationshipSuggested service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Business failures map to HTTP 400 with code "PersonifyError", and the client
                // sees only ShortMessage, not the prefixed log text.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                // Runtime failures use the exception's full Message and are logged as errors.
                string errorMsg = string.Format("Runtime exception occured while executing GetCusRelationshipSuggested service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Unlike the business case, the whole prefixed errorMsg goes back to the client
                // with code "PersonifyRuntimeError" and status 400.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                // This catch must stay last: C# rejects a general Exception catch placed before
                // more specific ones derived from it.
                string errorMsg = string.Format("Runtime exception occured while executing GetCusRelationshipSuggested service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // For any other exception, ExceptionManager.CreateDataServiceException decides the
                // status and message sent to the client.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // This runs on the normal return and after each catch rethrows, so the operation
                // name never outlives the call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// Same pipeline as above, exposed at "GetCustomerAuditInfo". Its manager key, log text and
		/// input type all use that name.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerAuditInfo", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerAuditInfo(string GetCustomerAuditInfoInput)
		{
			string objResult = string.Empty;

            try
            {
                // Timing includes every step up to ReturnResponseForServiceOperations, including
                // the version check.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Set before the version check, so the name is already visible to any code the
                // check runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerAuditInfo";
                _logger.Debug("{0}In 'GetCustomerAuditInfo' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerAuditInfo", Utils.ServiceNameType.ZalviVia);

                // The factory key "GetCustomerAuditInfo" must match a manager registered under
                // that name for this lookup to succeed.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerAuditInfo"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializes into GetCustomerAuditInfoInput using the parser chosen from the
                // request Content-Type.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerAuditInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerAuditInfo.DoProcess()..and serialize the response");
                // DoProcess receives both the state provider and the typed input, and its result
                // is serialized in the output format before anything is saved.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerAuditInfo.DoProcess()..Trying to save to session (if any)..");
                // Skipped when processing or serialization throws, because control jumps straight
                // to a catch block.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Elapsed time is passed in seconds. For example, 480 ms becomes 0.48.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerAuditInfo service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // A BusinessException becomes status 400 "PersonifyError" carrying only
                // ShortMessage.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerAuditInfo service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // A RuntimeException becomes status 400 "PersonifyRuntimeError" carrying the full
                // formatted message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerAuditInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // Every other exception is converted by ExceptionManager rather than with a fixed
                // status.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the request-scoped operation name whether the method returns or throws.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// POST endpoint "GetCustomerInfoFromTokenInSSO". It follows the same read, process, save
		/// and return sequence, with its own manager key and input type.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerInfoFromTokenInSSO", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerInfoFromTokenInSSO(string GetCustomerInfoFromTokenInSSOInput)
		{
			string objResult = string.Empty;

            try
            {
                // Measured from before the version check to just before the response is built.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Marks this request with the operation name until the finally block removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerInfoFromTokenInSSO";
                _logger.Debug("{0}In 'GetCustomerInfoFromTokenInSSO' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerInfoFromTokenInSSO", Utils.ServiceNameType.ZalviVia);

                // The manager is resolved by the literal "GetCustomerInfoFromTokenInSSO", which
                // has to stay in step with the UriTemplate and the log messages.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerInfoFromTokenInSSO"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The typed input here is GetCustomerInfoFromTokenInSSOInput. The Content-Type
                // header selects how the raw text is parsed.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerInfoFromTokenInSSOInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerInfoFromTokenInSSO.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression, so a failure in either
                // leaves objResult unchanged and moves to the catch blocks.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerInfoFromTokenInSSO.DoProcess()..Trying to save to session (if any)..");
                // State is saved only after a successful serialize. A throwing call leaves it
                // unsaved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Seconds as a double. For example, 2030 ms gives 2.03.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Business errors reach the client as 400 "PersonifyError" with ShortMessage only.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Runtime errors reach the client as 400 "PersonifyRuntimeError" with the prefixed
                // message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // Remaining exceptions are mapped by ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs on every exit path, so the Items entry is always cleared for this request.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// POST endpoint "GetCustomerNameFromSSO", built the same way as the operations above it.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerNameFromSSO", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerNameFromSSO(string GetCustomerNameFromSSOInput)
		{
			string objResult = string.Empty;

            try
            {
                // The stopwatch is local to this call, so concurrent requests each time
                // themselves.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Keyed by PersonifyServiceOperationNameKey in the per-request Items collection,
                // and cleared in finally.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerNameFromSSO";
                _logger.Debug("{0}In 'GetCustomerNameFromSSO' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerNameFromSSO", Utils.ServiceNameType.ZalviVia);

                // The factory key matches this operation's UriTemplate and log text.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerNameFromSSO"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Parses the request text into GetCustomerNameFromSSOInput in the format named by
                // the Content-Type header.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerNameFromSSOInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new provider is created for each call, so state is not carried between calls
                // through this local.
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerNameFromSSO.DoProcess()..and serialize the response");
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerNameFromSSO.DoProcess()..Trying to save to session (if any)..");
                // Reached only after DoProcess and Serialize succeed.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Converts milliseconds to fractional seconds for the response. For example, 75 ms
                // becomes 0.075.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerNameFromSSO service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Status 400, code "PersonifyError", message ShortMessage.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerNameFromSSO service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Status 400, code "PersonifyRuntimeError", message errorMsg including the
                // operation name.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerNameFromSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // Status and message for other exceptions come from ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation name whether the call ended normally or by exception.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// POST endpoint "GetCustomerNominations", using the shared pipeline with its own manager
		/// and input type.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerNominations", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerNominations(string GetCustomerNominationsInput)
		{
			string objResult = string.Empty;

            try
            {
                // Timing begins before the version check and ends when
                // ReturnResponseForServiceOperations is called.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Visible to code running later in the same request until the finally block
                // removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerNominations";
                _logger.Debug("{0}In 'GetCustomerNominations' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerNominations", Utils.ServiceNameType.ZalviVia);

                // Looks up the manager registered as "GetCustomerNominations".
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerNominations"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializes into GetCustomerNominationsInput. The parser depends on the request
                // Content-Type.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerNominationsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerNominations.DoProcess()..and serialize the response");
                // The result format is decided by GetOutputFormat, separately from the input
                // format.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerNominations.DoProcess()..Trying to save to session (if any)..");
                // Not reached when processing fails, so partial work is never saved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // For example, 3400 ms is reported as 3.4 seconds.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerNominations service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Business failures map to 400 "PersonifyError" with ShortMessage.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerNominations service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Runtime failures map to 400 "PersonifyRuntimeError" with the full message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerNominations service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // All other failures are translated by ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the per-request operation name on every exit.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// POST endpoint "GetCustomerOrderBalance", same sequence as the other operations here.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerOrderBalance", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerOrderBalance(string GetCustomerOrderBalanceInput)
		{
			string objResult = string.Empty;

            try
            {
                // Covers the whole operation, including the version check and the state save.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Tags the request with this operation's name for the duration of the call.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerOrderBalance";
                _logger.Debug("{0}In 'GetCustomerOrderBalance' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerOrderBalance", Utils.ServiceNameType.ZalviVia);

                // The literal "GetCustomerOrderBalance" selects the manager and has to match a
                // registered name.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerOrderBalance"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The typed input is GetCustomerOrderBalanceInput. The Content-Type header decides
                // how the body is parsed.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerOrderBalanceInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerOrderBalance.DoProcess()..and serialize the response");
                // DoProcess runs with the new state provider, and its result is serialized for the
                // response.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerOrderBalance.DoProcess()..Trying to save to session (if any)..");
                // Saves only after both processing and serialization have completed.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // For example, 990 ms is passed as 0.99 seconds.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerOrderBalance service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Status 400 "PersonifyError" with ShortMessage only.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerOrderBalance service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Status 400 "PersonifyRuntimeError" with the formatted message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerOrderBalance service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // ExceptionManager builds the response for any other exception type.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // The request's operation name is removed whether the call succeeded or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		/// <summary>
		/// POST endpoint "GetCustomerReviews", following the same pipeline as the other six
		/// operations.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetCustomerReviews", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string GetCustomerReviews(string GetCustomerReviewsInput)
		{
			string objResult = string.Empty;

            try
            {
                // Starts timing before any checks so the reported duration covers the full call.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // The name stays in Items only until the finally block below.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerReviews";
                _logger.Debug("{0}In 'GetCustomerReviews' Service Operation{0}=============================", Environment.NewLine);

                // Check the API Floor Version against the Production DB Version		
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerReviews", Utils.ServiceNameType.ZalviVia);

                // The factory key "GetCustomerReviews" matches the UriTemplate.
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerReviews"); _logger.Trace("Reading request content..");
                string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestInput);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializes into GetCustomerReviewsInput, parsed according to the request
                // Content-Type.
                var businessEntityInput = requestInput.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.GetCustomerReviewsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                Personify.Persistence.IBocStateProvider stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerReviews.DoProcess()..and serialize the response");
                // Output is serialized with GetOutputFormat before the state is saved.
                objResult = serviceOpManager.DoProcess(stateMgr, businessEntityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetCustomerReviews.DoProcess()..Trying to save to session (if any)..");
                // Skipped when DoProcess or serialization throws.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // For example, 5 ms becomes 0.005 seconds.
                return ReturnResponseForServiceOperations(objResult, stopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string errorMsg = string.Format("Exception occured while executing GetCustomerReviews service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, ex);

                // Business errors become 400 "PersonifyError" with ShortMessage.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException rex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerReviews service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, rex);

                // Runtime errors become 400 "PersonifyRuntimeError" with the prefixed message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMsg, "US-EN", rex);
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format("Runtime exception occured while executing GetCustomerReviews service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, ex);

                // Any other exception is converted by ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Always clears the operation name before control leaves the method.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
  #endregion
  }

  
}
