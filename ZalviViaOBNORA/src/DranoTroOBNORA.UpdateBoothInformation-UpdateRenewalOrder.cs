/*
 * Seven POST service operations on a WCF data service class share one request pipeline and differ
 * only in the operation name and the input type they deserialize. Each call stores its name in the
 * per-request HttpContext items and checks the API floor version. It then resolves a manager by
 * that name, reads the raw request body and deserializes it by content type. A fresh state
 * provider is passed to the manager's DoProcess, the result is serialized, the state is saved and
 * a timed response is returned. Failures are logged and rethrown as DataServiceException, and a
 * finally block clears the stored name on every path.
 */
using System;
using System.Data.Services;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Serialization;

using Personify.Persistence;
using System.Diagnostics;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.OBNORA.DataModel;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {

        #region Service Operation calls

        /// <summary>
        /// Method to UpdateBoothInformation
        /// </summary>
        /// <param name="UpdateBoothInfoInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateBoothInformation", Method = "POST")]
        [SingleResult]
        public string UpdateBoothInformation(string UpdateBoothInfoInput)
        {
            // The outer try exists only to pair with the finally below, so the operation name
            // stored in the request items is removed both when the inner block returns and when
            // one of its catch clauses rethrows.
            try  
            {
               // Starting value only; it is always overwritten by the serialized DoProcess result
               // before it is read.
               var result = string.Empty;
                // The inner try covers the whole pipeline, so an exception from the version check,
                // body reading, deserialization, processing, serialization or Save reaches one of
                // the three catch clauses below.
                try
                {
                    // The stopwatch starts before any other step, so the reported time covers the
                    // version check through the state save. ElapsedMilliseconds is read as an
                    // argument before ReturnResponseForServiceOperations runs, so the response
                    // wrapping itself is not counted.
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateBoothInformation";
                    // The operation name was stored in the request items just above. From there
                    // until the finally block it can be read through HttpContext.Current.Items by
                    // anything running in this request.
                    _logger.Debug("{0}In 'UpdateBoothInformation' Service Operation{0}=============================", Environment.NewLine);

                    // This check runs before the manager is created or the body is read, so any
                    // exception it throws skips deserialization and processing entirely and goes
                    // straight to the catch clauses.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateBoothInformation", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateBoothInformation");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    // The body is taken from the current WCF request message, not from the
                    // method's string parameter. It is handed to the request logger before
                    // deserialization, so the raw text is recorded even when parsing fails.
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The Content-Type header chooses the source format through
                    // GetSourceFormatting, and the type argument fixes the shape the body must
                    // match. A body that cannot be read as that type throws here.
                    var requestEntity = requestInput.ToBusinessEntity<UpdateBoothInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // Each call gets a new state provider. DoProcess works against it, and the
                    // Save below is the only place this method persists it.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateBoothInformation.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    // At this point DoProcess has run and its return value has been serialized
                    // with GetOutputFormat. If either step throws, the Save below is never
                    // reached.
                    _logger.Trace("Executed UpdateBoothInformation.DoProcess()..Trying to save to session (if any)..");
                    // Save comes after serialization, so state is persisted only when a response
                    // string already exists.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Dividing by 1000.0 is floating-point division, so the time is passed in
                    // seconds with a fraction: 1250 ms becomes 1.25, where integer division by
                    // 1000 would give 1.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    // The two specific catch clauses sit before the general Exception clause, so
                    // business and runtime failures are matched by their own handlers first. The
                    // business case builds its text from ShortMessage.
                    var errorInfo = string.Format("Exception occured while executing UpdateBoothInformation service operation: {0}", bex.ShortMessage);
                    // Business failures are logged at debug level, while the runtime and general
                    // cases below are logged at error level.
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // The response is status 400 with the business error code. The client sees
                    // only ShortMessage, and the original exception is kept as the inner
                    // exception.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    // The runtime case builds its text from rex.Message rather than a short
                    // message.
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateBoothInformation service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // Unlike the business case, the client message here is the whole prefixed
                    // errorInfo, including rex.Message.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    // Catches anything not matched by the two clauses above.
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateBoothInformation service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // ExceptionManager.CreateDataServiceException builds the thrown exception from
                    // ex, so the status code for this case is not set in this method, and
                    // errorInfo is used only in the log.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // This runs after a return or a rethrow. Remove on an IDictionary with no such key
                // leaves it unchanged without throwing, so this line also works when a failure
                // came before the key was set.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateCustomerSavedCreditCard
        /// </summary>
        /// <param name="UpdateCustomerCreditCardInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateCustomerSavedCreditCard", Method = "POST")]
        [SingleResult]
        public string UpdateCustomerSavedCreditCard(string UpdateCustomerCreditCardInput)
        {
            // The same pipeline as UpdateBoothInformation. Only the operation name string and the
            // input type given to ToBusinessEntity differ, so a change to the shared flow has to
            // be repeated in every operation.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateCustomerSavedCreditCard";
                    _logger.Debug("{0}In 'UpdateCustomerSavedCreditCard' Service Operation{0}=============================", Environment.NewLine);

                    // The name string here must match the one stored in the request items and the
                    // one passed to the factory. Otherwise the version check, the dispatch and the
                    // logs would refer to different operations.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateCustomerSavedCreditCard", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateCustomerSavedCreditCard");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    // The request text comes from OperationContext, while the content type and
                    // request items come from HttpContext.Current, so both contexts must be
                    // present for the call to get past this point.
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The body is deserialized into UpdateCustomerCreditCardInput. A body that
                    // does not fit throws before a state provider exists, so no state is created
                    // or saved for a malformed request.
                    var requestEntity = requestInput.ToBusinessEntity<UpdateCustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateCustomerSavedCreditCard.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateCustomerSavedCreditCard.DoProcess()..Trying to save to session (if any)..");
                    // Save is reached only after DoProcess and serialization both succeed. A
                    // failure in either one returns an error to the caller with nothing saved
                    // through stateMgr.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // The elapsed seconds are passed along with the serialized text; for example,
                    // 480 ms is passed as 0.48.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // The business error message is ShortMessage alone, with none of the
                    // operation-name prefix that appears in the log text.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // The status and runtime error code are the same as in every other operation;
                    // only the operation name inside errorInfo tells them apart.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateCustomerSavedCreditCard service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // The general case passes ex itself, not errorInfo, to the exception factory.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Clears the stored name whichever way the inner block ended.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateDonationTributeCardInfo
        /// </summary>
        /// <param name="TributeCardInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateDonationTributeCardInfo", Method = "POST")]
        [SingleResult]
        public string UpdateDonationTributeCardInfo(string TributeCardInput)
        {
            // Same structure as the operations above. The finally block is what keeps the stored
            // name from remaining in the request items after an early throw.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateDonationTributeCardInfo";
                    _logger.Debug("{0}In 'UpdateDonationTributeCardInfo' Service Operation{0}=============================", Environment.NewLine);

                    // This operation's name appears, unchanged, in the version check, the request
                    // items, the factory call and every log line.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateDonationTributeCardInfo", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateDonationTributeCardInfo");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The input type here is TributeCardInput, and the same content-type-driven
                    // format selection applies as in the other operations.
                    var requestEntity = requestInput.ToBusinessEntity<TributeCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // A fresh provider is created per call, so no state object is shared between
                    // calls to this method.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateDonationTributeCardInfo.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateDonationTributeCardInfo.DoProcess()..Trying to save to session (if any)..");
                    // Persists the provider's state only after the serialized result exists; an
                    // exception during DoProcess or Serialize leaves it unsaved.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // The elapsed time covers everything from the stopwatch start through Save.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateDonationTributeCardInfo service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // The status, error code and message shape match the business case of the
                    // other operations, so clients can treat business failures the same way across
                    // all of them.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateDonationTributeCardInfo service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // Here the client message includes the operation-name prefix, because
                    // errorInfo rather than rex.Message is passed.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateDonationTributeCardInfo service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // Any exception type other than the two above ends here, and the exception
                    // factory chooses what is thrown.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Removes the name key set at the start of the inner try.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateIndividual
        /// </summary>
        /// <param name="SaveCustomerInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateIndividual", Method = "POST")]
        [SingleResult]
        public string UpdateIndividual(string SaveCustomerInput)
        {
            // The pipeline is identical to the operations above. The input type here is
            // SaveCustomerInput, chosen by the type argument below rather than by the operation
            // name.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateIndividual";
                    _logger.Debug("{0}In 'UpdateIndividual' Service Operation{0}=============================", Environment.NewLine);

                    // As elsewhere, a failing version check ends in a catch clause before any
                    // request body is read.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateIndividual", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateIndividual");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The body is deserialized into SaveCustomerInput, using the format chosen
                    // from the request's Content-Type header.
                    var requestEntity = requestInput.ToBusinessEntity<SaveCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateIndividual.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateIndividual.DoProcess()..Trying to save to session (if any)..");
                    // Save follows serialization, so state is kept only when a response is
                    // produced.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Wraps the serialized result together with the elapsed seconds; for example,
                    // 2 ms is passed as 0.002.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateIndividual service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // The client receives the business ShortMessage with status 400.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateIndividual service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // A runtime failure also returns status 400, but its message includes the
                    // prefix and the operation name.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateIndividual service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // The DataServiceException for unexpected errors is built by ExceptionManager
                    // from ex.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // This line runs on success and on every rethrow.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateNameDemographic
        /// </summary>
        /// <param name="UpdateNameDemographicInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateNameDemographic", Method = "POST")]
        [SingleResult]
        public string UpdateNameDemographic(string UpdateNameDemographicInput)
        {
            // The same flow again, run under the name UpdateNameDemographic.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateNameDemographic";
                    _logger.Debug("{0}In 'UpdateNameDemographic' Service Operation{0}=============================", Environment.NewLine);

                    // All the string literals naming this operation must be changed together if it
                    // is ever renamed.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateNameDemographic", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateNameDemographic");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The input type is UpdateNameDemographicInput, with the format taken from the
                    // request's Content-Type header.
                    var requestEntity = requestInput.ToBusinessEntity<UpdateNameDemographicInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateNameDemographic.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateNameDemographic.DoProcess()..Trying to save to session (if any)..");
                    // The state save comes after serialization and before the response is
                    // returned.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // The seconds value comes from dividing milliseconds by 1000.0.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateNameDemographic service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // The business error keeps the original exception as the inner exception.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateNameDemographic service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // The runtime error passes the prefixed errorInfo as the client message.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateNameDemographic service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // Other exceptions are converted by ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Clears the name stored at the start of the inner try.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateOrder
        /// </summary>
        /// <param name="UpdateOrderInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateOrder", Method = "POST")]
        [SingleResult]
        public string UpdateOrder(string UpdateOrderInput)
        {
            // Follows the same pipeline under the name UpdateOrder.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateOrder";
                    _logger.Debug("{0}In 'UpdateOrder' Service Operation{0}=============================", Environment.NewLine);

                    // The version check uses this.ModelAssemblyName together with the operation
                    // name.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateOrder", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateOrder");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The body is deserialized into UpdateOrderInput; a mismatched body throws
                    // before DoProcess runs.
                    var requestEntity = requestInput.ToBusinessEntity<UpdateOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateOrder.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateOrder.DoProcess()..Trying to save to session (if any)..");
                    // Save runs only after a successful DoProcess and Serialize.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // The timing argument is in seconds, not milliseconds.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateOrder service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // This business case logs at debug level and returns ShortMessage to the
                    // client.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateOrder service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // The runtime case returns the same status, 400, as the business case, under a
                    // different error code.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // Unexpected errors are converted by the shared factory.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Runs after both returns and rethrows.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Method to UpdateRenewalOrder
        /// </summary>
        /// <param name="UpdateRenewalOrderInput">Serialized request input</param>
        /// <returns>Serialized response</returns>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare,UriTemplate = "UpdateRenewalOrder", Method = "POST")]
        [SingleResult]
        public string UpdateRenewalOrder(string UpdateRenewalOrderInput)
        {
            // The last operation repeats the same flow under the name UpdateRenewalOrder.
            try  
            {
               var result = string.Empty;
                try
                {
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    //initializing the service operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateRenewalOrder";
                    _logger.Debug("{0}In 'UpdateRenewalOrder' Service Operation{0}=============================", Environment.NewLine);

                    // The renewal-order name must match in the version check, the request items,
                    // the factory call and the logs.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "UpdateRenewalOrder", Utils.ServiceNameType.ServiceOperation);

                    //create the service operation manager
                    var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateRenewalOrder");

                    //read the request content
                    _logger.Trace("Reading request content..");
                    string requestInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestInput);
                    //encode and deserialize the sent entity, using the right format every time
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The body is deserialized into UpdateRenewalOrderInput, with the format
                    // chosen from the request's Content-Type header.
                    var requestEntity = requestInput.ToBusinessEntity<UpdateRenewalOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute UpdateRenewalOrder.DoProcess()..and serialize the response");
                    //perform the actual behavior, aka "real" service operation logic and serialize it back to the requested format
                    result = serviceOperationManager.DoProcess(stateMgr, requestEntity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed UpdateRenewalOrder.DoProcess()..Trying to save to session (if any)..");
                    // State is persisted only after the response has been serialized.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // For example, a call that took 3000 ms reports 3.0 seconds.
                    return ReturnResponseForServiceOperations(result, (stopwatch.ElapsedMilliseconds / 1000.0));
                }
                catch (BusinessException bex)
                {
                    var errorInfo = string.Format("Exception occured while executing UpdateRenewalOrder service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorInfo, bex);
                    // Status 400 with ShortMessage for business failures.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateRenewalOrder service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, rex);
                    // Status 400 with the prefixed errorInfo for runtime failures.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorInfo, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorInfo = string.Format("Runtime exception occured while executing UpdateRenewalOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorInfo, ex);
                    // Any other exception is converted by
                    // ExceptionManager.CreateDataServiceException.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Removes the name key whichever way the inner block ended.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion

    }

}
