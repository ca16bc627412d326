/*
 * Seven POST operations of a WCF data service share one request pipeline and differ only in the
 * operation name and the input entity type. Each one starts a stopwatch and tags the current HTTP
 * request with its name. It checks the API floor version, asks a factory for the matching
 * operation manager and reads the raw request body. It deserializes that body by its Content-Type
 * and runs DoProcess with a fresh state provider. It serializes the result, saves state and
 * returns through a shared response helper. Failures become DataServiceException, and a finally
 * block always clears the request tag.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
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
        /// <summary>
        /// Bare body style means the request body is the serialized entity itself, not wrapped in
        /// an element named after the operation, so the raw message text can be deserialized
        /// directly into the input type.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetFeaturedProduct", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetFeaturedProduct(string GetFeaturedProductInput)
        {
            // Starts empty and is only assigned after DoProcess and serialization both succeed; no
            // catch block reads it.
            string output = string.Empty;
            // Every failure inside the try, from the version check through saving state, reaches
            // one of the three catch blocks below, and the finally block runs on every path.
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                // Timing starts before the version check and factory lookup, so the elapsed time
                // passed to the response helper covers the whole pipeline, not just DoProcess.
                swCostCalc.Start();

                // HttpContext.Current.Items is a per-request dictionary, so this name is visible
                // to code running later in the same request until the finally block removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetFeaturedProduct";
                _logger.Debug("{0}In 'GetFeaturedProduct' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetFeaturedProduct");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetFeaturedProduct");

                //Get the request content
                _logger.Trace("Reading request content..");
                // The whole request message is turned into one string, and that same text is both
                // logged and deserialized, so the log shows exactly what was parsed.
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging happens before deserialization, so even a body that fails to parse is
                // recorded before the exception is turned into an error response.
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The Content-Type header picks the source format; a body whose format does not
                // match that header fails here and goes to the catch blocks.
                GetFeaturedProductInput operationInput = inputFromRequest.ToBusinessEntity<GetFeaturedProductInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // A new state provider is created on every call, so nothing carries over from
                // earlier calls except what an earlier Save persisted.
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetFeaturedProduct.DoProcess()..and serialize the response");
                // DoProcess and Serialize are chained, so the output format from GetOutputFormat
                // applies to whatever entity the operation manager returns.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetFeaturedProduct.DoProcess()..Trying to save to session (if any)..");
                // Save comes only after processing and serialization succeed; if either throws,
                // this line is skipped and the state changes from this call are not saved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Dividing by 1000.0 forces floating-point division, so an elapsed time of 1534 ms
                // is passed as 1.534 seconds instead of being truncated to 1 by integer division
                // of the long value.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // Only the short message of the business exception is used, both in the log text
                // and in the error sent back to the caller.
                string errorMessage = $@"Exception occured while executing GetFeaturedProduct service operation: {ex.ShortMessage}";
                // Business failures are logged at debug level, while the two later catch blocks
                // log at error level.
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // Unlike the business branch, the full prefixed message is built here and is also
                // what the client receives in the 400 response.
                string errorMessage = $@"Runtime exception occured while executing GetFeaturedProduct service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                // Catches anything that is neither a BusinessException nor a RuntimeException; C#
                // tries the catch clauses in order, so this general one must stay last.
                string errorMessage = $@"Runtime exception occured while executing GetFeaturedProduct service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // The conversion of these exceptions, including the status code, is left to
                // ExceptionManager rather than fixed at 400 as in the two blocks above.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Removing the key on every path, including after a throw, stops this operation's
                // name from staying in the request items once the method has ended.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as GetFeaturedProduct, with the body deserialized as
        /// GetGroupPurchaseSummaryInput.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetGroupPurchaseSummary", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetGroupPurchaseSummary(string GetGroupPurchaseSummaryInput)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // The name stored here must match the one removed in the finally block through the
                // same key, or a stale entry would stay for the rest of the request.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetGroupPurchaseSummary";
                _logger.Debug("{0}In 'GetGroupPurchaseSummary' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetGroupPurchaseSummary");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetGroupPurchaseSummary");

                //Get the request content
                _logger.Trace("Reading request content..");
                // The message body is read again for this request, so each operation works only
                // from its own request text.
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The generic type argument decides which entity the body must match; a body
                // shaped for another operation fails here.
                GetGroupPurchaseSummaryInput operationInput = inputFromRequest.ToBusinessEntity<GetGroupPurchaseSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetGroupPurchaseSummary.DoProcess()..and serialize the response");
                // The manager looked up under "GetGroupPurchaseSummary" receives the typed input;
                // because the factory is keyed by string, a mistyped name would only fail at run
                // time, at the lookup.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetGroupPurchaseSummary.DoProcess()..Trying to save to session (if any)..");
                // State is saved only after the serialized output is ready, so a serialization
                // error leaves this call's state unsaved.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The elapsed seconds are read here, after Save, so the time of persisting state
                // is included in the reported figure.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // The log text carries the operation name, while the client error carries only
                // ex.ShortMessage.
                string errorMessage = $@"Exception occured while executing GetGroupPurchaseSummary service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // The operation name is embedded in the message returned to the caller, which lets
                // a client tell which operation raised a runtime error.
                string errorMessage = $@"Runtime exception occured while executing GetGroupPurchaseSummary service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetGroupPurchaseSummary service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // Any other exception type is converted by ExceptionManager, which decides the
                // status code.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Runs whether the method returns or throws.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, but the body is deserialized as an OrderLine entity rather than a
        /// dedicated input type.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetHotelReservationURL", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetHotelReservationURL(string OrderLine)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // Stores this operation's name under the shared key before the version check, so
                // it is already set if that check throws.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetHotelReservationURL";
                _logger.Debug("{0}In 'GetHotelReservationURL' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetHotelReservationURL");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetHotelReservationURL");

                //Get the request content
                _logger.Trace("Reading request content..");
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // An OrderLine is built from the body using the format chosen from the request's
                // Content-Type header.
                OrderLine operationInput = inputFromRequest.ToBusinessEntity<OrderLine>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetHotelReservationURL.DoProcess()..and serialize the response");
                // Whatever DoProcess returns for the order line is serialized in the format chosen
                // by GetOutputFormat.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetHotelReservationURL.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The serialized text and the elapsed seconds, for example 0.250 for 250 ms, are
                // handed to the shared response helper.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // A BusinessException from any step, including the version check or factory
                // lookup, lands here.
                string errorMessage = $@"Exception occured while executing GetHotelReservationURL service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // RuntimeException is mapped to a 400 with the "PersonifyRuntimeError" code
                // instead of "PersonifyError".
                string errorMessage = $@"Runtime exception occured while executing GetHotelReservationURL service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetHotelReservationURL service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // Falls back to ExceptionManager for all other failures, such as a deserialization
                // error that is not one of the two custom types.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Clears the operation name that was set at the start of the try block.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with the body deserialized as a RenewalInput.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetIndividualMembershipRenewalInfo", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetIndividualMembershipRenewalInfo(string RenewalInput)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // Set inside the try so that the finally block, which removes it, runs on every
                // path once it is set.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetIndividualMembershipRenewalInfo";
                _logger.Debug("{0}In 'GetIndividualMembershipRenewalInfo' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetIndividualMembershipRenewalInfo");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetIndividualMembershipRenewalInfo");

                //Get the request content
                _logger.Trace("Reading request content..");
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The RenewalInput is filled from the raw message text, not from any other part of
                // the request.
                RenewalInput operationInput = inputFromRequest.ToBusinessEntity<RenewalInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetIndividualMembershipRenewalInfo.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression; an exception from either
                // skips the Save below.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetIndividualMembershipRenewalInfo.DoProcess()..Trying to save to session (if any)..");
                // Persists the state provider created for this call; it is the last step before
                // the response is built.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The stopwatch is never stopped; ElapsedMilliseconds is read while it is still
                // running, at the moment the response is built.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // Builds the log text from ShortMessage, the same text sent back in the error
                // response.
                string errorMessage = $@"Exception occured while executing GetIndividualMembershipRenewalInfo service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // The full message, including the inner exception's text, is both logged at error
                // level and returned to the client.
                string errorMessage = $@"Runtime exception occured while executing GetIndividualMembershipRenewalInfo service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetIndividualMembershipRenewalInfo service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // Anything else is logged at error level and converted by ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Removes the operation name after success or failure alike.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with the body deserialized as GetLegendIconsInput.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetLegendIcons", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetLegendIcons(string GetLegendIconsInput)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // The same request-items key is used by every operation, and each one clears it in
                // its own finally block.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetLegendIcons";
                _logger.Debug("{0}In 'GetLegendIcons' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetLegendIcons");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetLegendIcons");

                //Get the request content
                _logger.Trace("Reading request content..");
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The source format comes from the Content-Type header of this request.
                GetLegendIconsInput operationInput = inputFromRequest.ToBusinessEntity<GetLegendIconsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetLegendIcons.DoProcess()..and serialize the response");
                // The legend icons operation manager from the factory produces the entity that is
                // serialized here.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetLegendIcons.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Converts whole milliseconds to seconds, for example 42 ms to 0.042.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // Business failures keep their short message for both the log text and the client.
                string errorMessage = $@"Exception occured while executing GetLegendIcons service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // Runtime failures are logged at error level with the operation name in the text.
                string errorMessage = $@"Runtime exception occured while executing GetLegendIcons service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetLegendIcons service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // Other exceptions are turned into a data service exception by ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Clears the per-request operation name.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with the body deserialized as GetMeetingCalendarInput.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetMeetingCalendar", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetMeetingCalendar(string GetMeetingCalendarInput)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // Records the running operation's name for the rest of this request.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingCalendar";
                _logger.Debug("{0}In 'GetMeetingCalendar' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingCalendar");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingCalendar");

                //Get the request content
                _logger.Trace("Reading request content..");
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialization uses the format chosen from the request's Content-Type header.
                GetMeetingCalendarInput operationInput = inputFromRequest.ToBusinessEntity<GetMeetingCalendarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetMeetingCalendar.DoProcess()..and serialize the response");
                // The calendar result is serialized in the format from GetOutputFormat, which may
                // differ from the input format.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetMeetingCalendar.DoProcess()..Trying to save to session (if any)..");
                // Saves state for this call only after serialization has succeeded.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Returns the serialized output along with elapsed seconds as a double.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // Uses the short message in both the log and the client error.
                string errorMessage = $@"Exception occured while executing GetMeetingCalendar service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // The runtime error message names GetMeetingCalendar and carries the inner
                // exception text.
                string errorMessage = $@"Runtime exception occured while executing GetMeetingCalendar service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetMeetingCalendar service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // ExceptionManager converts failures of any other type.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Always removes the operation-name entry from the request items.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with the body deserialized as GetMeetingDetailInput.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "GetMeetingDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        public String GetMeetingDetail(string GetMeetingDetailInput)
        {
            string output = string.Empty;
            try
            {
                //Transcation Start Time
                Stopwatch swCostCalc = new Stopwatch();
                swCostCalc.Start();

                // Sets the operation name under the shared key, which the finally block below
                // removes.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingDetail";
                _logger.Debug("{0}In 'GetMeetingDetail' Service Operation{0}=============================", Environment.NewLine);
                // Check API floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingDetail");
                //Dynamically get the service operator to run
                IServiceOperationManager serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingDetail");

                //Get the request content
                _logger.Trace("Reading request content..");
                string inputFromRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(inputFromRequest);

                //Trying to deserialize back to the BusinessEntity
                _logger.Trace("Trying to deserialize the entity sent..");
                // Parses the meeting detail input from the raw body, in the format given by the
                // Content-Type header.
                GetMeetingDetailInput operationInput = inputFromRequest.ToBusinessEntity<GetMeetingDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetMeetingDetail.DoProcess()..and serialize the response");
                // The meeting detail result from the manager is serialized in the response format.
                output = serviceOpManager.DoProcess(stateMgr, operationInput).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetMeetingDetail.DoProcess()..Trying to save to session (if any)..");
                // Skipped if processing or serialization throws, so a failed call saves no state.
                stateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Elapsed time is converted to seconds, for example 2048 ms to 2.048.
                return ReturnResponseForServiceOperations(output, swCostCalc.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException ex)
            {
                // The client receives only ShortMessage, matching the log text.
                string errorMessage = $@"Exception occured while executing GetMeetingDetail service operation: {ex.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, ex);
                //Don't throw BusinessException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException runtimeException)
            {
                // Logged at error level, and the same full text goes back in the 400 response.
                string errorMessage = $@"Runtime exception occured while executing GetMeetingDetail service operation: {runtimeException.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, runtimeException);
                //Don't throw RuntimeException....return ErrorMessage
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", runtimeException);
            }
            catch (Exception exp)
            {
                string errorMessage = $@"Runtime exception occured while executing GetMeetingDetail service operation: {exp.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exp);
                // Exceptions of any other type are mapped by ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Runs on every exit path, so the operation name never outlives this call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
