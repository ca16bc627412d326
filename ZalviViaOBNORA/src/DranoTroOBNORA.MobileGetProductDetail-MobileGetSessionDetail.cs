/*
 * Serves seven POST operations for mobile clients, and each one runs the same fixed pipeline keyed
 * by a single operation-name literal. A call records that name in the request's HttpContext.Items,
 * checks the API floor version, gets an IServiceOperationManager from the factory, reads and logs
 * the raw WCF message body, and deserializes it into the operation's input type using the
 * request's Content-Type. A new state provider and the entity go to DoProcess, the result is
 * serialized, the provider is saved, and the text is returned through
 * ReturnResponseForServiceOperations with the elapsed seconds. Failures become
 * DataServiceException in three tiers, and a finally block removes the operation name on every
 * path.
 */
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;

using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using System.Collections.Generic;

namespace ZalviVia.OBNORA
{
    /// <summary>
    /// DranoTro Service (OBNORA)- Entry point in addressing requests
    /// </summary>
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        #region ActionsList
        /// <summary>
        /// This method fetches the product detail
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetProductDetail", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetProductDetail(string MobileGetProductDetailInput)
        {
            // Holds the serialized result of DoProcess. Every failing path throws instead of
            // returning, so this empty starting value never reaches the caller.
            string response = string.Empty;
            // Every step sits inside the try, including the operation-name entry and the
            // floor-version check, so any failure goes through the three catch blocks. Removing a
            // key that was never added from HttpContext.Items does nothing, so the finally block
            // is harmless even when an early step fails.
            try
            {
                // Started before the version check, so the reported time covers checking, reading,
                // deserializing, processing, serializing and saving. It does not cover the final
                // response wrapping.
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductDetail";

                // The version check and the factory lookup come next, before the body is read. A
                // failure in either throws while the request body is still unread and has not been
                // passed to LogServiceOperationRequest.
                _logger.Debug($"{Environment.NewLine}In 'MobileGetProductDetail' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetProductDetail");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductDetail");

                // read request content
                _logger.Trace("Reading request content..");
                // Reads the body from the incoming WCF message of the current OperationContext, so
                // this method only works while running inside a WCF request.
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The body goes to LogServiceOperationRequest before deserialization, so even a
                // body that then fails to deserialize has already been passed through it.
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The source format comes from the request's Content-Type header, so the body is
                // parsed as the client declares it. The generic argument fixes the input type for
                // this operation.
                MobileGetProductDetailInput entity = requestBody.ToBusinessEntity<MobileGetProductDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                // A new state provider is created for each request and handed to DoProcess, with
                // the entity passed as its BusinessEntity base. The result is serialized with
                // GetOutputFormat, which is a separate call from the input formatting above.
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductDetail.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                // Save runs only after both DoProcess and Serialize have succeeded. If either one
                // throws, control jumps to a catch block and the provider is never saved.
                _logger.Trace("Executed MobileGetProductDetail.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, so dividing by 1000.0 gives fractional seconds.
                // For example, 1234 ms becomes 1.234, whereas integer division by 1000 would give
                // 1.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                // BusinessException is checked first. It is the only tier whose client-facing
                // message is just ShortMessage, without the operation-name prefix that goes to the
                // log.
                string msg = $"Exception occured while executing MobileGetProductDetail service operation: {bizEx.ShortMessage}";
                // Logged at debug level only, unlike the two later tiers, which log as errors.
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // The DataServiceException arguments are status code, error code, message, message
                // language and inner exception. The client gets status 400 with error code
                // PersonifyError.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                // The composed text includes the operation name and the exception's own Message,
                // and this whole text becomes the client message below.
                string msg = $"Runtime exception occured while executing MobileGetProductDetail service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // Also status 400, but under PersonifyRuntimeError, which lets a client tell
                // runtime failures apart from business ones.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                // As the last catch, this block receives only what the two typed catches above did
                // not handle. That includes failures of other types from the version check,
                // factory, deserializer, state provider or serializer.
                string msg = $"Runtime exception occured while executing MobileGetProductDetail service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // The status code and payload are decided by
                // ExceptionManager.CreateDataServiceException, not fixed here. The finally block
                // still runs before the exception leaves the method.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method fetches the product list
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetProductList", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetProductList(string MobileGetProductListInput)
        {
            // Follows the same steps as MobileGetProductDetail. Only the operation-name literal
            // and the input type MobileGetProductListInput differ, and the four copies of the
            // literal must stay identical so the Items entry, version check, manager and log text
            // all name one operation.
            string response = string.Empty;
            try
            {
                // Timing runs from here until the argument of the return call is evaluated. For
                // example, 850 ms elapsed is reported as 0.85.
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductList";

                _logger.Debug($"{Environment.NewLine}In 'MobileGetProductList' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetProductList");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductList");

                // read request content
                _logger.Trace("Reading request content..");
                // The same text is both logged and deserialized, so the log and the deserializer
                // always see the same body.
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // If deserialization throws, the matching catch handles it before any manager work
                // or state save has happened.
                MobileGetProductListInput entity = requestBody.ToBusinessEntity<MobileGetProductListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductList.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                // Reaching this point means DoProcess and serialization both finished. The
                // response now holds its final text, and only the save and the wrapping call
                // remain.
                _logger.Trace("Executed MobileGetProductList.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The value returned to the caller is whatever ReturnResponseForServiceOperations
                // builds from the serialized text and the elapsed seconds, not the raw response
                // itself.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetProductList service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // ShortMessage is the entire client-facing message under PersonifyError, so
                // changing its wording changes what clients receive.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetProductList service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // re is passed as the inner exception, so the original exception stays attached to
                // the DataServiceException while the client message is the composed text.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                // This message is built the same way as in the RuntimeException tier, but here it
                // only goes to the log. What reaches the client depends on
                // CreateDataServiceException.
                string msg = $"Runtime exception occured while executing MobileGetProductList service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method fetches the product list with search
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetProductListWithSearch", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetProductListWithSearch(string MobileGetProductListWithSearchInput)
        {
            string response = string.Empty;
            // Differs from MobileGetProductList only in its literal and the input type
            // MobileGetProductListWithSearchInput. The URI template has no placeholders, so any
            // search values must arrive inside the request body.
            try
            {
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductListWithSearch";

                // The debug banner starts with a newline and ends with a line of equals signs,
                // which separates each operation's trace output in the log.
                _logger.Debug($"{Environment.NewLine}In 'MobileGetProductListWithSearch' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetProductListWithSearch");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductListWithSearch");

                // read request content
                _logger.Trace("Reading request content..");
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                // The Content-Type comes from HttpContext.Current.Request while the body comes
                // from OperationContext, so this step needs both the ASP.NET context and the WCF
                // context of the same request.
                MobileGetProductListWithSearchInput entity = requestBody.ToBusinessEntity<MobileGetProductListWithSearchInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductListWithSearch.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileGetProductListWithSearch.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The seconds passed here leave out the time spent inside
                // ReturnResponseForServiceOperations itself.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetProductListWithSearch service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // Business failures and runtime failures both use status 400, so the error code
                // string is what distinguishes them.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetProductListWithSearch service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                string msg = $"Runtime exception occured while executing MobileGetProductListWithSearch service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Elapsed time is reported only on the success path; error paths throw without
                // using the stopwatch.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method fetches the profile
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetProfile", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetProfile(string MobileGetProfileInput)
        {
            string response = string.Empty;
            // Uses MobileGetProfileInput and the MobileGetProfile literal. The sequence of steps
            // and the error mapping match the product operations above.
            try
            {
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProfile";

                _logger.Debug($"{Environment.NewLine}In 'MobileGetProfile' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetProfile");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProfile");

                // read request content
                _logger.Trace("Reading request content..");
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The request text is handed to the request logger here, while exceptions go to
                // _loggerRequestResponseServiceOperations, so a failed call passes through both.
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                MobileGetProfileInput entity = requestBody.ToBusinessEntity<MobileGetProfileInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                // DoProcess receives the provider created just above, so whatever state it changes
                // is exactly what Save persists next. No provider is shared between requests in
                // this method.
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetProfile.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileGetProfile.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Returning from inside the try still runs the finally block, so the operation
                // name is removed after the response has been built.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetProfile service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // Status 400 is used for business failures regardless of which check inside
                // DoProcess raised them.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetProfile service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // This message carries re.Message to the client, unlike the business tier above,
                // which sends only ShortMessage.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                string msg = $"Runtime exception occured while executing MobileGetProfile service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // The finally block still clears the operation name after this throw.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method gets the purchase history
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetPurchaseHistory", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetPurchaseHistory(string MobileGetPurchaseHistoryInput)
        {
            string response = string.Empty;
            // Purchase history follows the shared pipeline with MobileGetPurchaseHistoryInput. The
            // same string literal is used for the Items entry, the version check, the factory
            // lookup and the log text.
            try
            {
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetPurchaseHistory";

                _logger.Debug($"{Environment.NewLine}In 'MobileGetPurchaseHistory' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetPurchaseHistory");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetPurchaseHistory");

                // read request content
                _logger.Trace("Reading request content..");
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging happens after the manager has been created, so only requests that pass
                // the floor-version check and the factory lookup get their body logged.
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                MobileGetPurchaseHistoryInput entity = requestBody.ToBusinessEntity<MobileGetPurchaseHistoryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetPurchaseHistory.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileGetPurchaseHistory.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The division by 1000.0 keeps sub-second precision. For example, 45 ms is
                // reported as 0.045 rather than 0.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetPurchaseHistory service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // The business tier logs at debug level yet still answers the client with status
                // 400.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetPurchaseHistory service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                string msg = $"Runtime exception occured while executing MobileGetPurchaseHistory service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Exceptions of any other type reach the client only in the form
                // CreateDataServiceException gives them.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method fetches the relationships
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetRelationships", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileGetRelationships(string MobileGetRelationshipsInput)
        {
            string response = string.Empty;
            // Relationships use MobileGetRelationshipsInput and the MobileGetRelationships
            // literal, with steps identical to the operations above.
            try
            {
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetRelationships";

                _logger.Debug($"{Environment.NewLine}In 'MobileGetRelationships' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetRelationships");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetRelationships");

                // read request content
                _logger.Trace("Reading request content..");
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The operation name is already in HttpContext.Items when this logging call runs,
                // because it was set at the start of the try.
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                MobileGetRelationshipsInput entity = requestBody.ToBusinessEntity<MobileGetRelationshipsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                // The state provider is only created after deserialization succeeds, so a
                // malformed body never creates one.
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetRelationships.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileGetRelationships.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Only this return path reports timing, after the state has been saved.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetRelationships service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetRelationships service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // The inner exception is kept on the DataServiceException even though the client
                // message already contains re.Message.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                string msg = $"Runtime exception occured while executing MobileGetRelationships service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // Any exception type not matched above is converted here, and the finally block
                // runs afterward.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary>
        /// This method fetches the session detail
        /// </summary>			
        [WebInvoke(Method = WebRequestMethods.Http.Post, UriTemplate = "MobileGetSessionDetail", BodyStyle = WebMessageBodyStyle.Bare)]        
        [SingleResult]
        public string MobileGetSessionDetail(string MobileGetSessionDetailInput)
        {
            string response = string.Empty;
            // Session detail uses MobileGetSessionDetailInput and the MobileGetSessionDetail
            // literal, and follows the same pipeline and three-tier error mapping.
            try
            {
                Stopwatch requestProcessingStopWatch = new Stopwatch();
                requestProcessingStopWatch.Start();

                // put information onto global items so that we can tell what operation we are in later-on
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetSessionDetail";

                _logger.Debug($"{Environment.NewLine}In 'MobileGetSessionDetail' Service Operation{Environment.NewLine}=============================");
                // check the floor version
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetSessionDetail");

                // create the service operation
                IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetSessionDetail");

                // read request content
                _logger.Trace("Reading request content..");
                string requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The body is read and logged only after the floor-version check and the factory
                // lookup have passed for MobileGetSessionDetail.
                LogServiceOperationRequest(requestBody);

                // deserialize into an entity
                _logger.Trace("Trying to deserialize the entity sent..");
                MobileGetSessionDetailInput entity = requestBody.ToBusinessEntity<MobileGetSessionDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                
                // get state provider
                IBocStateProvider bocStateProvider = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetSessionDetail.DoProcess()..and serialize the response");

                // execute request
                response = manager.DoProcess(bocStateProvider, entity).Serialize(GetOutputFormat());

                // Save follows serialization, so any failure in DoProcess or Serialize skips it
                // and falls through to the catch blocks.
                _logger.Trace("Executed MobileGetSessionDetail.DoProcess()..Trying to save to session (if any)..");

                //save changes
                bocStateProvider.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // The elapsed seconds cover the work from the start of the try up to this point.
                return ReturnResponseForServiceOperations(response, requestProcessingStopWatch.ElapsedMilliseconds / 1000.0); 
            }
            catch (BusinessException bizEx)
            {
                string msg = $"Exception occured while executing MobileGetSessionDetail service operation: {bizEx.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(msg, bizEx);

                // Only ShortMessage reaches the client under PersonifyError, while the full
                // exception object is passed as the inner exception.
                throw new DataServiceException(400, "PersonifyError", bizEx.ShortMessage, "US-EN", bizEx);
            }

                catch (RuntimeException re)
            {
                string msg = $"Runtime exception occured while executing MobileGetSessionDetail service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, re);

                // The composed text, including the operation name, is both logged and sent as the
                // client message.
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", re);
            }

                catch (Exception ex)
            {
                string msg = $"Runtime exception occured while executing MobileGetSessionDetail service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                // The final tier converts everything else through ExceptionManager. The finally
                // block then removes the operation name, as it does on every other path.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // remove service operation name from global items
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }
        #endregion
    }
}
