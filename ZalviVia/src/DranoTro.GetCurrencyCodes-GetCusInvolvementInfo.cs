/*
 * Exposes seven POST service operations on the DranoTro data service. All seven use the same
 * pipeline and differ only in the operation name string and the input entity type. Each call
 * records its operation name in the per-request HttpContext.Items, checks the API floor version,
 * and gets a handler from PersonifyServiceOperationFactory by that name. It then reads and logs
 * the raw request text, deserializes it into the typed input entity, runs the handler against a
 * state provider, serializes the result and saves the state. The operation name entry is shared
 * request state that the finally block always clears, and every exception leaves the method as a
 * DataServiceException or as whatever ExceptionManager creates.
 */
namespace ZalviVia
{
    using System;
    using System.Collections.Generic;
    using System.Data.Services;
    using System.Web;
    using Personify.DataServices.EF.Model.Base.DataModel;
    using Personify.DataServices.Common.Factories;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Personify.DataServices.Common.Interfaces;
    using Personify.DataServices.Serialization;
    using Personify.Persistence;
    using Personify.DataServices.Common.Helpers;
    using System.ServiceModel.Activation;
    using Personify.Logging;
    using Personify.DataServices.Common.Exceptions;
    using System.Diagnostics;

    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// WebInvoke maps an HTTP POST to the relative path GetCurrencyCodes. The Bare body style
        /// means the request and response bodies are not wrapped in an extra element named after
        /// the operation. SingleResult marks the operation as returning one result rather than a
        /// collection.
        /// </summary>
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCurrencyCodes"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public String GetCurrencyCodes(String GetCurrencyCodesInput)
        {
            // Starts empty and is only replaced by the serialized handler output; on any exception
            // the method throws instead of returning it.
            String result = String.Empty;
            try
            {
                // Started inside the try, so the measured time covers the Items entry, version
                // check, handler lookup, deserialization, processing, serialization and Save, up
                // to the return expression, but not the finally block.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                // Stores the operation name under a class-level key in the per-request Items
                // dictionary so code running later in this request can read which operation is
                // executing. The indexer overwrites any value already under that key, and the
                // finally block removes it on every exit path.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCurrencyCodes";

                _logger.Debug("{0}In 'GetCurrencyCodes' Service Operation{0}=============================",Environment.NewLine);
                // Runs before the handler lookup and before the body is read, so if this check
                // throws, nothing is read, deserialized, processed or saved and control goes
                // straight to the catch clauses.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCurrencyCodes", Utils.ServiceNameType.Operations);
                // The handler is resolved by the same name string used in the Items entry, the
                // version check and the log text; if these strings drift apart, the logs would
                // name a different operation than the one actually run.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCurrencyCodes");

                _logger.Trace("Reading request content..");
                // The payload is taken from the raw WCF request message of the current operation
                // and converted to text. That text is what gets logged and deserialized below.
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // Logging happens before deserialization, so the request text is recorded even
                // when the next step throws.
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The generic argument fixes the input type for this operation. The source format
                // is chosen from the request Content-Type header, so the same body text is parsed
                // according to how the client labelled it.
                var bizEntity = requestContent.ToBusinessEntity<GetCurrencyCodesInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // The state provider is obtained on each call and held in a local, so it is handed
                // to the handler and saved only within this request.
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCurrencyCodes.DoProcess()..and serialize the response");
                // DoProcess receives the state provider and the typed entity. Its result is
                // serialized at once in the format from GetOutputFormat, which is obtained
                // separately from the Content-Type used to read the input.
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCurrencyCodes.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after processing and serialization both succeed. If either
                // throws, control jumps to a catch clause and state changes made by the handler
                // are not saved.
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    // ElapsedMilliseconds is a long, and dividing by the double literal 1000.0
                    // gives fractional seconds: 1534 ms becomes 1.534, where integer division by
                    // 1000 would give 1. The return expression is evaluated before the finally
                    // block runs, so ReturnResponseForServiceOperations still sees the operation
                    // name in Items.
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                // Business failures are logged at debug level, and only ShortMessage reaches the
                // client.
                string msg = string.Format("Exception occured while executing GetCurrencyCodes service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                // The arguments are status code, error code, message, message language and inner
                // exception. The error code PersonifyError lets clients tell business failures
                // apart from the PersonifyRuntimeError code below.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                // The first matching catch wins, so BusinessException and RuntimeException each
                // get their own error code, and everything else falls through to the generic
                // clause.
                string msg = string.Format("Runtime exception occured while executing GetCurrencyCodes service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                // Unlike the business case, the client message here is the full formatted text
                // including the exception message, and the log entry is at error level.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                // Any other exception is logged at error level and converted by
                // ExceptionManager.CreateDataServiceException, which decides the status and
                // message the caller sees.
                string msg = string.Format("Runtime exception occured while executing GetCurrencyCodes service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs whether the method returns or throws, including when a catch clause throws,
                // so the operation name never stays in Items after this call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// Same pipeline as GetCurrencyCodes, bound to POST GetCusCertificationDetails; putting
        /// SingleResult before WebInvoke makes no difference to behaviour.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusCertificationDetails"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetCusCertificationDetails(String GetCusCertificationDetailsInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                // The string GetCusCertificationDetails appears in the Items entry, the version
                // check, the factory lookup and the log messages, and all of these copies must
                // stay identical for this operation.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCertificationDetails";

                _logger.Debug("{0}In 'GetCusCertificationDetails' Service Operation{0}=============================",Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusCertificationDetails", Utils.ServiceNameType.Operations);
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCertificationDetails");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Apart from the name strings, the input type GetCusCertificationDetailsInput is
                // the only thing that differs from the other operations.
                var bizEntity = requestContent.ToBusinessEntity<GetCusCertificationDetailsInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusCertificationDetails.DoProcess()..and serialize the response");
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusCertificationDetails.DoProcess()..Trying to save to session (if any)..");
                // As in each operation here, this is reached only when DoProcess and Serialize
                // have both completed without throwing.
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusCertificationDetails service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                // The client sees only ShortMessage; the full exception stays in the debug log
                // entry written just above.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCertificationDetails service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCertificationDetails service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name even when the version check or handler lookup threw
                // before any request text was read.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// POST GetCusCertifications is a separate route from GetCusCertificationDetails above,
        /// with its own factory name and its own input type.
        /// </summary>
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusCertifications"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public String GetCusCertifications(String GetCusCertificationsInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCertifications";

                _logger.Debug("{0}In 'GetCusCertifications' Service Operation{0}=============================",Environment.NewLine);
                // The version check is passed this operation's name together with the Operations
                // category, so each service operation is checked under its own name.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusCertifications", Utils.ServiceNameType.Operations);
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCertifications");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed as GetCusCertificationsInput, using the same
                // Content-Type-based format choice as every other operation.
                var bizEntity = requestContent.ToBusinessEntity<GetCusCertificationsInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusCertifications.DoProcess()..and serialize the response");
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusCertifications.DoProcess()..Trying to save to session (if any)..");
                // Skipped whenever processing or serialization throws, so a failed call leaves no
                // saved state from this request.
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusCertifications service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCertifications service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                // The message passed on already includes the fixed prefix and the operation name,
                // so the client receives the same text that was logged.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCertifications service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// POST GetCusCommunicationMethodList is handled exactly like the other operations, with
        /// GetCusCommunicationMethodListInput as the input type.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusCommunicationMethodList"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetCusCommunicationMethodList(String GetCusCommunicationMethodListInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusCommunicationMethodList";

                _logger.Debug("{0}In 'GetCusCommunicationMethodList' Service Operation{0}=============================",Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusCommunicationMethodList", Utils.ServiceNameType.Operations);
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusCommunicationMethodList");

                _logger.Trace("Reading request content..");
                // The body is always read from the raw request message, so the text that gets
                // logged is exactly what the client sent.
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                var bizEntity = requestContent.ToBusinessEntity<GetCusCommunicationMethodListInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusCommunicationMethodList.DoProcess()..and serialize the response");
                // The handler found under GetCusCommunicationMethodList receives the deserialized
                // entity, and its result is turned into the response text here.
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusCommunicationMethodList.DoProcess()..Trying to save to session (if any)..");
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusCommunicationMethodList service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCommunicationMethodList service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                // Shares the PersonifyRuntimeError code with every other operation, so the
                // operation name appears only inside the message text.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusCommunicationMethodList service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// POST GetCusDonationHistory, processed through the same steps and exception handling as
        /// the operations above.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusDonationHistory"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetCusDonationHistory(String GetCusDonationHistoryInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                // Written before anything else in the try, so every later step, including the
                // version check, runs with the operation name available in Items.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusDonationHistory";

                _logger.Debug("{0}In 'GetCusDonationHistory' Service Operation{0}=============================",Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusDonationHistory", Utils.ServiceNameType.Operations);
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusDonationHistory");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                var bizEntity = requestContent.ToBusinessEntity<GetCusDonationHistoryInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusDonationHistory.DoProcess()..and serialize the response");
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusDonationHistory.DoProcess()..Trying to save to session (if any)..");
                // Handler state is saved only after a serialized result exists, which keeps a
                // failed call from saving anything.
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    // For a call taking 250 ms this passes 0.25 seconds; the finally block's
                    // cleanup is not included in that time.
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusDonationHistory service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusDonationHistory service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusDonationHistory service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// POST GetCusHistoricalOrder, following the same pipeline; only the name string and the
        /// GetCusHistoricalOrderInput type differ.
        /// </summary>
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusHistoricalOrder"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public String GetCusHistoricalOrder(String GetCusHistoricalOrderInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusHistoricalOrder";

                _logger.Debug("{0}In 'GetCusHistoricalOrder' Service Operation{0}=============================",Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusHistoricalOrder", Utils.ServiceNameType.Operations);
                // The factory is asked for a handler by the exact string GetCusHistoricalOrder,
                // the same value stored in Items above.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusHistoricalOrder");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                var bizEntity = requestContent.ToBusinessEntity<GetCusHistoricalOrderInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusHistoricalOrder.DoProcess()..and serialize the response");
                // Serialization happens inside this statement, so a failure in either the handler
                // or the serializer skips Save and goes to the catch clauses.
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusHistoricalOrder.DoProcess()..Trying to save to session (if any)..");
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusHistoricalOrder service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusHistoricalOrder service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusHistoricalOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                // Exceptions that are neither business nor runtime exceptions leave through
                // ExceptionManager here, after being logged at error level.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }

        /// <summary>
        /// POST GetCusInvolvementInfo. The route, Items entry and factory lookup use
        /// GetCusInvolvementInfo, but the input type and parameter name drop the Get prefix.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST"
                       ,UriTemplate = "GetCusInvolvementInfo"
                       ,BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetCusInvolvementInfo(String CusInvolvementInfoInput)
        {
            String result = String.Empty;
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                    
                // The Items entry, version check, factory lookup and logs all use
                // GetCusInvolvementInfo, keeping the Get prefix even though the input type does
                // not.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusInvolvementInfo";

                _logger.Debug("{0}In 'GetCusInvolvementInfo' Service Operation{0}=============================",Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCusInvolvementInfo", Utils.ServiceNameType.Operations);
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusInvolvementInfo");

                _logger.Trace("Reading request content..");
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type is CusInvolvementInfoInput, the one name in this operation
                // without the Get prefix; only this type controls how the body is deserialized.
                var bizEntity = requestContent.ToBusinessEntity<CusInvolvementInfoInput>(
                    GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCusInvolvementInfo.DoProcess()..and serialize the response");
                result = serviceOpMgr.DoProcess(_bocState, bizEntity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetCusInvolvementInfo.DoProcess()..Trying to save to session (if any)..");
                // As in every operation, saving is the last step before the response and is
                // reached only on success.
                _bocState.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);

            }
            catch (BusinessException be)
            {
                string msg = string.Format("Exception occured while executing GetCusInvolvementInfo service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage , "US-EN", be);
            }
            catch (RuntimeException rex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusInvolvementInfo service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, rex);

                // The error code and 400 status match the other operations, so callers handle
                // runtime failures from every operation the same way.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN",  rex);
            }

            catch (Exception ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetCusInvolvementInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation name on every exit path, including after the response has
                // been built by the return expression.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }  
        }
    }
}
