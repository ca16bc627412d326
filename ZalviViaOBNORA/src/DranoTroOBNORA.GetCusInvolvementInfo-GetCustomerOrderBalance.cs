/*
 * Exposes customer-related operations as POST endpoints on a WCF Data Service, and every method
 * here runs the same pipeline. A call records its operation name in the per-request HttpContext
 * items, checks the API floor version, gets an operation manager from the factory by name, then
 * reads and logs the raw request message. It deserializes that message into the operation's input
 * type using the request's content type. The manager's DoProcess runs against a fresh state
 * provider, the result is serialized, the state is saved, and the text is returned along with the
 * elapsed seconds. Failures are logged and rethrown as DataServiceException, and the name entry is
 * removed on every path.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Constants;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.EF.Model;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        /// <summary>
        /// Bare body style means the POST body arrives unwrapped. SingleResult marks the operation
        /// as returning one result rather than a collection.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCusInvolvementInfo",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusInvolvementInfo(string CusInvolvementInfoInput)
        {
            string result = string.Empty;
            try
            {
			    // The stopwatch starts before the version check and the factory lookup, so the
			    // reported time covers the whole call, not only DoProcess.
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // Stored in the per-request HttpContext item bag under
                // PersonifyServiceOperationNameKey. The finally block removes it, so the entry
                // exists only while this call runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusInvolvementInfo";
                _logger.Debug("{0}In 'GetCusInvolvementInfo' Service Operation{0}=============================", Environment.NewLine);

                // Runs before the request is read. If the version check throws, control goes to
                // the catch blocks below, and no deserialization or processing takes place.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusInvolvementInfo");
                // The literal is the key the factory uses to pick a manager, so changing it
                // changes which manager handles this endpoint.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusInvolvementInfo");

                _logger.Trace("Reading request content..");
                // The body comes from the raw message of the current WCF operation context. It is
                // logged before deserialization, so a body that fails to parse still reaches the
                // log.
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The HTTP Content-Type header chooses the source formatting that turns the body
                // into a CusInvolvementInfoInput.
                CusInvolvementInfoInput entity = request.ToBusinessEntity<CusInvolvementInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Each call gets a new state provider. It is passed to DoProcess and then saved,
                // and this method shares it with no other call.
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCusInvolvementInfo.DoProcess()..and serialize the response");
                // The output format comes from GetOutputFormat and does not depend on the input
                // content type used above.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCusInvolvementInfo.DoProcess()..Trying to save to session (if any)..");
                // Save is reached only if processing and serialization both succeed. If either
                // throws, control jumps to the catch blocks and nothing is saved.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// Dividing by 1000.0, a double, yields fractional seconds: 1250 ms becomes 1.25,
				// where integer division by 1000 would give 1.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                // Business errors are logged only at debug level, and just the exception's
                // ShortMessage is sent on to the client.
                string errorMessage = string.Format("Exception occured while executing GetCusInvolvementInfo service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // Status 400, error code PersonifyError, language tag US-EN, with the original
                // exception kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                // Catch clauses are tried in order, so this one sees only RuntimeException
                // instances that were not already caught as BusinessException.
                string errorMessage = string.Format("Runtime exception occured while executing GetCusInvolvementInfo service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // Unlike the business case, the client receives the full prefixed message, under
                // the code PersonifyRuntimeError.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                // Any other exception is logged at error level, and ExceptionManager builds the
                // DataServiceException, choosing its status and text.
                string errorMessage = string.Format("Runtime exception occured while executing GetCusInvolvementInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Runs after the return value is computed and also after any throw from a catch
				// block, so the name entry is cleared on both paths.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline, exposed at the GetCusRelationshipSuggested path. Its body is read as
        /// GetProductsByIDInput, the type its parameter is named after.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCusRelationshipSuggested",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCusRelationshipSuggested(string GetProductsByIDInput)
        {
            string result = string.Empty;
            try
            {
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // Set before the version check, so the name is in place during every later step,
                // including the failure paths, until finally removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCusRelationshipSuggested";
                _logger.Debug("{0}In 'GetCusRelationshipSuggested' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCusRelationshipSuggested");
                // Any exception from this lookup, such as an unknown name, is handled by the same
                // catch blocks as a processing failure.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCusRelationshipSuggested");

                _logger.Trace("Reading request content..");
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialized as GetProductsByIDInput rather than a type named after this
                // operation, and that object is what DoProcess receives.
                GetProductsByIDInput entity = request.ToBusinessEntity<GetProductsByIDInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCusRelationshipSuggested.DoProcess()..and serialize the response");
                // The manager receives the state provider first and the input entity second.
                // Serialize on the returned object produces the response text.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCusRelationshipSuggested.DoProcess()..Trying to save to session (if any)..");
                // Runs after the response text already exists, so a failure here discards a
                // response that was ready.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// The client receives what ReturnResponseForServiceOperations returns, built from
				// result and the elapsed seconds, not result on its own.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCusRelationshipSuggested service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // ShortMessage is used both as the client text and in the debug log entry above.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCusRelationshipSuggested service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // errorMessage already contains rte.Message behind the operation-specific prefix,
                // so the client sees both.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCusRelationshipSuggested service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The generic clause comes last, so it gets only exceptions that are neither
                // BusinessException nor RuntimeException.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Removal leaves the rest of the request's item bag as it was.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline for the GetCustomerAuditInfo path, taking a GetCustomerAuditInfoInput
        /// body.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCustomerAuditInfo",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCustomerAuditInfo(string GetCustomerAuditInfoInput)
        {
            string result = string.Empty;
            try
            {
			    // The stopwatch is a local, so concurrent calls each time only themselves.
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerAuditInfo";
                _logger.Debug("{0}In 'GetCustomerAuditInfo' Service Operation{0}=============================", Environment.NewLine);

                // The operation name passed here is the one the floor version is checked for.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerAuditInfo");
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerAuditInfo");

                _logger.Trace("Reading request content..");
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // If the content type maps to a format the body does not match, ToBusinessEntity
                // fails here, before any state provider exists.
                GetCustomerAuditInfoInput entity = request.ToBusinessEntity<GetCustomerAuditInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerAuditInfo.DoProcess()..and serialize the response");
                // GetOutputFormat is called only after DoProcess returns, so it has no effect if
                // processing throws.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCustomerAuditInfo.DoProcess()..Trying to save to session (if any)..");
                // Save follows serialization, so the response text is complete before any state is
                // stored.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// A 40 ms call is reported as 0.04 seconds.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCustomerAuditInfo service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // A BusinessException is rethrown as a 400 carrying its ShortMessage.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerAuditInfo service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // RuntimeException also maps to 400, but under a different error code than
                // business errors.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerAuditInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The status code for this path is chosen by ExceptionManager, not here.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Cleanup happens whether the call returns or throws.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline for the GetCustomerInfoFromTokenInSSO path, with
        /// GetCustomerInfoFromTokenInSSOInput as the body type.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCustomerInfoFromTokenInSSO",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCustomerInfoFromTokenInSSO(string GetCustomerInfoFromTokenInSSOInput)
        {
            string result = string.Empty;
            try
            {
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // Overwrites any value already stored under the key for this request.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerInfoFromTokenInSSO";
                _logger.Debug("{0}In 'GetCustomerInfoFromTokenInSSO' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerInfoFromTokenInSSO");
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerInfoFromTokenInSSO");

                _logger.Trace("Reading request content..");
                // The request string is kept only for logging and deserialization. The processing
                // step sees the deserialized entity, not the raw text.
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The typed entity built here is the only input DoProcess gets from the request
                // body.
                GetCustomerInfoFromTokenInSSOInput entity = request.ToBusinessEntity<GetCustomerInfoFromTokenInSSOInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerInfoFromTokenInSSO.DoProcess()..and serialize the response");
                // Processing and serialization share one expression, so an error in either one
                // lands in the same catch blocks.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCustomerInfoFromTokenInSSO.DoProcess()..Trying to save to session (if any)..");
                // Saving happens on the provider created for this call only.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// Timing stops at this point, so the log writes in the catch and finally blocks
				// are not counted.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // The client-facing text omits the operation-name prefix used in the log message.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // The full errorMessage, including the operation name, is exposed to the client
                // here.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerInfoFromTokenInSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The log entry is written before conversion, so it is recorded even if building
                // the exception fails.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Runs last on every path out of the method.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline for the GetCustomerNameFromSSO path, reading a GetCustomerNameFromSSOInput
        /// body.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCustomerNameFromSSO",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCustomerNameFromSSO(string GetCustomerNameFromSSOInput)
        {
            string result = string.Empty;
            try
            {
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // The value stored matches the factory key and the version-check name used just
                // below.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerNameFromSSO";
                _logger.Debug("{0}In 'GetCustomerNameFromSSO' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerNameFromSSO");
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerNameFromSSO");

                _logger.Trace("Reading request content..");
                // Reading happens after the manager lookup, so an unknown operation fails before
                // any body is logged.
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The conversion depends on the Content-Type header, so a request that sends none
                // gets whatever GetSourceFormatting returns for that value.
                GetCustomerNameFromSSOInput entity = request.ToBusinessEntity<GetCustomerNameFromSSOInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerNameFromSSO.DoProcess()..and serialize the response");
                // result stays an empty string until this assignment succeeds.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCustomerNameFromSSO.DoProcess()..Trying to save to session (if any)..");
                // Reached only after result has been assigned.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// The seconds value is passed beside the text, so the response helper gets the
				// payload and its timing together.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCustomerNameFromSSO service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // Error code PersonifyError with status 400 marks a business rejection.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerNameFromSSO service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // Error code PersonifyRuntimeError with status 400 marks a runtime failure in
                // processing.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerNameFromSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // All exception types not caught above reach this conversion.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// The key is removed even when ExceptionManager itself throws.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline for the GetCustomerNominations path, taking a GetCustomerNominationsInput
        /// body.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCustomerNominations",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCustomerNominations(string GetCustomerNominationsInput)
        {
            string result = string.Empty;
            try
            {
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // Placed inside the try block, so the finally removal also covers a failure on
                // this line.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerNominations";
                _logger.Debug("{0}In 'GetCustomerNominations' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerNominations");
                // The manager is obtained before the request is read, by the operation name alone.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerNominations");

                _logger.Trace("Reading request content..");
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The entity type must match what the factory's manager expects for this name.
                GetCustomerNominationsInput entity = request.ToBusinessEntity<GetCustomerNominationsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerNominations.DoProcess()..and serialize the response");
                // Serialization uses GetOutputFormat, so the same call can produce XML or JSON
                // text.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCustomerNominations.DoProcess()..Trying to save to session (if any)..");
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// Fractional seconds again: 2500 ms becomes 2.5.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCustomerNominations service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // The business exception stays attached as the inner exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerNominations service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // The runtime exception stays attached as the inner exception.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerNominations service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // Only this path hands the exception to ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Clears the operation name so it does not linger for the rest of the request.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    
        /// <summary>
        /// Same pipeline for the GetCustomerOrderBalance path, with GetCustomerOrderBalanceInput as
        /// the body type.
        /// </summary>
        [WebInvoke(Method = "POST",
                  UriTemplate = "GetCustomerOrderBalance",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCustomerOrderBalance(string GetCustomerOrderBalanceInput)
        {
            string result = string.Empty;
            try
            {
			    var _watch = new System.Diagnostics.Stopwatch(); _watch.Start();
                // The name is written before logging, so it is already set while the entry below
                // is produced.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCustomerOrderBalance";
                _logger.Debug("{0}In 'GetCustomerOrderBalance' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCustomerOrderBalance");
                // One manager instance is requested per call.
                IServiceOperationManager serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCustomerOrderBalance");

                _logger.Trace("Reading request content..");
                string request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(request);

                _logger.Trace("Trying to deserialize the entity sent..");
                // A GetCustomerOrderBalanceInput is built from the raw request text.
                GetCustomerOrderBalanceInput entity = request.ToBusinessEntity<GetCustomerOrderBalanceInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance(); 
                _logger.Trace("StateMgr is ready..Trying to execute GetCustomerOrderBalance.DoProcess()..and serialize the response");
                // DoProcess gets this call's fresh state provider together with the deserialized
                // input.
                result = (serviceOperationManager.DoProcess(bocStateProvider, entity)).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCustomerOrderBalance.DoProcess()..Trying to save to session (if any)..");
                // A failed save throws after result is set, and that response is never returned.
                bocStateProvider.Save(); 
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

				// Elapsed time covers everything up to this line, including the state save.
				return ReturnResponseForServiceOperations(result, _watch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                string errorMessage = string.Format("Exception occured while executing GetCustomerOrderBalance service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errorMessage, be);
                // 400 with PersonifyError and the ShortMessage as its text.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException rte)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerOrderBalance service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rte);
                // 400 with PersonifyRuntimeError and the prefixed message.
                throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Runtime exception occured while executing GetCustomerOrderBalance service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                // The converted exception is thrown in place of the original, which was logged
                // just above.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				// Cleanup of the per-request name entry on every exit.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
        }
    }
}
