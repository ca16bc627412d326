/*
 * Exposes seven POST service operations on a data service built over the PersonifyEntitiesOBNORA
 * model, and all seven follow one fixed pipeline. Each call tags the current HTTP request with the
 * operation name, checks the API floor version, and gets an operation manager from a factory keyed
 * by that same name. It then re-reads the raw request message, logs it, and deserializes it into
 * the operation's typed input according to the request content type. The manager's DoProcess runs
 * with a fresh state provider, the output is serialized in the requested format, the provider is
 * saved, and the text is returned with the elapsed time in seconds. Failures are logged and
 * rethrown as DataServiceException, and the name tag is removed from the request items on every
 * exit.
 */
namespace ZalviVia.OBNORA
{
    using System;
    using System.Data.Services;
    using System.Data.Services.Common;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Web;
    using Personify.DataServices.Common.Exceptions;
    using Personify.DataServices.Common.Factories;
    using Personify.DataServices.Common.Helpers;
    using Personify.DataServices.Common.Interfaces;
    using Personify.DataServices.EF.Model.OBNORA.DataModel;
    using Personify.DataServices.Serialization;
    using Personify.Logging;
    using Personify.Persistence;

    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        /// <summary>
        /// Handles the GetFeaturedCategory POST with a bare body. The string parameter is never
        /// read; the input is rebuilt by re-reading the request message inside the try.
        /// </summary>
        [SingleResult]
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetFeaturedCategory", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        public string GetFeaturedCategory(string GetFeaturedCategoryInput)
        {
            // Only the value assigned from DoProcess is ever returned. Every failure leaves by a
            // throw, so this empty default never reaches a caller.
            var result = string.Empty;

            // All steps share one try, from timing through saving. A failed version check, a
            // failed factory lookup or bad input therefore reaches the same catch clauses, and the
            // finally clears the request item.
            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // The watch is never stopped. ElapsedMilliseconds is read while it runs, at the
                // return, so the reported time covers the version check, request reading,
                // DoProcess, serialization and the save.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetFeaturedCategory";
                // Both {0} placeholders take Environment.NewLine, so the banner sits between line
                // breaks in the debug log.
                _logger.Debug("{0}In 'GetFeaturedCategory' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetFeaturedCategory", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetFeaturedCategory");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                // The body is taken from the WCF OperationContext message, not from the method
                // parameter. The text is kept in one string so that logging and deserialization
                // see the same content.
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The request is logged before it is deserialized, so a body that fails to parse
                // is still recorded.
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The HTTP Content-Type header chooses the source formatting for parsing. If
                // parsing throws, the failure goes through the catch clauses below like any other
                // error.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.GetFeaturedCategoryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state provider is made for every call. DoProcess works with it, and Save
                // persists it afterwards.
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetFeaturedCategory.DoProcess()..and serialize the response");
                // The DoProcess output is serialized at once with GetOutputFormat, so result
                // already holds the text sent back to the consumer.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                // Save is reached only when DoProcess and serialization have both succeeded. If
                // either throws, this state provider is never saved.
                _logger.Trace("Executed GetFeaturedCategory.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // Dividing by 1000.0 keeps the fraction: 1250 ms becomes 1.25 seconds. Dividing
                // the long by the integer 1000 would give 1.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                // For business errors, ShortMessage is used both in the log text and, below, as
                // the message the client sees.
                var msg = string.Format("Exception occured while executing GetFeaturedCategory service operation: {0}", bex.ShortMessage);
                // Business errors are logged at debug level, while the runtime and general cases
                // below use error level.
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Returns status 400 with code "PersonifyError". The client sees only
                // ShortMessage, and the original exception rides along as the inner exception.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                // This message starts with the operation name. Unlike the business case, the whole
                // formatted text is sent to the client.
                var msg = string.Format("Runtime exception occured while executing GetFeaturedCategory service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // Returns status 400 again, but with code "PersonifyRuntimeError", so clients can
                // tell runtime failures from business failures by the code.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                // Catches every exception not matched by the two clauses above. C# requires this
                // general clause to come after the more specific ones.
                var msg = string.Format("Runtime exception occured while executing GetFeaturedCategory service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Status code and error shape are left to ExceptionManager here, not fixed at 400
                // as in the two clauses above.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after the return value is computed and after every rethrow, so the
                // operation name never stays in the request items.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as GetFeaturedCategory. Only the operation name and the input type
        /// GetFeaturedProductInput differ, so any change to the pipeline must be copied into each
        /// of the seven methods.
        /// </summary>
        [SingleResult]
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetFeaturedProduct", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        public string GetFeaturedProduct(string GetFeaturedProductInput)
        {
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // Timing starts as the first step inside the try, before the request is tagged.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetFeaturedProduct";
                // The item tag above, the version check and the factory lookup below each hold
                // their own copy of the "GetFeaturedProduct" literal. Renaming the operation means
                // changing every copy.
                _logger.Debug("{0}In 'GetFeaturedProduct' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetFeaturedProduct", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetFeaturedProduct");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                // The request message is read again here, so the unused string parameter has no
                // effect on what gets processed.
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized as GetFeaturedProductInput. This type shares its name
                // with the parameter, but the parameter's value is ignored.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.GetFeaturedProductInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetFeaturedProduct.DoProcess()..and serialize the response");
                // DoProcess gets the state provider first and the typed input second. Its result
                // is serialized before anything is saved.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetFeaturedProduct.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                // By this point serialization has already produced the response text, so a failure
                // inside Save still discards that text and reports an error.
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // The elapsed seconds passed here are measured up to this call and include the
                // save above.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetFeaturedProduct service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Uses the same 400 "PersonifyError" mapping as the other operations, so clients
                // get one error contract for business failures across operations.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetFeaturedProduct service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // Passes the full msg, prefixed with "GetFeaturedProduct", as the client-facing
                // message.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetFeaturedProduct service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Any exception type not handled above ends up here, including failures from the
                // version check or the factory.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removing the key is harmless even if the method failed before the key was set.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// In this method SingleResult comes before WebInvoke. Attribute order has no effect, and
        /// both are present on every operation in this class.
        /// </summary>
        [SingleResult]
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetGroupPurchaseSummary", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        public string GetGroupPurchaseSummary(string GetGroupPurchaseSummaryInput)
        {
            // Same empty default as the other operations; the method either returns the DoProcess
            // text or throws.
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetGroupPurchaseSummary";
                _logger.Debug("{0}In 'GetGroupPurchaseSummary' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetGroupPurchaseSummary", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetGroupPurchaseSummary");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                // Reads the body once as text; the parsing below works from this string, not from
                // a fresh read of the request.
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // GetGroupPurchaseSummaryInput is the target type, and the format again comes from
                // the request Content-Type.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.GetGroupPurchaseSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetGroupPurchaseSummary.DoProcess()..and serialize the response");
                // DoProcess and serialization happen in one expression, so a serialization failure
                // also leaves result unassigned.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetGroupPurchaseSummary.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // The returned string is built by ReturnResponseForServiceOperations from the
                // serialized result and the duration in seconds.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetGroupPurchaseSummary service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Business failures map to 400 with ShortMessage, and the full exception is kept
                // only as the inner exception.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetGroupPurchaseSummary service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // Runtime failures keep the operation name in the client message.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetGroupPurchaseSummary service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the "GetGroupPurchaseSummary" tag set at the start of the try.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Reuses the OrderLine model type as its input, not a dedicated input type, and its unused
        /// parameter is named OrderLine.
        /// </summary>
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetHotelReservationURL", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetHotelReservationURL(string OrderLine)
        {
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // Timing begins here, so the reported duration includes the OrderLine
                // deserialization below.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetHotelReservationURL";
                _logger.Debug("{0}In 'GetHotelReservationURL' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetHotelReservationURL", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetHotelReservationURL");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logged before parsing, so a malformed OrderLine body still appears in the
                // request log.
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized into an OrderLine entity, and the factory manager for
                // "GetHotelReservationURL" receives that entity as its input.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.OrderLine>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetHotelReservationURL.DoProcess()..and serialize the response");
                // Whatever DoProcess returns for the order line is serialized as-is in the output
                // format the request asks for.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetHotelReservationURL.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // The duration is a double in seconds, for example 40 ms gives 0.04.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetHotelReservationURL service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Code "PersonifyError" with ShortMessage, the same as every other operation.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetHotelReservationURL service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetHotelReservationURL service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Cleanup of the request tag, which runs whether the URL was produced or an
                // exception was rethrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Takes its input as a RenewalInput, a type whose name does not repeat the operation name.
        /// </summary>
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetIndividualMembershipRenewalInfo", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetIndividualMembershipRenewalInfo(string RenewalInput)
        {
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // Starts the duration measurement returned with the renewal info.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetIndividualMembershipRenewalInfo";
                _logger.Debug("{0}In 'GetIndividualMembershipRenewalInfo' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetIndividualMembershipRenewalInfo", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetIndividualMembershipRenewalInfo");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                // As elsewhere, the content comes from the WCF request message, and the
                // RenewalInput parameter is not used.
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Parses the body into RenewalInput using the formatting derived from the request
                // Content-Type.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.RenewalInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetIndividualMembershipRenewalInfo.DoProcess()..and serialize the response");
                // The manager found under "GetIndividualMembershipRenewalInfo" processes the
                // renewal input with the new state provider.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetIndividualMembershipRenewalInfo.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // Only reached after the state provider has been saved.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetIndividualMembershipRenewalInfo service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Business rule failures in the renewal lookup surface as 400 "PersonifyError"
                // carrying ShortMessage.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetIndividualMembershipRenewalInfo service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetIndividualMembershipRenewalInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Delegates the mapping of unexpected failures to ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline, with GetLegendIconsInput as the typed input.
        /// </summary>
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetLegendIcons", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetLegendIcons(string GetLegendIconsInput)
        {
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // The stopwatch is local to each call, so concurrent requests do not share
                // timings.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetLegendIcons";
                _logger.Debug("{0}In 'GetLegendIcons' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetLegendIcons", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetLegendIcons");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserializes GetLegendIconsInput from the logged request string.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.GetLegendIconsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetLegendIcons.DoProcess()..and serialize the response");
                // The serialized icon result becomes the response text.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetLegendIcons.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // Wraps the response with the elapsed seconds.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetLegendIcons service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Same 400 business error mapping.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetLegendIcons service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetLegendIcons service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the "GetLegendIcons" tag on every exit.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Last operation in this part of the class; it maps GetMeetingCalendarInput through the
        /// manager registered as "GetMeetingCalendar".
        /// </summary>
        [SingleResult]
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "GetMeetingCalendar", Method = "POST", BodyStyle = System.ServiceModel.Web.WebMessageBodyStyle.Bare)]
        public string GetMeetingCalendar(string GetMeetingCalendarInput)
        {
            var result = string.Empty;

            try
            {
                // Create and start a Stopwatch.
                Stopwatch stopWatch = new Stopwatch();
                // Measures this call only, from inside the try up to the return.
                stopWatch.Start();

                //to track the name of the service operation being executed
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingCalendar";
                _logger.Debug("{0}In 'GetMeetingCalendar' Service Operation{0}=============================", Environment.NewLine);

                //Check whether the Personify API floor version is compitable with the deployed assemblies
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingCalendar", Utils.ServiceNameType.CSL);

                //get the instance of service operation manager
                IServiceOperationManager soperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingCalendar");

                //read the request content as a string so that it can be logged
                _logger.Trace("Reading request content..");
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestString);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Parses the body into GetMeetingCalendarInput according to the Content-Type.
                var soInputObject = requestString.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.GetMeetingCalendarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));


                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider BocStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMeetingCalendar.DoProcess()..and serialize the response");
                // The calendar result is serialized in the requested output format before the
                // state is saved.
                result = soperation.DoProcess(BocStateMgr, soInputObject).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMeetingCalendar.DoProcess()..Trying to save to session (if any)..");

                //persist the state manager instance
                BocStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");       

                // Returns the wrapped calendar text along with the duration in seconds.
                return ReturnResponseForServiceOperations(result, (stopWatch.ElapsedMilliseconds / 1000.0));
            }
            catch (BusinessException bex)
            {
                var msg = string.Format("Exception occured while executing GetMeetingCalendar service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bex);

                // Business failures give 400 "PersonifyError" with ShortMessage.
                throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException re)
            {               
                var msg = string.Format("Runtime exception occured while executing GetMeetingCalendar service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // Runtime failures give 400 "PersonifyRuntimeError" with a message that names
                // GetMeetingCalendar.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing GetMeetingCalendar service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation tag, ending the per-request tracking started at the top of
                // the try.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    }
}
