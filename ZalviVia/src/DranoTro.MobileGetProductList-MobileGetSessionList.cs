/*
 * Exposes seven POST service operations on a WCF Data Services class, each running the same
 * pipeline for a different input type. Every operation stores its name in the request-scoped
 * HttpContext item bag and checks an API floor version. It then fetches an operation manager from
 * a factory by that name, reads and logs the raw request message, and deserializes it using the
 * request content type. It runs DoProcess with a fresh state manager, serializes the result, saves
 * the state manager and wraps the output with the elapsed seconds. Failures are logged and
 * rethrown as DataServiceException, and the name item is removed in finally.
 */
namespace ZalviVia
{
    using System;
    using System.ServiceModel;
    using System.Web;
    using System.Data.Services;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using Personify.DataServices.EF.Model.Base.DataModel;
    using Personify.DataServices.Common.Exceptions;
    using Personify.DataServices.Common.Helpers;
    using Personify.DataServices.Common.Factories;
    using Personify.DataServices.Serialization;
    using System.Diagnostics;
    using Personify.Persistence;
    using System.Data.Services.Providers;
    using Personify.Logging;

    public partial class DranoTro
        : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Operation Name: MobileGetProductList — Input Type: MobileGetProductListInput
        /// </summary>
        /// <param name="MobileGetProductListInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetProductList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetProductList(string MobileGetProductListInput)
        {
            // Declared outside the try so it stays in scope for the whole method. It only gets a
            // value once DoProcess and Serialize have both succeeded.
            var responseFormat = string.Empty;
            
            // Every step, from timing to building the response, sits in one try. A failure
            // anywhere, including the version check or deserialization, lands in the catch clauses
            // below, and the finally block still runs.
            try
            {
                // The stopwatch is never stopped; its elapsed time is read when the response is
                // built. The reported duration therefore covers the version check, factory lookup,
                // deserialization, DoProcess, serialization and the state save, but never the
                // exception paths.
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // The operation name goes under a shared key in the per-request item bag, where
                // other code running during this request can read it. The finally block removes
                // it, so the value does not outlive this call.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductList";

                _logger.Debug(@"{0}In 'MobileGetProductList' Service Operation{0}=============================", Environment.NewLine);                
                // The version check runs before the manager is fetched or the body is read. If it
                // throws, no deserialization or processing happens for this request.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetProductList", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductList");                

                // The returned manager does the operation-specific work through DoProcess below.
                // This method only frames that call with logging, timing, state handling and error
                // mapping.
                _logger.Trace("Reading request content..");
                // The request body is taken from the current WCF request message. This one string
                // is used both for request logging and for deserialization.
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // Logging happens before deserialization, so the raw body is recorded even when
                // ToBusinessEntity then fails on it.
                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The request's Content-Type header, not the body itself, decides which formatting
                // the deserializer is given. A body whose real format differs from its declared
                // content type is parsed with the declared one.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetProductListInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager is created on every call and passed into DoProcess, then
                // saved afterwards. Any state built during processing is tied to this one request.
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductList.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression: the DoProcess result is
                // serialized at once with the format returned by GetOutputFormat. This method
                // obtains that format separately from the request content type used for input.
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetProductList.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after DoProcess and serialization have both returned. If either
                // throws, control jumps to the catch clauses and this state manager is never
                // saved.
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // The elapsed time is converted to seconds with a floating divisor: 1234 ms
                // becomes 1.234, where integer division by 1000 would give 1. That value and the
                // serialized text go to ReturnResponseForServiceOperations, whose result is
                // returned unchanged.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                // Business exceptions are described by their ShortMessage, both in the log line
                // and in the client-facing message below, and are logged only at debug level.
                string errorMessage = "Exception occured while executing MobileGetProductList service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // The DataServiceException carries status code 400, an error code string, the
                // short message, a message-language tag and the original exception as its inner
                // exception. The caller sees the short text while the full exception stays
                // attached.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                // Runtime exceptions use the full Message and are logged at error level, unlike
                // the debug-level business case above.
                string errorMessage = "Runtime exception occured while executing MobileGetProductList service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                // Here the whole prefixed errorMessage, not just the exception text, becomes the
                // client-facing message, again with status 400 and the original exception as inner
                // exception.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                // Any other exception gets the same log prefix and error level as the runtime
                // case.
                string errorMessage = "Runtime exception occured while executing MobileGetProductList service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The exception sent back is built by ExceptionManager.CreateDataServiceException
                // from the original. The status code and message come from that helper, not from
                // this method.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // The name item is removed whether the call returned or threw. Removing a key from
                // the item dictionary when it was never set does nothing.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetProductListWithSearch — Input Type: MobileGetProductListWithSearchInput
        /// </summary>
        /// <param name="MobileGetProductListWithSearchInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetProductListWithSearch", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetProductListWithSearch(string MobileGetProductListWithSearchInput)
        {
            // The pipeline matches MobileGetProductList and differs only in the operation-name
            // literal and the input type given to ToBusinessEntity.
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // This literal, the one passed to CheckAPIFloorVersion and the factory key must
                // stay identical. Otherwise the request would be labelled with one name while
                // another is checked or run.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductListWithSearch";

                _logger.Debug(@"{0}In 'MobileGetProductListWithSearch' Service Operation{0}=============================", Environment.NewLine);                
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetProductListWithSearch", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductListWithSearch");                

                _logger.Trace("Reading request content..");
                // Reading the message here means the body text comes from the WCF request context
                // of the current call, not from any field of this instance.
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The generic argument fixes the type the body is deserialized into. That typed
                // object is what DoProcess receives for this operation.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetProductListWithSearchInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductListWithSearch.DoProcess()..and serialize the response");
                // DoProcess takes the state manager first and the deserialized input second, and
                // its return value is serialized before anything is saved.
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetProductListWithSearch.DoProcess()..Trying to save to session (if any)..");
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // A call that took 250 ms passes 0.25 here, since the milliseconds are divided by
                // 1000.0.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetProductListWithSearch service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // The business case builds its client-facing message from ShortMessage only,
                // without the operation-name prefix used in the log line.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetProductListWithSearch service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetProductListWithSearch service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The general case does not build its own status code, unlike the two clauses
                // above, which both use 400.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetProfile — Input Type: MobileGetProfileInput
        /// </summary>
        /// <param name="MobileGetProfileInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetProfile", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetProfile(string MobileGetProfileInput)
        {
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // The profile operation stores its own name here, so anything reading the shared
                // key during this request sees MobileGetProfile.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProfile";

                _logger.Debug(@"{0}In 'MobileGetProfile' Service Operation{0}=============================", Environment.NewLine);                
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetProfile", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProfile");                

                _logger.Trace("Reading request content..");
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializing into MobileGetProfileInput happens before the state manager
                // exists, so a body that fails to deserialize never creates one.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetProfileInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Each call gets its own instance from BocStateFactory; nothing in this method
                // shares it with another operation or request.
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProfile.DoProcess()..and serialize the response");
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetProfile.DoProcess()..Trying to save to session (if any)..");
                // Saving comes after the response text is fully serialized, so serialization
                // errors also prevent the save.
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetProfile service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // Business errors for this operation become status 400 with the short message,
                // keeping the original exception attached as inner exception.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetProfile service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetProfile service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // The cleanup in finally runs after any catch clause has thrown its replacement
                // exception, so the key is gone before the caller sees the error.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetPurchaseHistory — Input Type: MobileGetPurchaseHistoryInput
        /// </summary>
        /// <param name="MobileGetPurchaseHistoryInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetPurchaseHistory", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetPurchaseHistory(string MobileGetPurchaseHistoryInput)
        {
            // As in the operations above, this stays empty on every failure path because the catch
            // clauses rethrow instead of returning it.
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // Setting the item before the version check means the name is already in place if
                // CheckAPIFloorVersion or the factory needs it during this request.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetPurchaseHistory";

                _logger.Debug(@"{0}In 'MobileGetPurchaseHistory' Service Operation{0}=============================", Environment.NewLine);                
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetPurchaseHistory", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetPurchaseHistory");                

                _logger.Trace("Reading request content..");
                // The readable string is taken from the request message once and reused, so
                // logging and deserialization see the same text.
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // MobileGetPurchaseHistoryInput is the type bound from the body, with the
                // formatting chosen from the request content type.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetPurchaseHistoryInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetPurchaseHistory.DoProcess()..and serialize the response");
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetPurchaseHistory.DoProcess()..Trying to save to session (if any)..");
                // An exception from Save itself also reaches the catch clauses, after the response
                // text has been built but before it is returned.
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // The duration passed here includes the save step just above, because the
                // stopwatch is read only now.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetPurchaseHistory service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // Client-facing text is the short message; the longer prefixed text built just
                // above is used only for the log.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetPurchaseHistory service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetPurchaseHistory service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // Unlike the runtime clause, the exception built here is not given the prefixed
                // message directly; the helper receives only the original exception.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetRelationships — Input Type: MobileGetRelationshipsInput
        /// </summary>
        /// <param name="MobileGetRelationshipsInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetRelationships", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetRelationships(string MobileGetRelationshipsInput)
        {
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // The relationships operation follows the same order: name, version check,
                // manager, body, deserialization, processing, save, response.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetRelationships";

                _logger.Debug(@"{0}In 'MobileGetRelationships' Service Operation{0}=============================", Environment.NewLine);                
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetRelationships", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetRelationships");                

                _logger.Trace("Reading request content..");
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type here is MobileGetRelationshipsInput; the formatting choice still
                // depends only on the request content type.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetRelationshipsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetRelationships.DoProcess()..and serialize the response");
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetRelationships.DoProcess()..Trying to save to session (if any)..");
                // State is saved only on the success path, after DoProcess has finished with it.
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The response is built right after the save, from the serialized text and the
                // elapsed seconds, for example 2500 ms giving 2.5.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);

                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetRelationships service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetRelationships service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                // Runtime failures return status 400 with the prefixed message naming this
                // operation, so the caller sees which operation failed.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetRelationships service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clearing the key here keeps a later operation on the same request context from
                // reading a stale name.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetSessionDetail — Input Type: MobileGetSessionDetailInput
        /// </summary>
        /// <param name="MobileGetSessionDetailInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetSessionDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetSessionDetail(string MobileGetSessionDetailInput)
        {
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // The detail operation records its name before any other work, so the value is
                // present for the whole try body.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetSessionDetail";

                _logger.Debug(@"{0}In 'MobileGetSessionDetail' Service Operation{0}=============================", Environment.NewLine);                
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetSessionDetail", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetSessionDetail");                

                _logger.Trace("Reading request content..");
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // MobileGetSessionDetailInput is the target type; the same body sent with a
                // different content type is read with different formatting.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetSessionDetailInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetSessionDetail.DoProcess()..and serialize the response");
                // If DoProcess returns and Serialize then throws, responseFormat is never assigned
                // and the state manager is not saved.
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetSessionDetail.DoProcess()..Trying to save to session (if any)..");
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // The seconds value uses a floating divisor, so sub-second calls report fractions
                // such as 0.042 for 42 ms instead of 0.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetSessionDetail service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // This clause handles only BusinessException. Other exception types skip it and
                // are tested against the clauses that follow, in order.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetSessionDetail service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetSessionDetail service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // Exceptions not matched by the two typed clauses end here, including failures
                // from the factory, the body read or the response builder.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // The name item is removed on every exit from this operation, normal or
                // exceptional.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Operation Name: MobileGetSessionList — Input Type: MobileGetSessionListInput
        /// </summary>
        /// <param name="MobileGetSessionListInput">The requestFormat paremeter must be xml/application or json</param>
        /// <returns></returns>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "MobileGetSessionList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetSessionList(string MobileGetSessionListInput)
        {
            var responseFormat = string.Empty;
            
            try
            {
                Stopwatch serviceOperationProcessingTimeCounter = new Stopwatch();

                serviceOperationProcessingTimeCounter.Start();

                // The session list operation uses its own literal here, matching the version-check
                // argument and the factory key below.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetSessionList";

                _logger.Debug(@"{0}In 'MobileGetSessionList' Service Operation{0}=============================", Environment.NewLine);                
                // The version check is keyed by the model assembly name and this operation's name,
                // so each operation is checked separately.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetSessionList", Utils.ServiceNameType.ServiceOperationName); 

                // Create an instance of the Service Operation manager by calling the Factory
                var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetSessionList");                

                _logger.Trace("Reading request content..");
                var sourceString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                this.LogServiceOperationRequest(sourceString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // MobileGetSessionListInput is the type the body is bound to before it reaches the
                // manager.
                var sourceObject = sourceString.ToBusinessEntity<MobileGetSessionListInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var currentStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetSessionList.DoProcess()..and serialize the response");
                // The manager fetched for this operation name processes the input with the new
                // state manager, and its result is serialized in the output format.
                responseFormat = serviceOperationManager.DoProcess(currentStateMgr, sourceObject).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed MobileGetSessionList.DoProcess()..Trying to save to session (if any)..");
                // The save happens once, after a successful process and serialize, and before the
                // response is built.
                currentStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // Elapsed milliseconds are divided by 1000.0 to get seconds, so 1500 ms is passed
                // as 1.5 along with the serialized text.
                var response = this.ReturnResponseForServiceOperations(responseFormat, serviceOperationProcessingTimeCounter.ElapsedMilliseconds / 1000.0);
                return response;
            }
            catch (BusinessException businessEx)
            {
                string errorMessage = "Exception occured while executing MobileGetSessionList service operation: " + businessEx.ShortMessage;
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, businessEx);
                // Business errors become status 400 with the short message and the original
                // exception as inner exception.
                throw new DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
            }
            catch (RuntimeException runtimeEx)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetSessionList service operation: " + runtimeEx.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeEx);
                // Runtime errors become status 400 with the full prefixed message that was also
                // written to the error log.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeEx);
            }
            catch (Exception ex)
            {
                string errorMessage = "Runtime exception occured while executing MobileGetSessionList service operation: " + ex.Message;
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // All remaining exceptions are converted by the shared helper after being logged
                // at error level.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removing the key last, in finally, keeps the operation name available to the
                // catch clauses' logging before it is cleared.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    }
}
