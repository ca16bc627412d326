/*
 * Exposes seven POST service operations on the data service, and every one runs the same pipeline.
 * It tags the current HTTP request with the operation name, checks the API floor version and looks
 * up an operation manager by that name. It then reads, logs and deserializes the raw body, runs
 * the manager against a fresh state object, serializes the result, saves the state and returns the
 * response with the elapsed time. Failures go to a separate request/response logger and are
 * rethrown as DataServiceException. The request-item tag is per-request state set near the start
 * and removed in each finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        #region Service Operations

        /// <summary>
        /// The UriTemplate makes this reachable by POST at the relative path SaveShoppingCartOrder.
        /// Bare body style means the request body is the payload itself, not wrapped in an element
        /// named after the parameter. SingleResult marks the operation as returning one result
        /// rather than a collection.
        /// </summary>
        [WebInvoke(UriTemplate = "SaveShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string SaveShoppingCartOrder(string SaveShoppingCartOrderInput)
        {
            // Declared before the try so it is in scope for the whole method; it only gets a real
            // value once DoProcess and serialization have both succeeded.
            string operationResult = string.Empty;
            try
            {
                // Started before any other work, so the time reported at the end covers the
                // version check, manager lookup, reading, deserialization, processing,
                // serialization and the state save.
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // HttpContext.Current.Items lives for one HTTP request only, so code further down
                // the call chain can read which operation is running. The finally block removes
                // the entry again, which is why this assignment sits inside the try.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveShoppingCartOrder";
                _logger.Debug("{0}In 'SaveShoppingCartOrder' Service Operation{0}=============================", Environment.NewLine);
                // Runs before the manager lookup and before the body is read, so a call rejected
                // here does no further work. Whatever it throws passes through the catch blocks
                // below like any other failure.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "SaveShoppingCartOrder", Utils.ServiceNameType.ServiceOperation);
                // The manager is looked up by a string that is independent of the method name and
                // of the input type. Renaming one of them does not rename the others.
                var saveShoppingCartOrderOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveShoppingCartOrder");
                _logger.Trace("Reading request content..");
                // The body is taken from the WCF request message of the current operation context
                // and turned into text that can be both logged and deserialized.
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logged before deserialization, so the raw body is recorded even when the next
                // step fails to parse it.
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The source format is chosen from the request's Content-Type header, while the
                // generic argument fixes the input shape the body must match. A body that does not
                // fit throws here and falls to the catch blocks.
                var saveShoppingCartOrderServiceOperationEntity = rawRequest.ToBusinessEntity<SaveShoppingCartOrderInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state object is created for each call. The manager receives it during
                // DoProcess, and it is persisted only by the Save call two steps later.
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute SaveShoppingCartOrder.DoProcess()..and serialize the response");
                // Processing and serialization run in one expression. The output format comes from
                // GetOutputFormat independently of the request's Content-Type, so request and
                // response formats can differ. If either part throws, operationResult stays empty
                // and control jumps to the catch blocks.
                operationResult = saveShoppingCartOrderOpManager.DoProcess(stgMgr, saveShoppingCartOrderServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed SaveShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
                // Save comes only after DoProcess and serialization have both succeeded. When
                // either throws, this line is skipped, so nothing from a failed call is saved
                // here.
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Elapsed milliseconds are divided by the double 1000.0 to give seconds with a
                // fraction. For example, 1234 ms becomes 1.234, whereas dividing by the integer
                // 1000 would truncate to 1.
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                // Only the short message of a business exception goes into the log text and into
                // the error returned to the client.
                var message = string.Format("Exception occured while executing SaveShoppingCartOrder service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Business failures are logged at debug level and rethrown as HTTP status 400 with
                // a fixed error code. The message returned is ShortMessage alone, the original
                // exception is kept as the inner exception, and "US-EN" is passed as the message's
                // language tag.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                // Unlike the business case, this prefixed log text itself becomes the client
                // message below, so the operation name reaches the caller.
                var message = string.Format("Runtime exception occured while executing SaveShoppingCartOrder service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                // Runtime exceptions are logged at error level and also mapped to 400. They carry
                // a different error code from business exceptions, so callers can tell the two
                // kinds apart.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                // Catches everything the two clauses above did not. Those specific clauses must
                // stay before this one, because C# rejects a catch clause that follows a more
                // general one it cannot reach.
                var message = string.Format("Runtime exception occured while executing SaveShoppingCartOrder service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // The status code and content of the rethrown exception are left to
                // ExceptionManager instead of being fixed at 400 here.
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Runs on success and after every catch, so the operation-name entry never
                // outlives this call. Removing a key from the Items dictionary leaves it
                // unchanged, without throwing, if the key is absent.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Reachable by POST at SendEmail. It follows the same pipeline as SaveShoppingCartOrder
        /// and differs only in the operation name string and the SendEmailInput entity type.
        /// </summary>
        [WebInvoke(UriTemplate = "SendEmail", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string SendEmail(string SendEmailInput)
        {
            string operationResult = string.Empty;
            try
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                // Set near the start of the try and cleared in the finally block at the end of
                // this method.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SendEmail";
                _logger.Debug("{0}In 'SendEmail' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "SendEmail", Utils.ServiceNameType.ServiceOperation);
                var sendEmailOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SendEmail");
                _logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Parsed into SendEmailInput using the format picked from the Content-Type. The
                // resulting object is what DoProcess receives below.
                var sendEmailServiceOperationEntity = rawRequest.ToBusinessEntity<SendEmailInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute SendEmail.DoProcess()..and serialize the response");
                // The SendEmail manager's result is serialized in the format GetOutputFormat
                // picks, and the returned string is built from that serialization.
                operationResult = sendEmailOpManager.DoProcess(stgMgr, sendEmailServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed SendEmail.DoProcess()..Trying to save to session (if any)..");
                // Reached only if both processing and serialization succeeded; otherwise the state
                // object is dropped without a save.
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing SendEmail service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Uses the same 400 mapping and short message as the other operations, so callers
                // can treat every operation's business errors the same way.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing SendEmail service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing SendEmail service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // Errors that are neither business nor runtime exceptions keep whatever status
                // ExceptionManager assigns.
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Clears the operation name even if the version check, deserialization or
                // processing threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST endpoint at SetOrderDetailLineRenewCCStatus. The operation name string appears in
        /// the request item, the version check, the manager lookup and the log texts, so all of
        /// them must change together if the operation is renamed.
        /// </summary>
        [WebInvoke(UriTemplate = "SetOrderDetailLineRenewCCStatus", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string SetOrderDetailLineRenewCCStatus(string SetOrderDetailLineRenewCCStatusInput)
        {
            string operationResult = string.Empty;
            try
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SetOrderDetailLineRenewCCStatus";
                _logger.Debug("{0}In 'SetOrderDetailLineRenewCCStatus' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "SetOrderDetailLineRenewCCStatus", Utils.ServiceNameType.ServiceOperation);
                var setOrderDetailLineRenewCCStatusOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SetOrderDetailLineRenewCCStatus");
                _logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialized into SetOrderDetailLineRenewCCStatusInput; this object, not the raw
                // text, is what DoProcess receives below.
                var setOrderDetailLineRenewCCStatusServiceOperationEntity = rawRequest.ToBusinessEntity<SetOrderDetailLineRenewCCStatusInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute SetOrderDetailLineRenewCCStatus.DoProcess()..and serialize the response");
                // DoProcess gets the new state object and the parsed input. Its return value is
                // serialized straight away, so no intermediate result is kept.
                operationResult = setOrderDetailLineRenewCCStatusOpManager.DoProcess(stgMgr, setOrderDetailLineRenewCCStatusServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed SetOrderDetailLineRenewCCStatus.DoProcess()..Trying to save to session (if any)..");
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing SetOrderDetailLineRenewCCStatus service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Same mapping as the other operations: status 400, the fixed business error code
                // and the short message only.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing SetOrderDetailLineRenewCCStatus service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                // The client message here includes the operation name, because the formatted log
                // text is passed as the message.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing SetOrderDetailLineRenewCCStatus service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Runs whichever catch block was taken, so the next request starts without this
                // operation's name in its items.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST endpoint at TransferCart, following the shared pipeline with TransferCartInput as
        /// its entity type.
        /// </summary>
        [WebInvoke(UriTemplate = "TransferCart", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string TransferCart(string TransferCartInput)
        {
            string operationResult = string.Empty;
            try
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "TransferCart";
                _logger.Debug("{0}In 'TransferCart' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "TransferCart", Utils.ServiceNameType.ServiceOperation);
                var transferCartOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("TransferCart");
                _logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // A body that fails to parse as TransferCartInput has already been logged by the
                // call above, which helps when diagnosing rejected requests.
                var transferCartServiceOperationEntity = rawRequest.ToBusinessEntity<TransferCartInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute TransferCart.DoProcess()..and serialize the response");
                // The manager works against stgMgr during this call; the state is persisted only
                // by the Save on the next executed line.
                operationResult = transferCartOpManager.DoProcess(stgMgr, transferCartServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed TransferCart.DoProcess()..Trying to save to session (if any)..");
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing TransferCart service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing TransferCart service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                // Status 400 with the runtime error code; the inner exception keeps the original
                // stack trace for the server side.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing TransferCart service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // Anything else is handed to ExceptionManager, which decides the status and
                // content of the exception thrown to the caller.
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST endpoint at TransferReceipt with TransferReceiptInput as its entity type. The steps
        /// run in the same order as in the operations above, and that order matters in the same
        /// ways.
        /// </summary>
        [WebInvoke(UriTemplate = "TransferReceipt", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
		[SingleResult]
        public string TransferReceipt(string TransferReceiptInput)
        {
            string operationResult = string.Empty;
            try
            {
				var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "TransferReceipt";
                _logger.Debug("{0}In 'TransferReceipt' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "TransferReceipt", Utils.ServiceNameType.ServiceOperation);
                var transferReceiptOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("TransferReceipt");
				_logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
				_logger.Trace("Trying to deserialize the entity sent..");
                // The format is picked from the Content-Type of the current HTTP request, so a
                // missing or unexpected header affects only how this body is parsed.
                var transferReceiptServiceOperationEntity = rawRequest.ToBusinessEntity<TransferReceiptInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stgMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute TransferReceipt.DoProcess()..and serialize the response");
                operationResult = transferReceiptOpManager.DoProcess(stgMgr, transferReceiptServiceOperationEntity).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed TransferReceipt.DoProcess()..Trying to save to session (if any)..");
				// Skipped when processing or serialization throws, leaving whatever the manager
				// changed in the state unsaved by this method.
				stgMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
			catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing TransferReceipt service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				// Business failures in TransferReceipt reach the caller as 400 with only their
				// short message.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing TransferReceipt service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing TransferReceipt service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
            }
			finally
			{
                // Removes the operation name on every exit path, including the rethrows above.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }

        /// <summary>
        /// POST endpoint at UpdateBoothInformation. Here the input type name differs from the
        /// operation name: the entity is UpdateBoothInfoInput, while the manager, version check and
        /// request item all use UpdateBoothInformation.
        /// </summary>
        [WebInvoke(UriTemplate = "UpdateBoothInformation", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string UpdateBoothInformation(string UpdateBoothInfoInput)
        {
            string operationResult = string.Empty;
            try
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateBoothInformation";
                _logger.Debug("{0}In 'UpdateBoothInformation' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateBoothInformation", Utils.ServiceNameType.ServiceOperation);
                var updateBoothInformationOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateBoothInformation");
                _logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializes into UpdateBoothInfoInput, not a type named after the operation;
                // changing the input type means changing this generic argument.
                var updateBoothInformationServiceOperationEntity = rawRequest.ToBusinessEntity<UpdateBoothInfoInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute UpdateBoothInformation.DoProcess()..and serialize the response");
                // The result returned to the caller is produced entirely by the manager's
                // DoProcess and the chosen output serializer.
                operationResult = updateBoothInformationOpManager.DoProcess(stgMgr, updateBoothInformationServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed UpdateBoothInformation.DoProcess()..Trying to save to session (if any)..");
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing UpdateBoothInformation service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Mapped to 400 with the short message, like the other operations' business
                // exceptions.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing UpdateBoothInformation service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing UpdateBoothInformation service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Clears the request item for UpdateBoothInformation on success and failure alike.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// POST endpoint at UpdateCustomerSavedCreditCard. As with booth information, the input
        /// type UpdateCustomerCreditCardInput does not carry the operation name, which is used on
        /// its own for the lookup and the version check.
        /// </summary>
        [WebInvoke(UriTemplate = "UpdateCustomerSavedCreditCard", BodyStyle = WebMessageBodyStyle.Bare, Method = "POST")]
        [SingleResult]
        public string UpdateCustomerSavedCreditCard(string UpdateCustomerCreditCardInput)
        {
            string operationResult = string.Empty;
            try
            {
                var stopWatch = new System.Diagnostics.Stopwatch();
                stopWatch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateCustomerSavedCreditCard";
                _logger.Debug("{0}In 'UpdateCustomerSavedCreditCard' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateCustomerSavedCreditCard", Utils.ServiceNameType.ServiceOperation);
                var updateCustomerSavedCreditCardOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateCustomerSavedCreditCard");
                _logger.Trace("Reading request content..");
                var rawRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(rawRequest);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The raw body was passed to LogServiceOperationRequest before this parse, and
                // what gets recorded is decided inside that method.
                var updateCustomerSavedCreditCardServiceOperationEntity = rawRequest.ToBusinessEntity<UpdateCustomerCreditCardInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stgMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute UpdateCustomerSavedCreditCard.DoProcess()..and serialize the response");
                // DoProcess receives the fresh state object and the parsed entity, and its result
                // is serialized immediately into operationResult.
                operationResult = updateCustomerSavedCreditCardOpManager.DoProcess(stgMgr, updateCustomerSavedCreditCardServiceOperationEntity).Serialize(this.GetOutputFormat());
                _logger.Trace("Executed UpdateCustomerSavedCreditCard.DoProcess()..Trying to save to session (if any)..");
                stgMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(operationResult, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Business failures become 400 with the short message, and the full exception is
                // logged only at debug level.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // Other exceptions are logged at error level before ExceptionManager turns them
                // into the exception the caller receives.
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Removes the operation-name entry so it is gone once this last operation returns
                // or throws.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
		#endregion
    }
}
