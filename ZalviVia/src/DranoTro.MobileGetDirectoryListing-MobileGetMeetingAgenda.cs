/*
 * Exposes seven mobile-app POST operations on a WCF Data Service. Each one is a thin wrapper that
 * sends a request to a business manager looked up by the operation's name. Every operation runs
 * the same steps in a fixed order: tag the HTTP context with its name for logging, check the API
 * floor version, get the manager, read and log the raw request, deserialize it into a typed input
 * entity, run the manager with a new state manager, serialize the result, save state, and return
 * with the elapsed time. Failures become DataServiceException faults through one catch chain, and
 * a finally block always clears the context tag. The loggers, helpers and the operation-name key
 * are shared members of this partial class.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.Diagnostics;
using System.ServiceModel;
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
        #region MobileGetDirectoryListing

        /// <summary>
        /// Directory listing operation. The request body is taken from the current operation's raw
        /// request message and deserialized into MobileGetDirectoryListingInput. The manager's
        /// result is returned as one serialized string, not as an entity set; SingleResult and the
        /// Bare body style work together for that.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetDirectoryListing", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetDirectoryListing(string MobileGetDirectoryListingInput)
        {
            // Stays empty until the manager's output has been serialized. The catch blocks always
            // throw and never return it, so a caller never gets an empty string for a failed call.
            var result = string.Empty;

            // The try starts before the version check and the manager lookup. A version rejection
            // or an unknown operation name therefore goes through the same exception mapping as a
            // failure inside the business logic.
            try
            {
                // The timer starts first, so the reported duration covers the version check,
                // deserialization, processing and the state save, not just DoProcess.
                var stopWatch = new Stopwatch();
                // The duration is read only on the success path, when the response is built.
                // Failed calls do not report their timing.
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetDirectoryListing";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetDirectoryListing' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetDirectoryListing", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetDirectoryListing");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // One string feeds both the request log and deserialization. Whatever is logged is
                // exactly the text that was turned into the input entity.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The request's Content-Type decides how the text is parsed, so a body whose
                // content type does not match its actual format fails here. That failure lands in
                // one of the catch blocks below.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetDirectoryListingInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager is created for each call and is not shared with other
                // requests. The same instance must go to DoProcess and later to Save so that
                // changes made during processing are the ones persisted.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetDirectoryListing.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression. If either throws, result
                // stays empty and the save below is skipped.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetDirectoryListing.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after a successful DoProcess and serialization, so state from a
                // failed call is never persisted. If Save itself throws, the already serialized
                // result is discarded and the call fails.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Converts milliseconds to seconds as a double. For example, 1530 ms divided by
                // 1000d gives 1.53; integer division would have truncated this to 1.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Business exceptions are logged at debug level with only their short message in
                // the text. The full exception object is still passed to the logger.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetDirectoryListing service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // Sends a 400 fault whose message is only the short business message. The
                // exception is attached as the inner exception, and the fault is tagged with the
                // business error code and a fixed language string.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // Unlike the business case, this text includes the operation name and the full
                // exception message, and that same text is sent back to the client below.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetDirectoryListing service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // Also a 400 fault, but with the runtime error code, so clients can tell it apart
                // from a business rule failure by that code.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // This catch must stay last. Because every exception derives from Exception,
                // moving it above the more specific catches would send business and runtime
                // exceptions down this generic path.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetDirectoryListing service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // Building the fault, including its status code, is left to ExceptionManager here,
                // unlike the two fixed 400 responses above.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Runs on success and on every failure path, so later log entries in the same
                // request are not tagged with this operation's name. Removing a key that is absent
                // from HttpContext.Items does nothing.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetEmployeeList

        /// <summary>
        /// Employee list operation. It runs the same pipeline as the directory listing, with
        /// MobileGetEmployeeListInput as the request type and a manager looked up under its own
        /// operation name.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetEmployeeList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetEmployeeList(string MobileGetEmployeeListInput)
        {
            // Assigned only by the serialization step. Every failure path throws instead of
            // returning this value.
            var result = string.Empty;

            // The version check and manager lookup are inside this try, so they are mapped to
            // faults like any processing error.
            try
            {
                // Started before the context tag and the version check, so the reported time spans
                // the whole operation up to the response.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetEmployeeList";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetEmployeeList' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetEmployeeList", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetEmployeeList");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // The raw text is used for the request log and for deserialization below. Reading
                // it once keeps the two the same.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type and the Content-Type of the request together decide how the body
                // is parsed.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetEmployeeListInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A separate state manager per request. DoProcess may change it, and it is
                // persisted only by the Save call after serialization succeeds.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetEmployeeList.DoProcess()..and serialize the response");
                // If the manager or serializer throws, control goes straight to the catch blocks
                // and no state is saved.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetEmployeeList.DoProcess()..Trying to save to session (if any)..");
                // Placed after serialization, so a result that could not be serialized never
                // causes state to be saved.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Returns the serialized body together with the elapsed time in seconds. For
                // example, 250 ms becomes 0.25.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Built for the log only; the fault sent to the client carries just the short
                // message.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetEmployeeList service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // Client-facing fault: status 400, the business error code, and the short message,
                // with the original exception kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // This text, including the operation name, is both logged at error level and
                // returned to the client.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetEmployeeList service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // A 400 fault with the runtime error code, distinct from the business error code
                // above.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // Catches everything not matched above, which includes failures from the version
                // check, manager lookup, deserialization and Save.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetEmployeeList service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // The fault is built by ExceptionManager from the raw exception, so its status and
                // message come from there rather than from this method.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Clears the operation-name tag whether the call returned or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetExhibitorData

        /// <summary>
        /// Exhibitor data operation. It deserializes MobileGetExhibitorDataInput and looks up its
        /// manager by this operation's name, then follows the shared pipeline.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorData", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetExhibitorData(string MobileGetExhibitorDataInput)
        {
            // Holds the serialized manager output once processing succeeds. It stays empty on
            // every path that throws.
            var result = string.Empty;

            try
            {
                // Times the full pipeline, including deserialization and the state save.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorData";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetExhibitorData' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorData", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorData");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // Captured once and reused for logging and parsing, so the logged request matches
                // the parsed one.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // Parsing depends on the request Content-Type. A mismatch fails here and is mapped
                // by the catch blocks.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetExhibitorDataInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager for this call only. Its changes become persistent only
                // through the Save below.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorData.DoProcess()..and serialize the response");
                // Output format comes from GetOutputFormat, so one operation can return XML or
                // JSON without any branching here.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetExhibitorData.DoProcess()..Trying to save to session (if any)..");
                // Skipped whenever processing or serialization fails, so partial results are never
                // saved.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Elapsed milliseconds become fractional seconds. For example, 2004 ms becomes
                // 2.004.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Logged at debug rather than error level, unlike the two other exception kinds
                // below.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetExhibitorData service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // Only the short message goes into the client fault, so the log holds more detail
                // than the response.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // Includes the operation name and the exception message; this exact text is also
                // returned in the fault.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorData service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // Status 400 with the runtime error code and the full message built above.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // Fallback for every other exception type. It has to stay after the specific
                // catches.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorData service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // Status and wording of this fault are decided by ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Always removes the tag, on success or failure.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetExhibitorData1

        /// <summary>
        /// Exposed under its own route, version-check name and manager name. It deserializes into
        /// the same MobileGetExhibitorDataInput type as the exhibitor data operation, so both
        /// accept the same request shape, but each can be gated and processed separately.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorData1", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetExhibitorData1(string MobileGetExhibitorDataInput)
        {
            // Stays empty unless the manager runs and its output serializes without error.
            var result = string.Empty;

            // Both the version check for this operation's name and the manager lookup run inside
            // this try.
            try
            {
                // The timer includes every step up to building the response.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorData1";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetExhibitorData1' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorData1", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorData1");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // The same text is logged and then parsed, so the log shows exactly what was
                // deserialized.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type is shared with the exhibitor data operation. Only the
                // version-check and manager names differ.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetExhibitorDataInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Created per call and passed to the manager looked up for this operation. It is
                // persisted only after successful serialization.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorData1.DoProcess()..and serialize the response");
                // The manager chosen for this operation's name processes the shared input type.
                // Its result is serialized in the requested format.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetExhibitorData1.DoProcess()..Trying to save to session (if any)..");
                // Runs only if processing and serialization succeeded, so a failed call leaves no
                // saved state.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 980 ms is reported as 0.98 seconds.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // The log text names this operation, so its errors stay separate from those of the
                // exhibitor data operation.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetExhibitorData1 service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // Sends a 400 fault with the business error code and the short message.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // Logged at error level and also sent to the client as the fault message.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorData1 service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // A 400 fault with the runtime error code and the original exception as inner
                // exception.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // Catches every remaining exception type, including deserialization failures.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorData1 service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // ExceptionManager decides the fault's status and content.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Removes the operation-name tag on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetExhibitorDetail

        /// <summary>
        /// Exhibitor detail operation. It deserializes MobileGetExhibitorDetailInput and otherwise
        /// follows the shared pipeline unchanged.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetExhibitorDetail(string MobileGetExhibitorDetailInput)
        {
            // Set only by the serialization step after a successful DoProcess.
            var result = string.Empty;

            // Any exception from here on, including from the version check, is turned into a
            // fault.
            try
            {
                // Times the whole call, from the version check through the state save.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorDetail";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetExhibitorDetail' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorDetail", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorDetail");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // Read once and used for both the request log and deserialization.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body format is chosen from the request Content-Type before parsing into the
                // detail input type.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetExhibitorDetailInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state instance for this request. It must be the one passed to DoProcess
                // and then saved.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorDetail.DoProcess()..and serialize the response");
                // On an exception here, Save is not reached and the catch chain takes over.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetExhibitorDetail.DoProcess()..Trying to save to session (if any)..");
                // Persists only state that came from a fully successful processing and
                // serialization.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 3200 ms is reported as 3.2 seconds.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Only used for logging; the client sees just the short message.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetExhibitorDetail service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // A 400 business fault carrying the short message and the original exception.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // This message is logged and returned to the client.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorDetail service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // A 400 fault tagged with the runtime error code.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // Handles every exception type not caught above.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorDetail service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // The fault comes entirely from ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // The tag is cleared whether the call succeeded or failed.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetExhibitorListing

        /// <summary>
        /// Exhibitor listing operation. It deserializes MobileGetExhibitorListingInput and runs the
        /// manager registered under this operation's name.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorListing", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetExhibitorListing(string MobileGetExhibitorListingInput)
        {
            // Holds the serialized output only after processing succeeds.
            var result = string.Empty;

            // The version check, manager lookup, parsing, processing and save all run inside this
            // try.
            try
            {
                // The timer starts before any other step, so the reported time covers all of them.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorListing";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetExhibitorListing' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorListing", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorListing");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // One read of the request text serves both logging and deserialization.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // Parsing uses the request Content-Type and the listing input type.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetExhibitorListingInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // This call's own state manager, passed to DoProcess and then saved.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorListing.DoProcess()..and serialize the response");
                // If processing or serialization throws, no state is saved.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetExhibitorListing.DoProcess()..Trying to save to session (if any)..");
                // Reached only after the result string exists.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 45 ms becomes 0.045 seconds in the response.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Logged at debug level with the short business message.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetExhibitorListing service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // A 400 fault whose client-facing message is the short message only.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // The full runtime message, with the operation name, is logged and returned.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorListing service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // The runtime error code lets clients tell this case apart from business faults.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // Fallback for any other exception, logged at error level.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetExhibitorListing service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // ExceptionManager builds this fault.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Always clears the operation-name tag before returning or rethrowing.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion

        #region MobileGetMeetingAgenda

        /// <summary>
        /// Meeting agenda operation. It deserializes MobileGetMeetingAgendaInput and follows the
        /// same pipeline as the other operations.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingAgenda", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetMeetingAgenda(string MobileGetMeetingAgendaInput)
        {
            // Remains empty on every path that throws.
            var result = string.Empty;

            // All steps, including the version check for this operation, are covered by the catch
            // chain below.
            try
            {
                // Times the full request handling.
                var stopWatch = new Stopwatch();
                stopWatch.Start();

                // adding a context variable so that logging framework can log the method name
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingAgenda";

                // trace the execution start of the service operation
                _logger.Debug($"{Environment.NewLine}In 'MobileGetMeetingAgenda' Service Operation{Environment.NewLine}=============================");

                // checking API access floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingAgenda", Utils.ServiceNameType.ServiceOp);

                //Get the manager for this API Service Operation
                var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingAgenda");

                // read the content of the request;
                // xml in case of soap requests,
                // json or xml in case of rest
                _logger.Trace($"Reading request content..");
                // The raw text is logged and then parsed; both use the same string.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                //log the serivce operation request
                LogServiceOperationRequest(requestContent);

                // revert back serialized content to the request entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The Content-Type picks the parser for the agenda input type.
                var businessEntity =
                    requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetMeetingAgendaInput>(
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));

                // get a StateMgr common across the transaction
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager per request. Only the Save below persists what DoProcess
                // changes.
                var stateMgr = BocStateFactory.GetNewInstance();

                // execute business logic
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingAgenda.DoProcess()..and serialize the response");
                // A failure here leaves result empty and skips the save.
                result = manager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

                // save the updated state (if any)
                _logger.Trace("Executed MobileGetMeetingAgenda.DoProcess()..Trying to save to session (if any)..");
                // Runs after successful serialization only.
                stateMgr.Save();

                // return SO response
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 12 ms becomes 0.012 seconds.
                return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds / 1000d);
            }
            //catching business scenario exception
            catch (BusinessException bex)
            {
                // Text for the debug log; the fault below carries only the short message.
                var exceptionMessage = string.Format("Exception occured while executing MobileGetMeetingAgenda service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // A 400 business fault with the original exception as inner exception.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            //catching system scenario exception
            catch (RuntimeException rex)
            {
                // This message is both logged and placed in the fault sent to the client.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetMeetingAgenda service operation: {rex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // A 400 fault with the runtime error code.
                throw new DataServiceException(400, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            //catching unexpected exception
            catch (Exception oex)
            {
                // The last catch, for any exception not matched above.
                string exceptionMessage = $"Runtime exception occured while executing MobileGetMeetingAgenda service operation: {oex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, oex);
                // The fault's status and message come from ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(oex);
            }
            finally
            {
                // Clears the operation-name tag on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion
    }
}
