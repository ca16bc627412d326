/*
 * Runs seven POST service operations on a WCF Data Services endpoint, all through the same fixed
 * pipeline. Each call stores its operation name in the per-request HttpContext.Items and checks
 * the API floor version. It then gets an operation manager from the factory by that name, reads
 * and logs the raw request message, and parses it into a typed input based on the request's
 * content type. It runs DoProcess with a fresh state provider, serializes the result, saves that
 * state, and returns the response with the elapsed seconds. Failures are logged and rethrown as
 * DataServiceException, and the finally block removes the operation-name item on every path.
 */
using System;
using System.Data.Entity;
using System.Data.Services;
using System.ServiceModel.Web;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Syndication;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Constants;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.Serialization;
using System.ServiceModel.Dispatcher;
using Personify.DataServices.Common;
using System.Diagnostics;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Reachable only by POST at the "CreateOrUpdateAddress" URI template. Bare body style
        /// means the posted payload is not wrapped in an element named after the operation.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CreateOrUpdateAddress", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateOrUpdateAddress(string SaveAddressInput)
        {
            // Only ever assigned from the serialized DoProcess result before the single return, so
            // the empty initial value is never sent back; every failure path throws instead.
            string output = string.Empty;
            try
            {
                // The stopwatch is created inside the try block, so it times the call from here
                // through Save and is read only when the response is built, never in the catch
                // blocks.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateOrUpdateAddress";
                _logger.Debug($"{Environment.NewLine}In 'CreateOrUpdateAddress' Service Operation{Environment.NewLine}=============================");
                // The version check runs before the body is read or parsed. If it throws, the
                // request never reaches the factory, and the catch blocks plus finally still run.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateOrUpdateAddress",0);
                // The operation manager is found by the same literal used for the HttpContext
                // item, the log text and the URI template. Renaming one without the others would
                // select a different manager or fail the lookup.
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateOrUpdateAddress");
                _logger.Trace($"Reading request content..");
                // The body text comes from the current WCF OperationContext's request message, not
                // from the string argument. The logged and parsed text is therefore the payload
                // exactly as posted.
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The request is logged before deserialization, so a payload that fails to parse
                // is still on record when the catch blocks log the error.
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // The request's Content-Type header is handed to GetSourceFormatting, and its
                // result tells ToBusinessEntity how to read the text into a SaveAddressInput. A
                // parse failure lands in whichever catch matches its exception type.
                SaveAddressInput busEntity = stringRequest.ToBusinessEntity<SaveAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                // Each call gets a new state provider. It is passed into DoProcess and saved only
                // afterwards, so anything DoProcess records in it is kept only when both
                // processing and serialization succeed.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute CreateOrUpdateAddress.DoProcess()..and serialize the response");
                // DoProcess and serialization are chained, so a serialization failure also skips
                // the Save below. GetOutputFormat picks the format of the returned text.
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed CreateOrUpdateAddress.DoProcess()..Trying to save to session (if any)..");
                // Save runs after the response text exists. If Save throws, that text is dropped
                // and the request ends on the error path with no session saved.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, and dividing by 1000.0 gives fractional seconds.
                // For example, 1534 ms becomes 1.534, where integer division by 1000 would give 1.
                // The stopwatch is never stopped, so the figure includes the Save call.
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                // Business failures use only ShortMessage, both in the log text and in what the
                // client receives.
                var msg = string.Format("Exception occured while executing CreateOrUpdateAddress service operation: {0}", processError.ShortMessage);
                // Business failures are logged at debug level, while the two runtime branches
                // below log at error level.
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                // Returns HTTP 400 with a fixed business error code, ShortMessage as the message,
                // "US-EN" as the message language, and the original exception as inner exception.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                // Catch clauses are tried in order, so this branch sees only RuntimeException
                // instances that the business branch above did not already take.
                var msg = string.Format("Runtime exception occured while executing CreateOrUpdateAddress service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                // Unlike the business branch, the whole formatted message, including the operation
                // name and exception text, goes to the client with a distinct runtime error code
                // and status 400.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                // Anything else ends up here after the two specific branches, including failures
                // from reading the request message or from the state save.
                var msg = string.Format("Runtime exception occured while executing CreateOrUpdateAddress service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                // Status code and message are left to ExceptionManager.CreateDataServiceException
                // rather than being fixed here as in the two branches above.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after the return value is computed and after any throw from a catch, so the
                // operation-name item is cleared whether the call succeeds or fails.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as CreateOrUpdateAddress. The attribute order differs but has no effect on
        /// routing.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "CreateShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        public string CreateShoppingCartOrder(string CreateShoppingCartOrderInput)
        {
            // Overwritten by the serialized result before the only return; never returned empty.
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateShoppingCartOrder";
                _logger.Debug($"{Environment.NewLine}In 'CreateShoppingCartOrder' Service Operation{Environment.NewLine}=============================");
                // The floor version check is keyed by this operation's own name, so each operation
                // can be checked separately before any work is done.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateShoppingCartOrder",0);
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateShoppingCartOrder");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Parsed into a CreateShoppingCartOrderInput using the format derived from the
                // Content-Type header. A malformed body fails here, after it has already been
                // logged.
                CreateShoppingCartOrderInput busEntity = stringRequest.ToBusinessEntity<CreateShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                // A new state provider per order request means nothing from an earlier call is
                // carried in unless the provider itself loads it.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute CreateShoppingCartOrder.DoProcess()..and serialize the response");
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed CreateShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
                // Reached only if DoProcess returned and its result serialized, so a failed order
                // leaves no saved state from this call.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                // Elapsed time is computed at return time. For example, 250 ms is reported as
                // 0.25.
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                var msg = string.Format("Exception occured while executing CreateShoppingCartOrder service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                // Client receives status 400 and ShortMessage; the full exception stays only as
                // the inner exception and in the debug log.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing CreateShoppingCartOrder service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                // Status 400 with the runtime error code; the text sent includes the operation
                // name so the client can tell which call failed.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing CreateShoppingCartOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                // General failures take their status and message from the exception manager.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name even when one of the catch blocks has just thrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST-only, bare-body operation at the "DeleteCardFromCustomerSavedCreditCardsList" URI
        /// template.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "DeleteCardFromCustomerSavedCreditCardsList", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string DeleteCardFromCustomerSavedCreditCardsList(string DeleteCustomerCreditCardInput)
        {
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCardFromCustomerSavedCreditCardsList";
                _logger.Debug($"{Environment.NewLine}In 'DeleteCardFromCustomerSavedCreditCardsList' Service Operation{Environment.NewLine}=============================");
                // The floor version check is by operation name, so this delete can be refused
                // before its body is even read.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCardFromCustomerSavedCreditCardsList",0);
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCardFromCustomerSavedCreditCardsList");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Deserialized as DeleteCustomerCreditCardInput using the content-type-derived
                // format; the operation's behavior depends entirely on what that input carries
                // into DoProcess.
                DeleteCustomerCreditCardInput busEntity = stringRequest.ToBusinessEntity<DeleteCustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute DeleteCardFromCustomerSavedCreditCardsList.DoProcess()..and serialize the response");
                // The serialized result of the deletion is what the client receives; nothing here
                // inspects it.
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed DeleteCardFromCustomerSavedCreditCardsList.DoProcess()..Trying to save to session (if any)..");
                // State is saved only after the deletion processed and serialized without
                // throwing.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                // Business rule failures for this delete reach the client as status 400 with
                // ShortMessage only.
                var msg = string.Format("Exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                // Unexpected failures are converted by the exception manager, after being logged
                // at error level above.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation-name item on every exit from the method.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST-only, bare-body operation at the "DeleteCusImage" URI template; same pipeline as
        /// the others.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "DeleteCusImage", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string DeleteCusImage(string DeleteCusImageInput)
        {
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCusImage";
                _logger.Debug($"{Environment.NewLine}In 'DeleteCusImage' Service Operation{Environment.NewLine}=============================");
                // Version check first; a refusal here skips the factory, the read and the parse.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCusImage",0);
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCusImage");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Parsed as DeleteCusImageInput with the format chosen from the Content-Type
                // header.
                DeleteCusImageInput busEntity = stringRequest.ToBusinessEntity<DeleteCusImageInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute DeleteCusImage.DoProcess()..and serialize the response");
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed DeleteCusImage.DoProcess()..Trying to save to session (if any)..");
                // Only runs when DoProcess and serialization both succeeded.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                // Elapsed seconds are measured up to this point, including Save; 2000 ms is
                // reported as 2.0.
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                var msg = string.Format("Exception occured while executing DeleteCusImage service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                // Status 400 with ShortMessage and the original exception as inner exception.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCusImage service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCusImage service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation-name item after the response or error is produced.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST-only, bare-body operation at the "DeleteCusRelatedDocument" URI template.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "DeleteCusRelatedDocument", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string DeleteCusRelatedDocument(string DeleteCusRelatedDocumentInput)
        {
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCusRelatedDocument";
                _logger.Debug($"{Environment.NewLine}In 'DeleteCusRelatedDocument' Service Operation{Environment.NewLine}=============================");
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCusRelatedDocument",0);
                // Manager lookup uses this operation's literal, which must match the HttpContext
                // item set just above.
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCusRelatedDocument");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Parsed as DeleteCusRelatedDocumentInput; a parse failure is caught below by
                // exception type.
                DeleteCusRelatedDocumentInput busEntity = stringRequest.ToBusinessEntity<DeleteCusRelatedDocumentInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute DeleteCusRelatedDocument.DoProcess()..and serialize the response");
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed DeleteCusRelatedDocument.DoProcess()..Trying to save to session (if any)..");
                // Saves state only after a successful, serialized result.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                var msg = string.Format("Exception occured while executing DeleteCusRelatedDocument service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCusRelatedDocument service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                // Returns the full formatted runtime message with status 400.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteCusRelatedDocument service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Always removes the operation-name item, on success and on failure.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST-only, bare-body operation at the "DeleteNomination" URI template; attribute order
        /// has no effect.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "DeleteNomination", BodyStyle = WebMessageBodyStyle.Bare)]
        public string DeleteNomination(string DeleteNominationInput)
        {
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteNomination";
                _logger.Debug($"{Environment.NewLine}In 'DeleteNomination' Service Operation{Environment.NewLine}=============================");
                // A version refusal here keeps the body from being read or parsed.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteNomination",0);
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteNomination");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Parsed as DeleteNominationInput using the content-type-derived format.
                DeleteNominationInput busEntity = stringRequest.ToBusinessEntity<DeleteNominationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute DeleteNomination.DoProcess()..and serialize the response");
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed DeleteNomination.DoProcess()..Trying to save to session (if any)..");
                // Skipped whenever processing or serialization throws, so the state is not saved
                // on failure.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                var msg = string.Format("Exception occured while executing DeleteNomination service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                // Business failure surfaces to the client as status 400 with ShortMessage.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteNomination service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteNomination service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation-name item on every exit.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST-only, bare-body operation at the "DeleteNominationAttachment" URI template.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "DeleteNominationAttachment", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string DeleteNominationAttachment(string DeleteNominationAttachmentInput)
        {
            string output = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //set the service operation name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteNominationAttachment";
                _logger.Debug($"{Environment.NewLine}In 'DeleteNominationAttachment' Service Operation{Environment.NewLine}=============================");
                // The floor version check for this operation runs before the manager lookup and
                // the body read.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteNominationAttachment",0);
                var operationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteNominationAttachment");
                _logger.Trace($"Reading request content..");
                string stringRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(stringRequest);
                _logger.Trace($"Trying to deserialize the entity sent..");
                // Parsed as DeleteNominationAttachmentInput; the logged request text is exactly
                // what is parsed.
                DeleteNominationAttachmentInput busEntity = stringRequest.ToBusinessEntity<DeleteNominationAttachmentInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace($"Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace($"StateMgr is ready..Trying to execute DeleteNominationAttachment.DoProcess()..and serialize the response");
                output = operationManager.DoProcess(stateManager, busEntity).Serialize(GetOutputFormat());
                _logger.Trace($"Executed DeleteNominationAttachment.DoProcess()..Trying to save to session (if any)..");
                // Saves the state provider only after a result has been produced and serialized.
                stateManager.Save();
                _logger.Trace($"Saved to session..returning the xml/json back to consumer");
                // Returns the response with elapsed seconds, for example 480 ms as 0.48.
                return ReturnResponseForServiceOperations(output, stopWatch.ElapsedMilliseconds/1000.0);
            }
            catch (BusinessException processError)
            {
                var msg = string.Format("Exception occured while executing DeleteNominationAttachment service operation: {0}", processError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, processError);
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", processError.ShortMessage, "US-EN", processError);
            }
            catch (RuntimeException runtimeError)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteNominationAttachment service operation: {0}", runtimeError.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, runtimeError);
                // Runtime failure goes to the client with its operation-named message and status
                // 400.
                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", runtimeError);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing DeleteNominationAttachment service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                // Other failures are converted by the exception manager after error-level logging.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Finally removes the operation-name item whether the call returned or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
