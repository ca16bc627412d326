/*
 * Exposes seven POST service operations on this partial data service, and each one hands its work
 * to a manager that is looked up by the operation's name. Every operation runs the same steps in
 * the same order. It records the operation name in the request's Items, checks the API floor
 * version, then reads and logs the raw request body. It deserializes the body into a DataModel
 * input type, runs the manager's DoProcess with a fresh state object, serializes the result, saves
 * the state and returns the text with the elapsed seconds. Failures are logged and rethrown as
 * DataServiceException, and in every case the finally block removes the name key.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Net;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA;
using DataModel = Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>  
    {    
        		/// <summary>
        		/// Maps POST requests on the GetOnlineReportGenerateUrl path to this method. With
        		/// the Bare body style the body arrives unwrapped. The method reads it from the raw
        		/// request message and deserializes it as GetOnlineReportGenerateUrlInput.
        		/// </summary>
        		[WebInvoke(Method = "POST", UriTemplate = "GetOnlineReportGenerateUrl", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetOnlineReportGenerateUrl(string GetOnlineReportGenerateUrlInput)
        {
            // Holds the serialized result text, which is filled only after DoProcess and Serialize
            // have both returned.
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                // Timing starts before the version check, so the reported duration covers
                // checking, logging, deserialization, processing, serialization and the state
                // save.
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Stores the operation name under PersonifyServiceOperationNameKey in the
                // per-request Items collection. The finally block removes it after a return and
                // after each rethrow from the catch blocks.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetOnlineReportGenerateUrl";

                _logger.Debug("{0}In 'GetOnlineReportGenerateUrl' Service Operation{0}=============================", Environment.NewLine);

                // Runs before any request content is read. If it throws, nothing is deserialized
                // or processed, and the exception goes through the catch blocks below according to
                // its type.
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetOnlineReportGenerateUrl", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                // The manager is chosen by this name string alone, so it has to stay in step with
                // the UriTemplate and the other name literals in this method.
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetOnlineReportGenerateUrl");
                _logger.Trace("Reading request content..");
                // Reads the whole request message as text, and that one string is both logged and
                // deserialized.
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The body is logged before deserialization, so a body that fails to parse is
                // still recorded.
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The request's Content-Type header selects the input format through
                // GetSourceFormatting before the text is turned into a
                // GetOnlineReportGenerateUrlInput.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.GetOnlineReportGenerateUrlInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state object is created for each call. DoProcess receives it together with
                // the input, and it is saved only once the response text exists.
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetOnlineReportGenerateUrl.DoProcess()..and serialize the response");
                // GetOutputFormat picks the response format. The result of DoProcess is serialized
                // straight away, so if Serialize throws, state.Save() is skipped.
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetOnlineReportGenerateUrl.DoProcess()..Trying to save to session (if any)..");
                // Because saving comes after processing and serialization, nothing is saved for
                // this call if either of them throws.
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The elapsed milliseconds are divided by 1000.0 to give seconds as a double. For
                // example, 1250 ms gives 1.25, whereas dividing the long by the integer 1000 would
                // give 1.
                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                // Only the ShortMessage goes into the log text for business failures. The catch
                // for Exception must stay after this one and the RuntimeException catch, because
                // C# rejects a catch that an earlier, broader catch already covers.
                var exceptionMessage = string.Format("Exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", bex.ShortMessage);
                // Business failures are logged at debug level, unlike the error level used in the
                // two later catch blocks.
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // Answers with HTTP 400, error code PersonifyError and the short message as the
                // text the client sees. US-EN is passed as the message language, and the original
                // exception is kept as the inner exception.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                // Runtime failures put the exception's full Message into the text, which names the
                // operation.
                var exceptionMessage = string.Format("Runtime exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // Also answers with 400, but with code PersonifyRuntimeError, and the formatted
                // text, operation name included, becomes the client message.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                // Handles any exception that is neither a BusinessException nor a
                // RuntimeException, whichever step raised it.
                var exceptionMessage = string.Format("Runtime exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                // Here ExceptionManager builds the DataServiceException, so the status code and
                // message are not fixed at 400 as in the catches above.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after the return value is computed or after a catch rethrows, so the key is
                // cleared whether the call returns or throws.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetPageContentSuggested, whose body is deserialized as
		/// GetPageContentSuggestedInput. Its steps match GetOnlineReportGenerateUrl, so a change to
		/// the shared sequence has to be repeated in every operation here.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetPageContentSuggested", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetPageContentSuggested(string GetPageContentSuggestedInput)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // The name is set before the version check, so it is already in Items while that
                // check runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPageContentSuggested";

                _logger.Debug("{0}In 'GetPageContentSuggested' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetPageContentSuggested", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPageContentSuggested");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Besides the name literals, the type argument here is the only thing that differs
                // from the other operations in this file.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.GetPageContentSuggestedInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetPageContentSuggested.DoProcess()..and serialize the response");
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetPageContentSuggested.DoProcess()..Trying to save to session (if any)..");
                // The state is saved after serialization, the same order the other operations in
                // this file keep.
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetPageContentSuggested service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // The client gets only ShortMessage, while the whole exception stays in the debug
                // log and as the inner exception.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPageContentSuggested service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPageContentSuggested service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetPaymentAmountBasedonOrderLines, whose body is deserialized as
		/// OrderNumberParam rather than a type named after the operation.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetPaymentAmountBasedonOrderLines", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetPaymentAmountBasedonOrderLines(string OrderNumberParam)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPaymentAmountBasedonOrderLines";

                _logger.Debug("{0}In 'GetPaymentAmountBasedonOrderLines' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetPaymentAmountBasedonOrderLines", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPaymentAmountBasedonOrderLines");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is turned into an OrderNumberParam, using the format that the request's
                // Content-Type maps to.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.OrderNumberParam>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetPaymentAmountBasedonOrderLines.DoProcess()..and serialize the response");
                // DoProcess returns the manager's result, and Serialize turns it into the text the
                // client receives, in the format from GetOutputFormat.
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetPaymentAmountBasedonOrderLines.DoProcess()..Trying to save to session (if any)..");
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // As a duration example, a call that takes 40 ms reports 0.04 seconds.
                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // A RuntimeException maps to 400 with PersonifyRuntimeError, the same as in every
                // other operation here.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPaymentAmountBasedonOrderLines service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                // Any other exception is converted by ExceptionManager after being logged at error
                // level.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetPaymentType, whose body is deserialized as GetPaymentTypeInput and run
		/// through the shared sequence.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetPaymentType", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetPaymentType(string GetPaymentTypeInput)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Items holds one name at a time under this key, and it is removed in finally.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPaymentType";

                _logger.Debug("{0}In 'GetPaymentType' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetPaymentType", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPaymentType");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type is GetPaymentTypeInput, and its format is chosen from the
                // request's Content-Type.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.GetPaymentTypeInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetPaymentType.DoProcess()..and serialize the response");
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetPaymentType.DoProcess()..Trying to save to session (if any)..");
                // Saving happens only on the success path, after the response text is ready.
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetPaymentType service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // The code is PersonifyError with ShortMessage, and the status is 400 Bad Request.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPaymentType service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPaymentType service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                // The catch-all stays last, so BusinessException and RuntimeException keep their
                // own handling.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetPayPalServerCredentials, whose body is deserialized as
		/// GetPayPalServerCredentialsInput.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetPayPalServerCredentials", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetPayPalServerCredentials(string GetPayPalServerCredentialsInput)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPayPalServerCredentials";

                _logger.Debug("{0}In 'GetPayPalServerCredentials' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetPayPalServerCredentials", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPayPalServerCredentials");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The raw request text is logged through LogServiceOperationRequest before it is
                // parsed, exactly as in the other operations.
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into GetPayPalServerCredentialsInput, using the format chosen
                // by GetSourceFormatting.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.GetPayPalServerCredentialsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetPayPalServerCredentials.DoProcess()..and serialize the response");
                // The response is built by serializing what the manager's DoProcess returns for
                // this input and state.
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetPayPalServerCredentials.DoProcess()..Trying to save to session (if any)..");
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetPayPalServerCredentials service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                // A business failure ends the call with a 400 response carrying ShortMessage.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPayPalServerCredentials service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPayPalServerCredentials service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                // ExceptionManager builds the exception thrown for all remaining failure types.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetPrimaryAddresses, whose body is deserialized as
		/// CustomerPrimaryAddressesInput, a type named after neither the method nor the route.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetPrimaryAddresses", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetPrimaryAddresses(string CustomerPrimaryAddressesInput)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetPrimaryAddresses";

                _logger.Debug("{0}In 'GetPrimaryAddresses' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetPrimaryAddresses", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetPrimaryAddresses");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into CustomerPrimaryAddressesInput, in the format that the
                // request's Content-Type selects.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.CustomerPrimaryAddressesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetPrimaryAddresses.DoProcess()..and serialize the response");
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetPrimaryAddresses.DoProcess()..Trying to save to session (if any)..");
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Returns the serialized text through ReturnResponseForServiceOperations, along
                // with the seconds since the stopwatch started.
                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetPrimaryAddresses service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPrimaryAddresses service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // The runtime error message includes the operation name, so the client can tell
                // which call failed.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetPrimaryAddresses service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name from Items after either outcome.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
		/// <summary>
		/// POST endpoint GetProductListing, whose body is deserialized as ProductListingInput and
		/// handled by the manager registered under the name GetProductListing.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetProductListing", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetProductListing(string ProductListingInput)
        {
            var serviceOperationResponseContentType = String.Empty;

            try
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetProductListing";

                _logger.Debug("{0}In 'GetProductListing' Service Operation{0}=============================", Environment.NewLine);

                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetProductListing", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.Web);
                // This looks up the manager for GetProductListing by name, so the literal must
                // match the route.
                var PersonifyServiceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetProductListing");
                _logger.Trace("Reading request content..");
                var serviceOperationRequestContentType = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                this.LogServiceOperationRequest(serviceOperationRequestContentType);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is parsed into ProductListingInput, in the format chosen from the
                // request's Content-Type.
                var deserializedServiceOperationInstance = serviceOperationRequestContentType.ToBusinessEntity<DataModel.ProductListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var state = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetProductListing.DoProcess()..and serialize the response");
                serviceOperationResponseContentType = (PersonifyServiceOperationInstance.DoProcess(state, deserializedServiceOperationInstance)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetProductListing.DoProcess()..Trying to save to session (if any)..");
                // Saving comes last on the success path, so a failure in DoProcess or Serialize
                // leaves nothing saved.
                state.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceOperationResponseContentType, stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException bex)
            {
                var exceptionMessage = string.Format("Exception occured while executing GetProductListing service operation: {0}", bex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, bex);
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", bex.ShortMessage, "US-EN", bex);
            }
            catch (RuntimeException rex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetProductListing service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rex);
                // Gives status 400 with PersonifyRuntimeError and the message naming
                // GetProductListing.
                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rex);
            }
            catch (Exception ex)
            {
                var exceptionMessage = string.Format("Runtime exception occured while executing GetProductListing service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);
                // Logs at error level, then throws the exception that ExceptionManager builds from
                // the original.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the key set at the start of the call, on success and on failure alike.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
    }
}
