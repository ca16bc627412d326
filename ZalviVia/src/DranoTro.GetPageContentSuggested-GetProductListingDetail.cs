/*
 * Exposes seven POST service operations on the DranoTro data service, and every one runs the same
 * pipeline. It tags the current HTTP request with the operation name, runs a floor-version check,
 * gets an operation manager from a factory by name, reads the raw request body and deserializes it
 * into that operation's input entity, runs DoProcess against a new state provider, serializes the
 * result, saves the state, and returns the response with the elapsed seconds. The only shared
 * state is the operation name kept in HttpContext.Items, and a finally block removes it on every
 * path. Failures become DataServiceException instances according to their exception type.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Web;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using DataModel = Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using Personify.Persistence;
using System.Diagnostics;
using Personify.Logging;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Data.Services.Client;



namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        #region service operations
        /// <summary>
        /// Maps POST requests at the GetPageContentSuggested URI to this method. Bare body style
        /// means the request and response bodies are not wrapped in an element named after the
        /// operation. SingleResult marks the return as one value rather than a collection.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetPageContentSuggested", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetPageContentSuggested(string GetPageContentSuggestedInput)
        {
            // Holds the serialized result, which is assigned only after DoProcess and Serialize
            // have both succeeded.
            string sOutput = string.Empty;
            try
            {

                // The stopwatch starts before any other work, so the time reported to the response
                // helper covers the version check, factory lookup, deserialization, processing,
                // serialization and state save.
                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                // The operation name is stored per request under PersonifyServiceOperationNameKey,
                // where other code running on the same request can read it. The finally block
                // removes it again.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPageContentSuggested";
                _logger.Debug("{0}In 'GetPageContentSuggested' Service Operation{0}=============================", Environment.NewLine);

                // The check runs before the request body is read, so a failure here reaches the
                // catch clauses below before any deserialization or processing has happened.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetPageContentSuggested", Utils.ServiceNameType.EntityFramework);

                // The same literal names the operation in the context tag, the version check and
                // this factory lookup. Changing one of them without the others makes them
                // disagree.
                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPageContentSuggested");

                _logger.Trace("Reading request content..");
                // The input comes from the raw WCF request message rather than from the method
                // parameter, and this text is what gets logged and deserialized.
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // GetSourceFormatting chooses the deserialization format from the request's
                // Content-Type header. A body sent under the wrong header is parsed in the wrong
                // format, and the error lands in the catch clauses.
                DataModel.GetPageContentSuggestedInput entityInput = sInput.ToBusinessEntity<DataModel.GetPageContentSuggestedInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Each call creates a new state provider. It is passed into DoProcess and then
                // saved, so any state the manager records lives only in this instance.
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetPageContentSuggested.DoProcess()..and serialize the response");

                // GetOutputFormat chooses the response format independently of the request's
                // Content-Type, so a request and its response can use different formats.
                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetPageContentSuggested.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after processing and serialization succeed. If either one throws,
                // control jumps to a catch clause and nothing is saved.
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // ElapsedMilliseconds is a long, and dividing by 1000.0 forces floating-point
                // division. For example, 1234 ms becomes 1.234 seconds, whereas integer division
                // by 1000 would give 1.
                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                // A business failure is reported with the exception's ShortMessage only, both in
                // the log text and as the message the client sees.
                string err = String.Format("Exception occured while executing GetPageContentSuggested service operation: {0}", be.ShortMessage);
                // This is logged at debug level, unlike the two handlers below, which log at error
                // level.
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // Produces HTTP 400 with the code "PersonifyError" and keeps the original
                // exception as the inner exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                // For runtime failures, the client message is this whole composed text, including
                // the operation name, rather than just the exception message.
                string runtimeError = String.Format("Runtime exception occured while executing GetPageContentSuggested service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                // This is also a 400. It differs from a business failure only by the code
                // "PersonifyRuntimeError" and by its message text.
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                // Catch clauses are tried in order, so this one sees only exceptions that are
                // neither BusinessException nor RuntimeException.
                string runtimeError = String.Format("Runtime exception occured while executing GetPageContentSuggested service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // For these exceptions, the status code and message are left entirely to
                // ExceptionManager.CreateDataServiceException.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                // This runs on success and after every throw, so the operation name never outlives
                // this call on the request.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline as GetPageContentSuggested. The body is deserialized into
        /// DataModel.OrderNumberParam, and the manager is looked up under
        /// "GetPaymentAmountBasedonOrderLines".
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetPaymentAmountBasedonOrderLines", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetPaymentAmountBasedonOrderLines(string OrderNumberParam)
        {
            // Remains empty on every failure path, because each catch clause throws instead of
            // returning it.
            string sOutput = string.Empty;
            try
            {

                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                // The indexer assignment overwrites any value already stored under the same key,
                // so the name seen by later code on this request is this operation's until the
                // finally block clears it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPaymentAmountBasedonOrderLines";
                _logger.Debug("{0}In 'GetPaymentAmountBasedonOrderLines' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetPaymentAmountBasedonOrderLines", Utils.ServiceNameType.EntityFramework);

                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPaymentAmountBasedonOrderLines");

                _logger.Trace("Reading request content..");
                // Reading happens after the factory lookup, so if the manager cannot be obtained,
                // the body is never read or logged.
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // The raw body is passed to LogServiceOperationRequest before deserialization, so
                // the body of a request that fails to parse has already been handed to the logger.
                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The generic type argument alone decides which entity shape the body must match,
                // and DoProcess receives the resulting entity as is.
                DataModel.OrderNumberParam entityInput = sInput.ToBusinessEntity<DataModel.OrderNumberParam>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetPaymentAmountBasedonOrderLines.DoProcess()..and serialize the response");

                // Processing and serialization share one expression, so a serialization error is
                // handled exactly like a processing error and also skips Save.
                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetPaymentAmountBasedonOrderLines.DoProcess()..Trying to save to session (if any)..");
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // For example, an elapsed time of 250 ms is passed on as 0.25 seconds.
                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // Only the short message reaches the client, while the full exception stays
                // attached as the inner exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // Any exception type not caught above, including errors raised by deserialization,
                // ends up here.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                // Cleanup does not depend on whether the key was ever set, which matters if an
                // exception occurred before the assignment.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline, with GetPaymentTypeInput as the body entity and
        /// "GetPaymentType" as the manager key.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetPaymentType", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetPaymentType(string GetPaymentTypeInput)
        {
            string sOutput = string.Empty;
            try
            {

                // The timer is local to the call, so concurrent requests each measure their own
                // duration.
                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                // HttpContext.Current is per request, so setting the key here does not affect
                // other requests running at the same time.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPaymentType";
                _logger.Debug("{0}In 'GetPaymentType' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetPaymentType", Utils.ServiceNameType.EntityFramework);

                // The returned manager is used only for the single DoProcess call below.
                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPaymentType");

                _logger.Trace("Reading request content..");
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                DataModel.GetPaymentTypeInput entityInput = sInput.ToBusinessEntity<DataModel.GetPaymentTypeInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // The provider is created after deserialization succeeds, so a malformed body
                // never creates state.
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetPaymentType.DoProcess()..and serialize the response");

                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetPaymentType.DoProcess()..Trying to save to session (if any)..");
                // Saving comes after serialization, so the response text already exists before any
                // state is persisted. A failure inside Save still goes to the catch clauses, and
                // the response is then discarded.
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetPaymentType service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // The en-US language tag is attached to the error the client receives.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPaymentType service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                // The inner exception is preserved, so its stack trace stays available to whatever
                // handles the DataServiceException.
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPaymentType service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // The error is logged before the exception is created, so the log entry exists
                // even if creating the exception fails.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                // Removing the key leaves any other entries in HttpContext.Items untouched.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline, with GetPayPalServerCredentialsInput as the body entity and
        /// "GetPayPalServerCredentials" as the manager key.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetPayPalServerCredentials", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetPayPalServerCredentials(string GetPayPalServerCredentialsInput)
        {
            string sOutput = string.Empty;
            try
            {

                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                // The literal here must match the one in the factory lookup below for log and
                // context entries to name the operation that actually ran.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPayPalServerCredentials";
                _logger.Debug("{0}In 'GetPayPalServerCredentials' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetPayPalServerCredentials", Utils.ServiceNameType.EntityFramework);

                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPayPalServerCredentials");

                _logger.Trace("Reading request content..");
                // ToReadableString produces the body text once, and the same string then feeds
                // both the request log and the deserializer.
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The Content-Type header is read from the ASP.NET request, while the body is read
                // from the WCF message context.
                DataModel.GetPayPalServerCredentialsInput entityInput = sInput.ToBusinessEntity<DataModel.GetPayPalServerCredentialsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetPayPalServerCredentials.DoProcess()..and serialize the response");

                // The response content is whatever DoProcess returns, serialized in the format
                // GetOutputFormat selects.
                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetPayPalServerCredentials.DoProcess()..Trying to save to session (if any)..");
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The value returned to the client is the result of
                // ReturnResponseForServiceOperations, not sOutput on its own.
                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetPayPalServerCredentials service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // Business exceptions are always mapped to 400 here, whatever their cause.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPayPalServerCredentials service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPayPalServerCredentials service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // The exception created by ExceptionManager replaces the caught one as the
                // exception thrown to the service host.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline, with CustomerPrimaryAddressesInput as the body entity and
        /// "GetPrimaryAddresses" as the manager key.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetPrimaryAddresses", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetPrimaryAddresses(string CustomerPrimaryAddressesInput)
        {
            string sOutput = string.Empty;
            try
            {

                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPrimaryAddresses";
                _logger.Debug("{0}In 'GetPrimaryAddresses' Service Operation{0}=============================", Environment.NewLine);

                // EntityFramework is the service type passed to the check, the same value every
                // operation in this class passes.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetPrimaryAddresses", Utils.ServiceNameType.EntityFramework);

                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPrimaryAddresses");

                _logger.Trace("Reading request content..");
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // If deserialization throws, the exception type decides which catch clause
                // applies. It most likely falls to the general handler unless it derives from one
                // of the two specific types.
                DataModel.CustomerPrimaryAddressesInput entityInput = sInput.ToBusinessEntity<DataModel.CustomerPrimaryAddressesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetPrimaryAddresses.DoProcess()..and serialize the response");

                // The state provider is passed in so the manager can record state during
                // processing, and that state is persisted only by the Save that follows.
                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetPrimaryAddresses.DoProcess()..Trying to save to session (if any)..");
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetPrimaryAddresses service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // The message text sent to the client is the same ShortMessage that was logged
                // just above.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPrimaryAddresses service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetPrimaryAddresses service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // Only this path delegates exception creation, while the two handlers above build
                // their DataServiceException directly.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline, with ProductListingInput as the body entity and
        /// "GetProductListing" as the manager key.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetProductListing", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetProductListing(string ProductListingInput)
        {
            string sOutput = string.Empty;
            try
            {

                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductListing";
                _logger.Debug("{0}In 'GetProductListing' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetProductListing", Utils.ServiceNameType.EntityFramework);

                // The manager is fetched before the body is read, so its lookup cost counts toward
                // the reported duration.
                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductListing");

                _logger.Trace("Reading request content..");
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The entity type must correspond to what the manager registered as
                // "GetProductListing" processes, because DoProcess receives it directly.
                DataModel.ProductListingInput entityInput = sInput.ToBusinessEntity<DataModel.ProductListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetProductListing.DoProcess()..and serialize the response");

                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetProductListing.DoProcess()..Trying to save to session (if any)..");
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // An elapsed time of 0 ms is reported as 0.0 seconds, not rejected.
                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetProductListing service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetProductListing service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                // The composed message starts with the fixed prefix, so clients can tell runtime
                // failures apart by text as well as by code.
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetProductListing service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                // As in every operation here, removal is the last step, even when a catch clause
                // has thrown.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Follows the same pipeline, with ProductListingDetailInput as the body entity and
        /// "GetProductListingDetail" as the manager key.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetProductListingDetail", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string GetProductListingDetail(string ProductListingDetailInput)
        {
            string sOutput = string.Empty;
            try
            {

                System.Diagnostics.Stopwatch operationTimer = new System.Diagnostics.Stopwatch();
                operationTimer.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductListingDetail";
                _logger.Debug("{0}In 'GetProductListingDetail' Service Operation{0}=============================", Environment.NewLine);

                // A thrown check stops the call before the manager is created.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetProductListingDetail", Utils.ServiceNameType.EntityFramework);

                IServiceOperationManager _comp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductListingDetail");

                _logger.Trace("Reading request content..");
                string sInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(sInput);
                _logger.Trace("Trying to deserialize the entity sent..");
                // This listing-detail input is a different entity type from the one
                // GetProductListing uses, even though the two operations have similar names.
                DataModel.ProductListingDetailInput entityInput = sInput.ToBusinessEntity<DataModel.ProductListingDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateProvider = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetProductListingDetail.DoProcess()..and serialize the response");

                // The result is serialized immediately, so no unserialized result object escapes
                // this method.
                sOutput = _comp.DoProcess(stateProvider, entityInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetProductListingDetail.DoProcess()..Trying to save to session (if any)..");
                // State persists only on a fully successful call. A request that ends in any catch
                // clause leaves the provider unsaved.
                stateProvider.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(sOutput, operationTimer.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string err = String.Format("Exception occured while executing GetProductListingDetail service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(err, be);
                // The 400 status tells the client this is a request-level failure rather than a
                // server crash.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException ex)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetProductListingDetail service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", runtimeError, "US-EN", ex);
            }
            catch (Exception genericEx)
            {
                string runtimeError = String.Format("Runtime exception occured while executing GetProductListingDetail service operation: {0}", genericEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(runtimeError, genericEx);
                // The caught exception is passed along whole, so the factory can inspect its type
                // and inner exceptions.
                throw ExceptionManager.CreateDataServiceException(genericEx);
            }
            finally
            {
                // Without this removal, the key would stay in HttpContext.Items for the rest of
                // the request after the operation has finished.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion service operations
    }


}
