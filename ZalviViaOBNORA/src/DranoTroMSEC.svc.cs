/*
 * Exposes seven POST service operations on a WCF Data Service over the MSEC entity model, and each
 * one follows the same fixed pipeline. An operation tags the current HTTP request with its name,
 * checks the API floor version and fetches a manager from the operation factory by that same name.
 * It then reads and logs the raw request message and deserializes it into an input entity, using
 * the formatting derived from the request's Content-Type. A new state manager and the entity go to
 * the manager's DoProcess, whose result is serialized, and the state is saved before the text is
 * returned with the elapsed seconds. Failures are logged and rethrown as DataServiceException, and
 * the request tag is cleared in every case.
 */
namespace ZalviVia.OBNORA
{
    using System;
    using System.Collections.Generic;
    using System.Data.Services;
    using System.Diagnostics;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Web;
    using Personify.DataServices.Common.Exceptions;
    using Personify.DataServices.Common.Factories;
    using Personify.DataServices.Common.Helpers;
    using Personify.DataServices.Serialization;
    using Personify.DataServices.EF.Model.MSEC.DataModel;
    using Personify.Persistence;
    using Personify.Logging;

    public partial class DranoTroMSEC : DataService<PersonifyEntitiesMSEC>
    {
        /// <summary>
        /// Bound to POST on the DeleteWebShoppingCartItems template with a bare body style, so the
        /// request body is not wrapped in an element named after the operation. SingleResult marks
        /// the operation as yielding one result rather than a collection.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "DeleteWebShoppingCartItems", BodyStyle = WebMessageBodyStyle.Bare)]
        public string DeleteWebShoppingCartItems(string DeleteWebShoppingCartItemsInput)
        {
            // Starts empty and is assigned only after the manager's result has been serialized.
            // Every failure path rethrows, so this initial empty value never reaches the caller.
            string returnValue = string.Empty;
            try
            {
                // Started before any other step, so the reported duration covers the version
                // check, factory lookup, reading, deserialization, processing, serialization and
                // the state save.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Records the operation name in the per-request Items dictionary under the shared
                // key, so code running later in this same request can read which operation is
                // executing. The finally block removes it again.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteWebShoppingCartItems";
                _logger.Debug("{0}In 'DeleteWebShoppingCartItems' Service Operation{0}=============================", Environment.NewLine);
                // Runs before the body is read or a manager is created, so a call refused by the
                // floor-version check does no other work. Anything it throws goes through the
                // handlers below like any other failure.
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteWebShoppingCartItems", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                // The factory resolves the manager by this string, so it must match the name the
                // factory registers. The same literal also tags the request and drives the version
                // check.
                var deleteWebShoppingCartItemsManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteWebShoppingCartItems");
                _logger.Trace("Reading request content..");
                // Reads the whole incoming message as text once. That one string is both logged
                // and deserialized, so the logged request is exactly what was parsed.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // GetSourceFormatting turns the request's Content-Type into the formatting used to
                // parse the text into a DeleteWebShoppingCartItemsInput. If parsing throws, no
                // state manager has been created yet.
                var inputBusinessEntity = requestContent.ToBusinessEntity<DeleteWebShoppingCartItemsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager is made for each call and handed to DoProcess, so any state
                // the manager records during processing lives in this instance until Save.
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute DeleteWebShoppingCartItems.DoProcess()..and serialize the response");
                // DoProcess and serialization are chained, so a failure in either skips everything
                // after this line. The output format comes from GetOutputFormat, not from the
                // Content-Type used for parsing above.
                returnValue = deleteWebShoppingCartItemsManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed DeleteWebShoppingCartItems.DoProcess()..Trying to save to session (if any)..");
                // Runs only after DoProcess and serialization have both succeeded. If either
                // throws, control jumps to a catch block and this state is never saved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, and dividing it by the double 1000.0 keeps the
                // fraction. For example, 1234 ms is passed as 1.234 seconds rather than the 1 that
                // integer division by 1000 would give.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                // Built from ShortMessage with the operation name as a prefix. This text is only
                // logged, at debug level; the client receives ShortMessage alone.
                var errorMsg = string.Format("Exception occured while executing DeleteWebShoppingCartItems service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // Answers 400 Bad Request with the error code PersonifyError and only ShortMessage
                // as the message. US-EN is passed as the message language, and the original
                // exception is kept as the inner exception.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                // Catch clauses are tried in order, so this clause only receives exceptions that
                // the BusinessException clause did not match.
                var errorMsg = string.Format("Runtime exception occured while executing DeleteWebShoppingCartItems service operation: {0}", runEx.Message);
                // Logged at error level, whereas business failures are logged at debug level.
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                // Also returns 400, but with the code PersonifyRuntimeError. The message sent is
                // the full prefixed text rather than the exception's own message.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                // Last resort for anything that matched neither clause above. Its log text uses
                // the same runtime-exception wording.
                var errorMsg = string.Format("Runtime exception occured while executing DeleteWebShoppingCartItems service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                // ExceptionManager builds the DataServiceException here, including its status
                // code, instead of this method building it.
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Runs after the return and after every rethrow, so the operation name never stays
                // in the request's Items once this method leaves.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Runs the same pipeline and error mapping as DeleteWebShoppingCartItems, keyed by the
        /// ECPlaceOrder name. The order of the two attributes does not change the binding.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "ECPlaceOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string ECPlaceOrder(string EcPlaceOrderInput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ECPlaceOrder";
                _logger.Debug("{0}In 'ECPlaceOrder' Service Operation{0}=============================", Environment.NewLine);
                // Version check, factory lookup and request tag all use the literal ECPlaceOrder,
                // so renaming the operation means changing all three along with the UriTemplate.
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "ECPlaceOrder", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                var ecPlaceOrderManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ECPlaceOrder");
                _logger.Trace("Reading request content..");
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body text is parsed into an EcPlaceOrderInput, which is the entity this
                // operation's manager receives in DoProcess.
                var inputBusinessEntity = requestContent.ToBusinessEntity<EcPlaceOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute ECPlaceOrder.DoProcess()..and serialize the response");
                returnValue = ecPlaceOrderManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed ECPlaceOrder.DoProcess()..Trying to save to session (if any)..");
                // Save runs after the response text already exists. If Save throws, the catch
                // blocks turn that into an error response, and the serialized result is discarded.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // A call that finishes within one millisecond reports 0 ms, so 0.0 seconds is
                // passed along; 250 ms becomes 0.25.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing ECPlaceOrder service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // Only the exception's ShortMessage reaches the client; the operation-prefixed
                // text above is kept for the debug log.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing ECPlaceOrder service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing ECPlaceOrder service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Clears the tag even when the failure came from the version check or the factory
                // lookup, before any request content was read.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same steps as the operations above. Only the operation name and the input entity type,
        /// AffiliateRosterInput, differ.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "GetAffiliateRoster", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetAffiliateRoster(string AffiliateRosterInput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAffiliateRoster";
                _logger.Debug("{0}In 'GetAffiliateRoster' Service Operation{0}=============================", Environment.NewLine);
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAffiliateRoster", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                var getAffiliateRosterManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAffiliateRoster");
                _logger.Trace("Reading request content..");
                // The body is taken from the WCF OperationContext while the content type below
                // comes from HttpContext.Current.Request, so the call relies on both contexts
                // being present.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The request's Content-Type selects how the text is parsed into an
                // AffiliateRosterInput for the roster manager.
                var inputBusinessEntity = requestContent.ToBusinessEntity<AffiliateRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetAffiliateRoster.DoProcess()..and serialize the response");
                // Whatever object DoProcess returns is serialized straight into the response
                // string, with no further shaping in this method.
                returnValue = getAffiliateRosterManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetAffiliateRoster.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 5 ms elapsed is reported as 0.005 seconds.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing GetAffiliateRoster service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // This is the same 400 PersonifyError mapping used by every operation here, so
                // clients can tell business failures from runtime ones by the error code alone.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAffiliateRoster service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAffiliateRoster service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Leaves the request's Items without the operation name, whichever path the method
                // exits by.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Follows the shared pipeline under the GetApplicationParameterValue name and returns the
        /// serialized manager result as a single string.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetApplicationParameterValue", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetApplicationParameterValue(string GeneralStringOutput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetApplicationParameterValue";
                _logger.Debug("{0}In 'GetApplicationParameterValue' Service Operation{0}=============================", Environment.NewLine);
                // A failed floor-version check for this name stops the call before the factory is
                // asked for a manager.
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetApplicationParameterValue", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                var getApplicationParameterValueManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetApplicationParameterValue");
                _logger.Trace("Reading request content..");
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into a GeneralStringOutput entity, and that entity is what
                // this operation's manager receives.
                var inputBusinessEntity = requestContent.ToBusinessEntity<GeneralStringOutput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetApplicationParameterValue.DoProcess()..and serialize the response");
                // The serialized text is formatted by GetOutputFormat, as for every operation in
                // this class.
                returnValue = getApplicationParameterValueManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetApplicationParameterValue.DoProcess()..Trying to save to session (if any)..");
                // The state is saved only after a successful result, so a failed lookup leaves
                // nothing saved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The seconds passed here cover everything since the stopwatch started, including
                // the state save just above.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing GetApplicationParameterValue service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // A BusinessException becomes a 400 error that carries only its short message.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetApplicationParameterValue service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                // The client sees the prefixed message that was also logged, so any details in the
                // runtime exception's message reach the response.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetApplicationParameterValue service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                // Other exceptions are converted by ExceptionManager, and the status code it
                // chooses is not set here.
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Removal happens whether the method returned or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Parses the same input entity type as GetAwardsProgramListing below. Only the name given
        /// to the factory sends each call to its own manager.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetAwardsProgramDetail(string GetAwardsProgramListingInput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramDetail";
                _logger.Debug("{0}In 'GetAwardsProgramDetail' Service Operation{0}=============================", Environment.NewLine);
                // The floor-version check is made per operation name, so detail and listing are
                // checked separately even though they share an input type.
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramDetail", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                var getAwardsProgramDetailManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramDetail");
                _logger.Trace("Reading request content..");
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialized as GetAwardsProgramListingInput using the Content-Type formatting,
                // and then handed to the detail manager.
                var inputBusinessEntity = requestContent.ToBusinessEntity<GetAwardsProgramListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramDetail.DoProcess()..and serialize the response");
                // The detail manager's result is serialized in the output format and kept for the
                // response.
                returnValue = getAwardsProgramDetailManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetAwardsProgramDetail.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The elapsed time is reported in seconds, as for the other operations.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing GetAwardsProgramDetail service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // The business failure is mapped to a 400 response with the PersonifyError code.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramDetail service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                // The runtime failure is mapped to a 400 response with the PersonifyRuntimeError
                // code and the prefixed message.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramDetail service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Clears the tag set at the start of the call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Uses the shared pipeline under the GetAwardsProgramListing name.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramListing", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetAwardsProgramListing(string GetAwardsProgramListingInput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramListing";
                _logger.Debug("{0}In 'GetAwardsProgramListing' Service Operation{0}=============================", Environment.NewLine);
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramListing", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                // This name selects the listing manager, while the detail operation above passes a
                // different name for the same input type.
                var getAwardsProgramListingManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramListing");
                _logger.Trace("Reading request content..");
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into GetAwardsProgramListingInput, the same type the detail
                // operation uses.
                var inputBusinessEntity = requestContent.ToBusinessEntity<GetAwardsProgramListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramListing.DoProcess()..and serialize the response");
                returnValue = getAwardsProgramListingManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetAwardsProgramListing.DoProcess()..Trying to save to session (if any)..");
                // Save follows a successful DoProcess and serialization, in the same order as
                // every other operation.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 2500 ms is passed on as 2.5 seconds.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing GetAwardsProgramListing service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // The client receives ShortMessage with a 400 status code.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramListing service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramListing service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Clears the tag on every exit from the listing operation.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Last operation in the class; it follows the same pipeline under the
        /// GetAwardsProgramNavigationBar name.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetAwardsProgramNavigationBar", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetAwardsProgramNavigationBar(string GetAwardsProgramNavigationBarInput)
        {
            string returnValue = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetAwardsProgramNavigationBar";
                _logger.Debug("{0}In 'GetAwardsProgramNavigationBar' Service Operation{0}=============================", Environment.NewLine);
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetAwardsProgramNavigationBar", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.ServiceOperation);
                // The factory must know this exact name, or the call fails here and falls into the
                // handlers below.
                var getAwardsProgramNavigationBarManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetAwardsProgramNavigationBar");
                _logger.Trace("Reading request content..");
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into a GetAwardsProgramNavigationBarInput for the
                // navigation-bar manager.
                var inputBusinessEntity = requestContent.ToBusinessEntity<GetAwardsProgramNavigationBarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetAwardsProgramNavigationBar.DoProcess()..and serialize the response");
                // The manager's result is turned into the response text in the format chosen by
                // GetOutputFormat.
                returnValue = getAwardsProgramNavigationBarManager.DoProcess(stateMgr, inputBusinessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetAwardsProgramNavigationBar.DoProcess()..Trying to save to session (if any)..");
                // The state is saved only after processing and serialization have succeeded.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The elapsed milliseconds are converted to fractional seconds for the response
                // helper.
                return ReturnResponseForServiceOperations(returnValue, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException notSoGreatEx)
            {
                var errorMsg = string.Format("Exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", notSoGreatEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMsg, notSoGreatEx);
                // A business failure becomes a 400 PersonifyError response carrying ShortMessage.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", notSoGreatEx.ShortMessage, "US-EN", notSoGreatEx);
            }
            catch (RuntimeException runEx)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", runEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, runEx);
                // A runtime failure becomes a 400 PersonifyRuntimeError response carrying the full
                // prefixed text.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", errorMsg, "US-EN", runEx);
            }
            catch (Exception Ex)
            {
                var errorMsg = string.Format("Runtime exception occured while executing GetAwardsProgramNavigationBar service operation: {0}", Ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMsg, Ex);
                // Anything else is handed to ExceptionManager, which builds the
                // DataServiceException.
                throw ExceptionManager.CreateDataServiceException(Ex);
            }
            finally
            {
                // Removes the operation name so that the Items entry does not outlive this call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
