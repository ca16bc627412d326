/*
 * Exposes POST service operations on the OBNORA data service. Each operation turns one request
 * body into one serialized response through the same fixed pipeline. It records its name in the
 * per-request HttpContext items, passes a floor-version check and gets an operation manager from a
 * factory by name. It then reads and logs the raw message body, deserializes it into that
 * operation's input entity according to the request Content-Type, and runs the manager with a
 * fresh state provider. The result is serialized in the output format, the state provider is
 * saved, and the payload is returned with the elapsed time in seconds. Failures are logged and
 * rethrown as DataServiceException, and the stored name is removed on every exit.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using BusinessEntity = Personify.DataServices.Common.Interfaces.BusinessEntity;


namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        /// <summary>
        /// WebInvoke maps an HTTP POST at the GetCrossSell URI to this method, with the body left
        /// bare rather than wrapped in an element. The reply is the one string the method returns.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCrossSell", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCrossSell(string GetProductsByIDInput)
        {
            // Starts empty and is assigned only once DoProcess and serialization both succeed. No
            // path returns it before that, since every catch block rethrows.
            string responsePayload = string.Empty;

            try
            {
                // The stopwatch starts before the name is stored and before the version check
                // runs. The reported time therefore covers the floor-version check, the manager
                // lookup, deserialization, processing, serialization and the state save, but not
                // the response wrapping itself.
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                // Stored first so that the operation name is present in the request's Items for
                // every later step of this call. The finally block removes it, so it never
                // outlives the call, even when an exception propagates.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCrossSell";
                _logger.Debug("{0}In 'GetCrossSell' Service Operation{0}=============================", Environment.NewLine);

                // Runs before the manager is fetched or the body is read. If it throws, none of
                // the later work happens and the exception goes to the catch chain below. Every
                // operation in this file passes the Default service name type.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCrossSell", Utils.ServiceNameType.Default);

                // The manager is looked up by the same literal used for the Items entry, the
                // floor-version check and the log lines. Renaming the operation means changing all
                // of them together.
                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCrossSell");

                _logger.Trace("Reading request content..");
                // The body is taken from the current WCF request message as text. This one string
                // is both logged and deserialized, so the log shows exactly what was parsed.
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The input format is picked from the request Content-Type header, while the
                // response format comes separately from GetOutputFormat, so request and reply
                // formats are resolved independently. Content that cannot be deserialized fails
                // here, before any state provider exists, and lands in the catch chain.
                GetProductsByIDInput serializableEntity = requestPayload.ToBusinessEntity<GetProductsByIDInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // A new state provider is created for each call. DoProcess works against it, and
                // it is saved only after processing and serialization both succeed.
                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCrossSell.DoProcess()..and serialize the response");

                // Processing and serialization happen in one expression. An exception from either
                // leaves responsePayload empty and skips the Save below.
                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                // Save is reached only when nothing above threw. A failure in DoProcess or
                // Serialize bypasses it, so the provider of a failed call is never saved.
                _logger.Trace("Executed GetCrossSell.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, and dividing by 1000.0 yields seconds as a
                // double. For example, 1534 ms becomes 1.534, whereas integer division by 1000
                // would give 1.
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // Business failures are logged at debug level only. The caller receives just
                // ShortMessage, not this formatted log text.
                string message = string.Format("Exception occured while executing GetCrossSell service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                // Status 400 with error code PersonifyError. The original exception is kept as the
                // inner exception, and the message language tag is US-EN.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                // Unlike the business case, this failure is logged at error level, and the caller
                // later receives this full formatted text built from ex.Message.
                string message = string.Format("Runtime exception occured while executing GetCrossSell service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // Also status 400, but with error code PersonifyRuntimeError, so callers can tell
                // it apart from a business failure.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                // This catch must stay last, because C# rejects any catch after it whose type
                // derives from Exception.
                string message = string.Format("Runtime exception occured while executing GetCrossSell service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // The status and error code for every other failure are decided by
                // ExceptionManager, not in this method.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after a successful return and after any rethrow from the catches, so the
                // Items entry is removed on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as GetCrossSell, bound to the GetCurrencyCodes URI. Only the
        /// operation-name literal and the input type GetCurrencyCodesInput differ.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCurrencyCodes", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCurrencyCodes(string GetCurrencyCodesInput)
        {
            string responsePayload = string.Empty;

            try
            {
                // Timing again starts before the version check, so a slow check shows up in the
                // reported seconds.
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCurrencyCodes";
                _logger.Debug("{0}In 'GetCurrencyCodes' Service Operation{0}=============================", Environment.NewLine);

                // A failing floor-version check is handled by the same three catches as a
                // processing failure. There is no separate path for it.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCurrencyCodes", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCurrencyCodes");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body deserializes to GetCurrencyCodesInput. Changing that type's shape
                // changes which request bodies this operation accepts.
                GetCurrencyCodesInput serializableEntity = requestPayload.ToBusinessEntity<GetCurrencyCodesInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCurrencyCodes.DoProcess()..and serialize the response");

                // Whatever object the manager returns is serialized here, in whatever format
                // GetOutputFormat gives for this request.
                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCurrencyCodes.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For an elapsed time of 250 ms, the reported duration is 0.25 seconds.
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCurrencyCodes service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                // Only ShortMessage goes to the caller. The formatted message with the operation
                // name goes to the request/response logger alone.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCurrencyCodes service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCurrencyCodes service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // The key is removed in finally rather than before the return, so it is cleared
                // even when the catches rethrow.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Follows the same steps with input type GetCusCertificationDetailsInput. The name literal
        /// appears in the Items entry, the version check, the factory lookup and every log line,
        /// and all of these must agree.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCusCertificationDetails", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusCertificationDetails(string GetCusCertificationDetailsInput)
        {
            string responsePayload = string.Empty;

            try
            {
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCertificationDetails";
                _logger.Debug("{0}In 'GetCusCertificationDetails' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusCertificationDetails", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCertificationDetails");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The request is logged before deserialization, so a body that fails to parse
                // still appears in the log.
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetCusCertificationDetailsInput serializableEntity = requestPayload.ToBusinessEntity<GetCusCertificationDetailsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // The state provider is created only after deserialization succeeds, so a parse
                // failure never creates one.
                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCusCertificationDetails.DoProcess()..and serialize the response");

                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCusCertificationDetails.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCusCertificationDetails service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCertificationDetails service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // In this case the caller sees the full formatted message, including the exception
                // text, not a short form.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCertificationDetails service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same POST pipeline, at the GetCusCertifications URI, with GetCusCertificationsInput as
        /// the request entity.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCusCertifications", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusCertifications(string GetCusCertificationsInput)
        {
            string responsePayload = string.Empty;

            try
            {
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCertifications";
                _logger.Debug("{0}In 'GetCusCertifications' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusCertifications", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCertifications");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetCusCertificationsInput serializableEntity = requestPayload.ToBusinessEntity<GetCusCertificationsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCusCertifications.DoProcess()..and serialize the response");

                // If Serialize throws after DoProcess completes, the processing has already run
                // but Save is skipped and the caller gets an error.
                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCusCertifications.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The seconds value is read after Save, so the time spent saving is included in
                // the reported duration.
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCusCertifications service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCertifications service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCertifications service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with GetCusCommunicationMethodListInput as the request entity.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCusCommunicationMethodList", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusCommunicationMethodList(string GetCusCommunicationMethodListInput)
        {
            string responsePayload = string.Empty;

            try
            {
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCommunicationMethodList";
                _logger.Debug("{0}In 'GetCusCommunicationMethodList' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusCommunicationMethodList", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCommunicationMethodList");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Content-Type drives the choice of deserialization format, so the same body sent
                // with a different Content-Type header is parsed differently.
                GetCusCommunicationMethodListInput serializableEntity = requestPayload.ToBusinessEntity<GetCusCommunicationMethodListInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCusCommunicationMethodList.DoProcess()..and serialize the response");

                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCusCommunicationMethodList.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCusCommunicationMethodList service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                // The catches run in the order BusinessException, RuntimeException, then
                // Exception, so a business failure never reaches the generic mapping.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCommunicationMethodList service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusCommunicationMethodList service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, bound to GetCusDonationHistory with GetCusDonationHistoryInput.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCusDonationHistory", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusDonationHistory(string GetCusDonationHistoryInput)
        {
            string responsePayload = string.Empty;

            try
            {
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusDonationHistory";
                _logger.Debug("{0}In 'GetCusDonationHistory' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusDonationHistory", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusDonationHistory");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetCusDonationHistoryInput serializableEntity = requestPayload.ToBusinessEntity<GetCusDonationHistoryInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCusDonationHistory.DoProcess()..and serialize the response");

                // As in the other operations, the response string exists only if both processing
                // and serialization finish without throwing.
                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCusDonationHistory.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCusDonationHistory service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusDonationHistory service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusDonationHistory service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // The generic path passes only the exception to ExceptionManager. The formatted
                // message is used for logging alone.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Identical in shape to the operations above, with GetCusHistoricalOrderInput as the
        /// request entity.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCusHistoricalOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusHistoricalOrder(string GetCusHistoricalOrderInput)
        {
            string responsePayload = string.Empty;

            try
            {
                Stopwatch serviceOperationStopwatch = new Stopwatch();
                serviceOperationStopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusHistoricalOrder";
                _logger.Debug("{0}In 'GetCusHistoricalOrder' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusHistoricalOrder", Utils.ServiceNameType.Default);

                IServiceOperationManager spManagerInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusHistoricalOrder");

                _logger.Trace("Reading request content..");
                string requestPayload = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(requestPayload);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetCusHistoricalOrderInput serializableEntity = requestPayload.ToBusinessEntity<GetCusHistoricalOrderInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider bocStateProvider = Personify.Persistence.BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCusHistoricalOrder.DoProcess()..and serialize the response");

                // The same state provider instance that DoProcess receives is the one saved below.
                responsePayload = spManagerInstance.DoProcess(bocStateProvider, serializableEntity).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed GetCusHistoricalOrder.DoProcess()..Trying to save to session (if any)..");
                //Save to session (if session would have other node types)

                bocStateProvider.Save();


                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The returned value is produced by ReturnResponseForServiceOperations from the
                // serialized payload and the elapsed seconds, not by returning responsePayload
                // directly.
                return ReturnResponseForServiceOperations(responsePayload, serviceOperationStopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                string message = string.Format("Exception occured while executing GetCusHistoricalOrder service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusHistoricalOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing GetCusHistoricalOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Cleared last, as in every operation here, whichever catch, if any, ran.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
