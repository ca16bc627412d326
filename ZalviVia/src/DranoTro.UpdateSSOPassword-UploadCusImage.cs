/*
 * Exposes three POST operations on a WCF Data Service, and each runs the same pipeline. It records
 * the operation name in the per-request items, checks the API floor version, gets a processor from
 * the factory by name, then reads and logs the raw request body. It parses the body into the
 * operation's input type using the request's content type, runs the processor with a fresh state
 * provider, serializes the result, saves state and returns the result with the elapsed time.
 * Failures are sorted into business, runtime and other exceptions, logged, and rethrown as
 * DataServiceException, and the operation name is always cleared from the request items on the way
 * out.
 */
using System;
using Personify.Logging;
using System.Data.Entity;
using System.Data.Services;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Diagnostics;

// For Personify Application code
using ZalviVia;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Serialization;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Factories;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        #region Static Fields

        /// <summary>
        /// These static loggers are shared by all service instances; _logger records the
        /// step-by-step debug and trace messages, while the ServiceOperations logger records the
        /// failures in the catch blocks.
        /// </summary>
        private static Personify.Logging.Logger _logger = Personify.Logging.LogManager.GetCurrentClassLogger();
        private static Personify.Logging.Logger _loggerRequestResponseEntities = Personify.Logging.LogManager.GetLogger("Personify.DataServices.RequestResponse.Entities");
        private static Personify.Logging.Logger _loggerRequestResponseServiceOperations = Personify.Logging.LogManager.GetLogger("Personify.DataServices.RequestResponse.ServiceOperations");

        #endregion Static Fields


        #region Service Operations

        /// <summary>
        /// POST to UpdateSSOPassword with a bare, unwrapped body; the body text is read from the
        /// raw request message below, and the serialized result is returned as a single string
        /// result.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "UpdateSSOPassword", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string UpdateSSOPassword(string UpdateSSOPasswordInput)
        {
            string responseData = string.Empty;
            // The outer try exists only for its finally, so the operation name is removed from the
            // request items even when a catch block below rethrows.
            try
            {

                Stopwatch stopWatch;
                IServiceOperationManager operationMgr;
                string requestContent;
                UpdateSSOPasswordInput operationTypeInput;
                IBocStateProvider stateMgr;
                try
                {
                    stopWatch = new Stopwatch();
                    // Started before any other work, so the reported time covers the version
                    // check, deserialization, processing, serialization and Save.
                    stopWatch.Start();
                    // Stored under PersonifyServiceOperationNameKey in the request-scoped items so
                    // code called later in this request can read which operation is running; the
                    // finally block removes it.
                    System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOPassword";
                    _logger.Debug("{0}In 'UpdateSSOPassword' Service Operation{0}=============================", Environment.NewLine);

                    // Runs before the body is read, so if the version check throws, nothing is
                    // deserialized or processed and the exception goes to the catch blocks below.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateSSOPassword", Utils.ServiceNameType.APIOperation);
                    // The processor is looked up by the same operation name string used for the
                    // item value and the version check.
                    operationMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOPassword");
                    _logger.Trace("Reading request content..");
                    // The body is taken as text from the current WCF request message and logged
                    // before deserialization, so input that fails to parse is still recorded.
                    requestContent = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContent);
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The request's Content-Type header is passed to GetSourceFormatting to choose
                    // how the text is parsed into UpdateSSOPasswordInput.
                    operationTypeInput = requestContent.ToBusinessEntity<UpdateSSOPasswordInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    // A new state provider is created for each call; the same instance is passed
                    // to DoProcess and then saved, so both steps must use this one object.
                    stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOPassword.DoProcess()..and serialize the response");
                    // Processing and serialization happen in one expression; if either throws,
                    // Save on the next lines is skipped and the state is not saved.
                    responseData = operationMgr.DoProcess(stateMgr, operationTypeInput).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateSSOPassword.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // ElapsedMilliseconds is a long, so dividing by 1000.0 yields fractional
                    // seconds: 1234 ms becomes 1.234, where dividing by 1000 would give 1.
                    return ReturnResponseForServiceOperations(responseData, stopWatch.ElapsedMilliseconds / 1000.0);
                }
                catch (Personify.DataServices.Common.Exceptions.BusinessException businessEx)
                {
                    // Business failures are logged at debug level, and the client receives only
                    // the ShortMessage, with status 400 and the error code PersonifyError.
                    string responseMessage = string.Format("Exception occured while executing UpdateSSOPassword service operation: {0}", businessEx.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(responseMessage, businessEx);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    // Runtime failures are logged as errors, and the client receives the full
                    // formatted message, including rex.Message, with status 400 and the code
                    // PersonifyRuntimeError.
                    string responseMessage = string.Format("Runtime exception occured while executing UpdateSSOPassword service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, rex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", responseMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    // The general catch comes last so the two specific types above are matched
                    // first; any other exception is logged and converted by
                    // ExceptionManager.CreateDataServiceException.
                    string responseMessage = string.Format("Runtime exception occured while executing UpdateSSOPassword service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, ex);
                    throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
                }


            }
            finally
            {
                // Runs on return and on every rethrow, so the name cannot linger in the items for
                // the rest of the request.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Same pipeline as UpdateSSOPassword, bound to POST UpdateSSOUsername; the body is parsed
        /// into UpdateSSOUsernameInput, and the factory is asked for the UpdateSSOUsername
        /// processor.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "UpdateSSOUsername", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string UpdateSSOUsername(string UpdateSSOUsernameInput)
        {
            string responseData = string.Empty;
            try
            {

                Stopwatch stopWatch;
                IServiceOperationManager operationMgr;
                string requestContent;
                UpdateSSOUsernameInput operationTypeInput;
                IBocStateProvider stateMgr;
                try
                {
                    stopWatch = new Stopwatch();
                    stopWatch.Start();
                    // The item value, the version check name and the factory key all use the same
                    // operation name string, so they change together.
                    System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOUsername";
                    _logger.Debug("{0}In 'UpdateSSOUsername' Service Operation{0}=============================", Environment.NewLine);

                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateSSOUsername", Utils.ServiceNameType.APIOperation);
                    operationMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOUsername");
                    _logger.Trace("Reading request content..");
                    requestContent = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContent);
                    _logger.Trace("Trying to deserialize the entity sent..");
                    operationTypeInput = requestContent.ToBusinessEntity<UpdateSSOUsernameInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOUsername.DoProcess()..and serialize the response");
                    responseData = operationMgr.DoProcess(stateMgr, operationTypeInput).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateSSOUsername.DoProcess()..Trying to save to session (if any)..");
                    // Reached only when DoProcess and serialization have both succeeded.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    return ReturnResponseForServiceOperations(responseData, stopWatch.ElapsedMilliseconds / 1000.0);
                }
                catch (Personify.DataServices.Common.Exceptions.BusinessException businessEx)
                {
                    string responseMessage = string.Format("Exception occured while executing UpdateSSOUsername service operation: {0}", businessEx.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(responseMessage, businessEx);
                    // As in the other operations, only ShortMessage reaches the client here, while
                    // the full exception goes to the debug log.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    string responseMessage = string.Format("Runtime exception occured while executing UpdateSSOUsername service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, rex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", responseMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    string responseMessage = string.Format("Runtime exception occured while executing UpdateSSOUsername service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, ex);
                    throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
                }


            }
            finally
            {
                // Clears the name whether the method returns or throws.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Same pipeline again, bound to POST UploadCusImage, which parses the body into
        /// UploadCusImageInput and runs the UploadCusImage processor.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "UploadCusImage", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string UploadCusImage(string UploadCusImageInput)
        {
            string responseData = string.Empty;
            try
            {

                Stopwatch stopWatch;
                IServiceOperationManager operationMgr;
                string requestContent;
                UploadCusImageInput operationTypeInput;
                IBocStateProvider stateMgr;
                try
                {
                    stopWatch = new Stopwatch();
                    stopWatch.Start();
                    System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UploadCusImage";
                    _logger.Debug("{0}In 'UploadCusImage' Service Operation{0}=============================", Environment.NewLine);

                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "UploadCusImage", Utils.ServiceNameType.APIOperation);
                    operationMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UploadCusImage");
                    _logger.Trace("Reading request content..");
                    requestContent = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContent);
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The upload input is parsed with the same Content-Type-driven formatting as
                    // the other operations.
                    operationTypeInput = requestContent.ToBusinessEntity<UploadCusImageInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UploadCusImage.DoProcess()..and serialize the response");
                    responseData = operationMgr.DoProcess(stateMgr, operationTypeInput).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UploadCusImage.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // The returned time is in seconds, read from the still-running stopwatch after
                    // Save has completed.
                    return ReturnResponseForServiceOperations(responseData, stopWatch.ElapsedMilliseconds / 1000.0);
                }
                catch (Personify.DataServices.Common.Exceptions.BusinessException businessEx)
                {
                    string responseMessage = string.Format("Exception occured while executing UploadCusImage service operation: {0}", businessEx.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(responseMessage, businessEx);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", businessEx.ShortMessage, "US-EN", businessEx);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    string responseMessage = string.Format("Runtime exception occured while executing UploadCusImage service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, rex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", responseMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    string responseMessage = string.Format("Runtime exception occured while executing UploadCusImage service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(responseMessage, ex);
                    // Exceptions of any other type end here, after the business and runtime types
                    // have been matched above.
                    throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
                }


            }
            finally
            {
                // Removes the operation name whether the upload returns or throws.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion Service Operations

    }
}
