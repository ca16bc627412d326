/*
 * Exposes seven POST service operations on the data service. Each one reads the raw request
 * message, turns it into a typed input entity, passes it to an operation manager looked up by the
 * operation's name, and returns the serialized result through ReturnResponseForServiceOperations.
 * All seven follow the same steps. The operation name is stored in the per-request
 * HttpContext.Current.Items under PersonifyServiceOperationNameKey and removed in a finally block.
 * A Stopwatch times the work, and a new state manager from BocStateFactory is saved only after
 * processing and serialization both succeed. Failures become DataServiceException: business and
 * runtime exceptions turn into 400 responses with different error codes, and any other exception
 * is converted by ExceptionManager.
 */
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using Personify.Persistence;
using Personify.Logging;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Factories;
using DataModelObjects = Personify.DataServices.EF.Model.OBNORA.DataModel;
using System.ServiceModel;
using System.Web.SessionState;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<DataModelObjects.PersonifyEntitiesOBNORA>
    {
        #region "Service Operation Implementation"
        /// <summary>
        /// Handles POST requests to GetMemberDirectoryDetail with a bare body and a single result.
        /// The string parameter is never read. The payload comes from the raw WCF request message
        /// instead. The method either returns the string built by
        /// ReturnResponseForServiceOperations or throws a DataServiceException.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberDirectoryDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberDirectoryDetail(string GetMemberDirectoryDetailInput)
        {
            
            // The outer try exists only for its finally block. It makes sure the operation-name
            // entry is cleared after a normal return and also after any catch block below
            // rethrows.
            try
            {

            // Starts empty and is replaced by the serialized result. It is not used outside the
            // inner try.
            var responseString = string.Empty;
            try
            {
                // The timer starts before the version check and the factory lookup. The reported
                // time therefore covers every step up to the return, including the session save.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Items is scoped to the current HTTP request. Any code that reads this key while
                // the request runs sees the running operation's name until the finally block
                // removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberDirectoryDetail";
                // The format argument puts a newline before the separator and the prefix puts one
                // before the heading, so the entry stands apart in the log.
                _logger.Debug(Environment.NewLine + "In 'GetMemberDirectoryDetail' Service Operation{0}=============================", Environment.NewLine);
                // Runs before any request data is read. If it throws, the body is never
                // deserialized and the exception goes through the catch blocks like any other
                // failure.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectoryDetail", Utils.ServiceNameType.ServiceOperation);
                // This literal name is the only link between the endpoint and its processing
                // logic. It must match the name the factory knows for this operation.
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberDirectoryDetail");
                
                _logger.Trace("Reading request content..");
                // The body is read from the request message rather than from the method parameter.
                // The same text is then logged and deserialized.
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging happens before deserialization, so a body that fails to parse is still
                // recorded.
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // GetSourceFormatting picks the parsing format from the request's Content-Type
                // header. The type argument fixes the input shape the manager receives.
                var entity = sSerializedEntity.ToBusinessEntity<GetMemberDirectoryDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager is created for each call and handed to DoProcess. Whatever
                // it collects during processing stays here until Save.
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectoryDetail.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression. The output format comes
                // from GetOutputFormat and is chosen independently of the input's Content-Type.
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMemberDirectoryDetail.DoProcess()..Trying to save to session (if any)..");

                // Save runs only after DoProcess and Serialize have both returned. If either
                // throws, control jumps to a catch block and no state is saved for this call.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Elapsed milliseconds are divided by a double so the time is passed in fractional
                // seconds. For example, 1534 ms becomes 1.534, while long division by 1000 would
                // give 1.
                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                // For business failures, only the short message goes into the log text, and it is
                // written at debug level.
                var error = string.Format("Exception occured while executing GetMemberDirectoryDetail service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                // Becomes HTTP 400 with error code PersonifyError. The client sees ShortMessage,
                // and the original exception is kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                // Runtime failures are logged at error level, with the full Message in the text.
                var error = string.Format("Runtime exception occured while executing GetMemberDirectoryDetail service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                // Unlike the business case, the client gets the whole formatted text including the
                // operation name. The error code is PersonifyRuntimeError and the status is still
                // 400.
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                // Catch clauses are tried in order, so this one only receives exceptions that the
                // two handlers above did not match.
                var error = string.Format("Runtime exception occured while executing GetMemberDirectoryDetail service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                // ExceptionManager chooses the status code and message for these failures; they
                // are not fixed here.
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								// Runs on every exit path, including rethrows from the catch
								// blocks. Later reads of PersonifyServiceOperationNameKey in the
								// same request then no longer find this operation's name.
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMemberDirectoryDetail
        
        /// <summary>
        /// Same sequence as GetMemberDirectoryDetail for the GetMemberDirectorySearch operation.
        /// The body is parsed as GetMemberDirectorySearchInput and processed by the manager
        /// registered under GetMemberDirectorySearch.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberDirectorySearch", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberDirectorySearch(string GetMemberDirectorySearchInput)
        {
            
            try
            {

            var responseString = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Set before the version check, so the name is already in place if that check
                // throws and the error path runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberDirectorySearch";
                _logger.Debug(Environment.NewLine + "In 'GetMemberDirectorySearch' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectorySearch", Utils.ServiceNameType.ServiceOperation);
                // Retrieved before the body is read, so a failed lookup means the request text is
                // never logged.
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberDirectorySearch");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialization failures have no handler of their own. They fall through to
                // whichever catch matches their exception type.
                var entity = sSerializedEntity.ToBusinessEntity<GetMemberDirectorySearchInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectorySearch.DoProcess()..and serialize the response");
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMemberDirectorySearch.DoProcess()..Trying to save to session (if any)..");

                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Both the response text and the elapsed seconds go to
                // ReturnResponseForServiceOperations, and its result is what the caller receives.
                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetMemberDirectorySearch service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                // Only ShortMessage is sent to the client. The full exception travels as the inner
                // exception of the DataServiceException.
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberDirectorySearch service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberDirectorySearch service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                // Whatever ExceptionManager returns is thrown, so this method never returns
                // normally from this branch.
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								// Cleanup mirrors the assignment at the start of the method and
								// uses the same key.
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMemberDirectorySearch

        /// <summary>
        /// Handles GetMemberDirectoryStructure. The body is deserialized as
        /// GetMemberDirectoryStructureInput and processed by the manager found under that operation
        /// name.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberDirectoryStructure", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberDirectoryStructure(string GetMemberDirectoryStructureInput)
        {
            
            try
            {

            var responseString = string.Empty;
            try
            {
                // Measures wall-clock time for the whole request, not just DoProcess.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberDirectoryStructure";
                _logger.Debug(Environment.NewLine + "In 'GetMemberDirectoryStructure' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectoryStructure", Utils.ServiceNameType.ServiceOperation);
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberDirectoryStructure");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // If the Content-Type header does not match the body's actual format, parsing
                // fails here, before any state manager exists.
                var entity = sSerializedEntity.ToBusinessEntity<GetMemberDirectoryStructureInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectoryStructure.DoProcess()..and serialize the response");
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMemberDirectoryStructure.DoProcess()..Trying to save to session (if any)..");

                // Persists the state manager's data only on the success path. Nothing saves it
                // when processing throws.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetMemberDirectoryStructure service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                // The "US-EN" argument is the language tag attached to the error message.
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberDirectoryStructure service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberDirectoryStructure service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                // Exceptions that are neither BusinessException nor RuntimeException still become
                // a DataServiceException before they leave the method.
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMemberDirectoryStructure
        
        /// <summary>
        /// Handles GetMembershipOrderPreview. The body becomes a GetMembershipOrderPreviewInput,
        /// and the manager registered under that name produces the serialized response.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMembershipOrderPreview", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMembershipOrderPreview(string GetMembershipOrderPreviewInput)
        {
            
            try
            {

            // Declared outside the inner try but only assigned and used inside it. None of the
            // catch blocks reads it.
            var responseString = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMembershipOrderPreview";
                _logger.Debug(Environment.NewLine + "In 'GetMembershipOrderPreview' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMembershipOrderPreview", Utils.ServiceNameType.ServiceOperation);
                // A new manager instance is requested on every call; it is not held in a field
                // between requests.
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMembershipOrderPreview");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                var entity = sSerializedEntity.ToBusinessEntity<GetMembershipOrderPreviewInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMembershipOrderPreview.DoProcess()..and serialize the response");
                // If DoProcess succeeds but serialization fails, the processing result is
                // discarded and the state manager is never saved.
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMembershipOrderPreview.DoProcess()..Trying to save to session (if any)..");

                // Ordered after serialization, so a response that cannot be serialized leaves no
                // saved state behind.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetMembershipOrderPreview service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetMembershipOrderPreview service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                // The client-facing message repeats the operation name, which lets a caller tell
                // which operation failed.
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetMembershipOrderPreview service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								// Without this removal, the key would still hold this operation's
								// name for the rest of the request after an exception.
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMembershipOrderPreview

        /// <summary>
        /// Handles GetMemberSubProducts with the same read, deserialize, process, save and return
        /// order as the other operations in this class.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberSubProducts", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberSubProducts(string GetMemberSubProductsInput)
        {
            
            try
            {

            var responseString = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberSubProducts";
                _logger.Debug(Environment.NewLine + "In 'GetMemberSubProducts' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberSubProducts", Utils.ServiceNameType.ServiceOperation);
                // Looked up only after the version check succeeds, so a rejected request never
                // gets a manager instance.
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberSubProducts");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // The parsed GetMemberSubProductsInput is the only request data passed to
                // DoProcess, together with the state manager.
                var entity = sSerializedEntity.ToBusinessEntity<GetMemberSubProductsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberSubProducts.DoProcess()..and serialize the response");
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMemberSubProducts.DoProcess()..Trying to save to session (if any)..");

                // Saving comes before the final log line and the return, so success is only logged
                // once state has been stored.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetMemberSubProducts service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberSubProducts service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                // Runtime errors get status 400 like business errors. Only the error code and
                // message text tell them apart.
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetMemberSubProducts service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								// Also runs when ReturnResponseForServiceOperations itself throws,
								// because that call sits inside the outer try.
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMemberSubProducts
        
        /// <summary>
        /// Handles GetMetadata. Both the parameter and the input type are named GeneralBlankInput,
        /// unlike the other operations, whose input types carry the operation's name. The body is
        /// still read, logged and deserialized in full.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMetadata", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMetadata(string GeneralBlankInput)
        {
            
            try
            {

            var responseString = string.Empty;
            try
            {
                // Timing starts here as in the other operations, so the elapsed value is
                // comparable across them.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMetadata";
                _logger.Debug(Environment.NewLine + "In 'GetMetadata' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMetadata", Utils.ServiceNameType.ServiceOperation);
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMetadata");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // The input type does not follow the operation's name, so changing this
                // operation's input means changing GeneralBlankInput.
                var entity = sSerializedEntity.ToBusinessEntity<GeneralBlankInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMetadata.DoProcess()..and serialize the response");
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetMetadata.DoProcess()..Trying to save to session (if any)..");

                // Called whether or not processing changed anything, so every successful call
                // passes through Save.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetMetadata service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                // The logged error text and the client message are built from the same
                // ShortMessage.
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetMetadata service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetMetadata service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                // Logged at error level before conversion, so the original exception is recorded
                // even if the converted message differs.
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetMetadata

        /// <summary>
        /// Handles GetNavigationBar with input type NavigationBarInput. The same operation-name
        /// string is used for the Items entry, the version check and the factory lookup.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetNavigationBar", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetNavigationBar(string NavigationBarInput)
        {
            
            try
            {

            var responseString = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetNavigationBar";
                _logger.Debug(Environment.NewLine + "In 'GetNavigationBar' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetNavigationBar", Utils.ServiceNameType.ServiceOperation);
                // The factory name must stay in step with the string stored in Items and passed to
                // the version check above.
                var requestObj = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetNavigationBar");
                
                _logger.Trace("Reading request content..");
                string sSerializedEntity = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(sSerializedEntity);

               _logger.Trace("Trying to deserialize the entity sent..");
                // Parsed as NavigationBarInput, the type that matches this method's parameter
                // name.
                var entity = sSerializedEntity.ToBusinessEntity<NavigationBarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetNavigationBar.DoProcess()..and serialize the response");
                responseString = requestObj.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                
                _logger.Trace("Executed GetNavigationBar.DoProcess()..Trying to save to session (if any)..");

                // If Save throws, the response already serialized above is never returned and the
                // exception goes to the catch blocks.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(responseString, stopWatch.ElapsedMilliseconds / (double)1000);
            }
            catch (BusinessException re)
            {
                var error = string.Format("Exception occured while executing GetNavigationBar service operation: {0}", re.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(error, re);
                // Status 400 tells the client the request failed on business grounds. The detail
                // stays in the inner exception.
                throw new DataServiceException(400, "PersonifyError", re.ShortMessage, "US-EN", re);
            }
            catch (RuntimeException rex)
            {
                var error = string.Format("Runtime exception occured while executing GetNavigationBar service operation: {0}", rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, rex);
                throw new DataServiceException(400, "PersonifyRuntimeError", error, "US-EN", rex);

            }
            catch (System.Exception e)
            {
                var error = string.Format("Runtime exception occured while executing GetNavigationBar service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(error, e);
                // Like every catch here, this one logs before throwing, so the failure is recorded
                // whichever type it was.
                throw ExceptionManager.CreateDataServiceException(e);

            }

            }//try
            finally
            {
								// Cleans up the key last, after any exception has already been
								// logged and converted.
								HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}//GetNavigationBar
        
        #endregion
    }
}
