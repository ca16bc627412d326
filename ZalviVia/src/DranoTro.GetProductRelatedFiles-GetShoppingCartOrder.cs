/*
 * Exposes seven POST service operations on the data service, and each one runs the same request
 * pipeline. The operation name is stored in the current HttpContext items, the API floor version
 * is checked, a manager is looked up by that same name, the raw request body is logged and
 * deserialized into a typed input, and the manager's result is serialized and returned with the
 * elapsed time. A fresh state provider is created for each call and saved only after processing
 * and serialization both succeed. Failures are logged and rethrown as DataServiceException, and
 * the name entry is removed from the context on every path.
 */
using System;
using System.Data.Services;
using System.ServiceModel;
using System.Diagnostics;
using System.ServiceModel.Web;
using System.Web;

using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.Common;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using Personify.DataServices.EF.Model.Base.DataModel;

namespace ZalviVia
{
    public partial class DranoTro : System.Data.Services.DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Bare body style means the POST body is not wrapped in an element named after the
        /// operation. The content is read straight from the request message below, in whichever
        /// format the Content-Type header names.
        /// </summary>
        [WebInvoke(Method = "POST",
             UriTemplate = "GetProductRelatedFiles",
             BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetProductRelatedFiles(string GetProductRelatedFilesInput)
        {
            // Starts empty and is assigned only on the success path, after the manager's result
            // has been serialized.
            string returnResponse = string.Empty;

            try
            {
                // The timer starts inside the try block, so the reported duration covers
                // everything from the version check through the state save.
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name first, so that any code or logging later in this request
                // can read it from the context. The finally block removes it whether the call
                // succeeds or throws.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductRelatedFiles";
                _logger.Debug("{0}In 'GetProductRelatedFiles' Service Operation{0}=============================", System.Environment.NewLine);
                // Runs before the manager lookup and before the body is read. If it throws, none
                // of the later steps run and the exception goes to the catch blocks below.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetProductRelatedFiles", Utils.ServiceNameType.DranoTro);

                // The manager is found by a string key. That key must match the name used in the
                // context entry, the version check and the log text, so renaming the operation
                // means changing all five literals together.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductRelatedFiles");

                _logger.Trace("Reading request content..");
                // The input is taken from the raw message of the current operation context, as a
                // readable string, rather than from the method's string parameter.
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging happens before deserialization, so a malformed body is still recorded
                // even when the next step throws.
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// The source format comes from the request's Content-Type header, so the same
				// operation can accept any body format that GetSourceFormatting recognizes.
				var opInput = requestContent.ToBusinessEntity<GetProductRelatedFilesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Each call gets a new state provider. The provider is passed into DoProcess, and
                // Save must be called on that same instance afterwards.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetProductRelatedFiles.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression. The output format comes
                // from GetOutputFormat, independently of the input format chosen from
                // Content-Type.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetProductRelatedFiles.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after DoProcess and Serialize both return. If either throws,
                // control jumps to a catch block and the state is never saved.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Elapsed milliseconds are divided by the double 1000D to give fractional seconds.
                // For example, 1530 ms becomes 1.53 rather than the 1 that integer division would
                // give.
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                // Business failures use only the exception's ShortMessage in the log text and are
                // logged at debug level, not error level.
                string logmessage = String.Format("Exception occured while executing GetProductRelatedFiles service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Maps a business failure to HTTP 400 with the "PersonifyError" code. The client
                // sees the ShortMessage, and the original exception is attached as the inner
                // exception.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                // This clause must come before the general Exception clause. If it came after, the
                // general clause would catch runtime exceptions first and this mapping would never
                // run.
                string logmessage = String.Format("Runtime exception occured while executing GetProductRelatedFiles service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Unlike the business case, the client message here is the full log message,
                // including the operation name and the exception's Message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                // Catches everything not handled above, including failures from the version check,
                // the lookup, deserialization and Save.
                string logmessage = String.Format("Runtime exception occured while executing GetProductRelatedFiles service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // The status code and error text come from ExceptionManager here, not from a fixed
                // 400 as in the two clauses above.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after the return value is computed and after any rethrow, so the name entry
                // never outlives this request's operation.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as the operation above, registered under its own URI template and
        /// operation name.
        /// </summary>
        [WebInvoke(Method = "POST",
             UriTemplate = "GetProductRelatedLinks",
             BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetProductRelatedLinks(string GetProductRelatedLinksInput)
        {
            string returnResponse = string.Empty;

            try
            {
                // A new Stopwatch per call keeps timings separate when several operations run at
                // once.
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // The context entry shares the same key as every other operation, so only the name
                // of the operation currently running is visible.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductRelatedLinks";
                _logger.Debug("{0}In 'GetProductRelatedLinks' Service Operation{0}=============================", System.Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetProductRelatedLinks", Utils.ServiceNameType.DranoTro);

                // The lookup key here is "GetProductRelatedLinks", and it must match the manager
                // registration for this operation.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductRelatedLinks");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into GetProductRelatedLinksInput. A body whose shape does not match
				// that type fails here, before any state provider is created.
				var opInput = requestContent.ToBusinessEntity<GetProductRelatedLinksInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetProductRelatedLinks.DoProcess()..and serialize the response");
                // The manager receives the new state provider together with the typed input, and
                // its return value is serialized immediately.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetProductRelatedLinks.DoProcess()..Trying to save to session (if any)..");
                // Skipped entirely if processing or serialization threw, so partial work is not
                // persisted.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The response string and the duration in seconds are passed on together. For
                // example, 250 ms is reported as 0.25.
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetProductRelatedLinks service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business errors become 400 responses carrying only ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetProductRelatedLinks service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime errors also become 400 responses, but they use the
                // "PersonifyRuntimeError" code and the longer log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetProductRelatedLinks service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // Other exceptions are converted by ExceptionManager after being logged at error
                // level.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name even when one of the catch blocks has just thrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Third operation built on the same pipeline, differing only in its name and input type.
        /// </summary>
        [WebInvoke(Method = "POST",
             UriTemplate = "GetProfileSuggested",
             BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetProfileSuggested(string GetProfileSuggestedInput)
        {
            string returnResponse = string.Empty;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name, which the finally block below removes.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProfileSuggested";
                _logger.Debug("{0}In 'GetProfileSuggested' Service Operation{0}=============================", System.Environment.NewLine);
                // The version check names this operation and the DranoTro service type.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetProfileSuggested", Utils.ServiceNameType.DranoTro);

                // The manager is resolved under "GetProfileSuggested".
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProfileSuggested");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes the body into GetProfileSuggestedInput, using the format taken from
				// the Content-Type header.
				var opInput = requestContent.ToBusinessEntity<GetProfileSuggestedInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetProfileSuggested.DoProcess()..and serialize the response");
                // The state provider is handed to DoProcess and must be saved after it, which the
                // next step does.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetProfileSuggested.DoProcess()..Trying to save to session (if any)..");
                // Saved only when processing and serialization have both completed.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetProfileSuggested service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business exceptions map to 400 with ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetProfileSuggested service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime exceptions map to 400 with the formatted log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetProfileSuggested service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // Any other exception is converted by ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the context entry so it does not leak into the next operation.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Fourth operation. The attribute layout is indented differently from the others, but the
        /// arguments are the same kind: POST, a URI template and a bare body.
        /// </summary>
        [WebInvoke(Method = "POST",
     UriTemplate = "GetReceiptOrdersSummary",
     BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetReceiptOrdersSummary(string GetReceiptOrdersSummaryInput)
        {
            string returnResponse = string.Empty;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name before the version check and the manager lookup.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetReceiptOrdersSummary";
                _logger.Debug("{0}In 'GetReceiptOrdersSummary' Service Operation{0}=============================", System.Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetReceiptOrdersSummary", Utils.ServiceNameType.DranoTro);

                // The manager is resolved under "GetReceiptOrdersSummary".
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetReceiptOrdersSummary");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into GetReceiptOrdersSummaryInput.
				var opInput = requestContent.ToBusinessEntity<GetReceiptOrdersSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetReceiptOrdersSummary.DoProcess()..and serialize the response");
                // The manager's output is serialized in the format GetOutputFormat selects.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetReceiptOrdersSummary.DoProcess()..Trying to save to session (if any)..");
                // The state save comes after serialization, so a serialization failure also
                // prevents the save.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Duration in seconds. For example, 3000 ms becomes 3.0.
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetReceiptOrdersSummary service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business exceptions map to 400 with ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetReceiptOrdersSummary service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime exceptions map to 400 with the full log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetReceiptOrdersSummary service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // All other failures go through ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Cleanup runs on both success and failure.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// The URI template and operation name are "GetRelatedProductDetails", but the input type
        /// is ProductRelationsInput, so the type name does not follow the operation name as it does
        /// elsewhere.
        /// </summary>
        [WebInvoke(Method = "POST",
     UriTemplate = "GetRelatedProductDetails",
     BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetRelatedProductDetails(string ProductRelationsInput)
        {
            string returnResponse = string.Empty;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name before anything else runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetRelatedProductDetails";
                _logger.Debug("{0}In 'GetRelatedProductDetails' Service Operation{0}=============================", System.Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetRelatedProductDetails", Utils.ServiceNameType.DranoTro);

                // The lookup key is the operation name, not the input type name.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetRelatedProductDetails");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into ProductRelationsInput. The request body must match that type's
				// shape.
				var opInput = requestContent.ToBusinessEntity<ProductRelationsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetRelatedProductDetails.DoProcess()..and serialize the response");
                // Processes the input and serializes the result in one step.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetRelatedProductDetails.DoProcess()..Trying to save to session (if any)..");
                // Runs only when processing and serialization succeeded.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetRelatedProductDetails service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business exceptions map to 400 with ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetRelatedProductDetails service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime exceptions map to 400 with the full log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetRelatedProductDetails service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // All other failures are handed to ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation name from the context.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Sixth operation. The manager's result is returned as the serialized string, the same way
        /// as every other operation here.
        /// </summary>
        [WebInvoke(Method = "POST",
             UriTemplate = "GetReportURL",
             BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetReportURL(string GetReportURLInput)
        {
            string returnResponse = string.Empty;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name before the version check.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetReportURL";
                _logger.Debug("{0}In 'GetReportURL' Service Operation{0}=============================", System.Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetReportURL", Utils.ServiceNameType.DranoTro);

                // The manager is resolved under "GetReportURL".
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetReportURL");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into GetReportURLInput.
				var opInput = requestContent.ToBusinessEntity<GetReportURLInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetReportURL.DoProcess()..and serialize the response");
                // The output format is chosen independently of the request's Content-Type.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetReportURL.DoProcess()..Trying to save to session (if any)..");
                // The save is skipped when an earlier step threw.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetReportURL service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business exceptions map to 400 with ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetReportURL service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime exceptions map to 400 with the full log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetReportURL service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // All other failures are handed to ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation name from the context.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Last operation, with the same steps and the same error mapping as the six above.
        /// </summary>
        [WebInvoke(Method = "POST",
             UriTemplate = "GetShoppingCartOrder",
             BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetShoppingCartOrder(string GetShoppingCartOrderInput)
        {
            string returnResponse = string.Empty;

            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Sets the operation name before the version check.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetShoppingCartOrder";
                _logger.Debug("{0}In 'GetShoppingCartOrder' Service Operation{0}=============================", System.Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetShoppingCartOrder", Utils.ServiceNameType.DranoTro);

                // The manager is resolved under "GetShoppingCartOrder".
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetShoppingCartOrder");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into GetShoppingCartOrderInput.
				var opInput = requestContent.ToBusinessEntity<GetShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetShoppingCartOrder.DoProcess()..and serialize the response");
                // The state provider is passed into DoProcess, and the result is serialized
                // immediately.
                returnResponse = (serviceOperationManager.DoProcess(stateManager, opInput)).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
                // The save is skipped when an earlier step threw.
                stateManager.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Returns the response together with the elapsed seconds. For example, 80 ms is
                // reported as 0.08.
                return ReturnResponseForServiceOperations(returnResponse, (watch.ElapsedMilliseconds / 1000D));
            }
            catch (BusinessException be)
            {
                string logmessage = String.Format("Exception occured while executing GetShoppingCartOrder service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(logmessage, be);

                // Business exceptions map to 400 with ShortMessage.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetShoppingCartOrder service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, rte);

                // Runtime exceptions map to 400 with the full log message.
                throw new DataServiceException(Convert.ToInt32(System.Net.HttpStatusCode.BadRequest), "PersonifyRuntimeError", logmessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string logmessage = String.Format("Runtime exception occured while executing GetShoppingCartOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(logmessage, ex);

                // All other failures are handed to ExceptionManager.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation name from the context.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    }
}
