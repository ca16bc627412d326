/*
 * Adds seven POST service operations to the partial DranoTro data service, and each one runs the
 * same request pipeline under its own operation name. A call first records that name on the
 * current HTTP request and checks the model assembly against a floor version. It then resolves an
 * operation manager by name, reads and logs the raw request text, and deserializes that text into
 * the matching input entity according to the request's Content-Type. The manager runs with a fresh
 * state provider, its result is serialized in the output format, the state is saved, and the
 * wrapped response is returned with the elapsed seconds. Failures are logged and rethrown as
 * DataServiceException, and a finally block removes the operation name from the request on every
 * exit path.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Web;
using Personify.DataServices.EF.Model.Base.DataModel;
using System.Web;
using System.Dynamic;
using System.Web.SessionState;
using System.Security;
using Personify.Logging;
using System.Diagnostics;
using System.Web.Configuration;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common;
using Personify.DataServices.Common.Exceptions;
using Personify.Persistence;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// POST route whose UriTemplate equals the method name. With the Bare body style, WCF does
        /// not expect the request body to be wrapped in an element named after the parameter.
        /// </summary>
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileApplyPaymentAndSaveOrder",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileApplyPaymentAndSaveOrder(string MobileApplyPaymentAndSaveOrderInput)
        {           
            // Stays empty unless both DoProcess and Serialize complete, and no catch block reads
            // it.
            string serializedReurnValue = string.Empty;
            // This outer try has no catch of its own; it exists for the finally below, which runs
            // after a normal return and after any catch rethrows.
            try
            {
              
               // Timing starts at the first statement of the inner try, so the reported duration
               // covers the version check, deserialization, processing, serialization and the
               // state save.
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // HttpContext.Items lives for one HTTP request, so this name is visible only
                    // while this call runs on that request.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileApplyPaymentAndSaveOrder";                    
                    _logger.Debug("{0}In 'MobileApplyPaymentAndSaveOrder' Service Operation{0}=============================", Environment.NewLine);
                    
                    // Runs before any request content is read, so if the check throws, control
                    // goes to the catch blocks without anything having been parsed.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileApplyPaymentAndSaveOrder");

                    // The name string is the factory's lookup key, and it matches the name stored
                    // on HttpContext above; renaming the operation means changing both.
                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileApplyPaymentAndSaveOrder");
                    _logger.Trace("Reading request content..");
                    // The entity is built from the raw message text of the current WCF request,
                    // converted once and reused for both logging and parsing.
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    // The request is logged before deserialization, so a body that fails to parse
                    // is still recorded.
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // GetSourceFormatting maps the request's Content-Type to the format the text
                    // is parsed with, producing MobileApplyPaymentAndSaveOrderInput.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileApplyPaymentAndSaveOrderInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileApplyPaymentAndSaveOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    // Each call gets a new state provider; DoProcess receives it, and Save below
                    // persists whatever the operation put into it.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileApplyPaymentAndSaveOrder.DoProcess()..and serialize the response");
                    // Serialization happens inside the try, so a serialization failure reaches the
                    // same catch blocks as a processing failure and Save is skipped.
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileApplyPaymentAndSaveOrder.DoProcess()..Trying to save to session (if any)..");
                    // Reached only once a response string exists; if DoProcess or Serialize
                    // throws, no state is saved.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    // Dividing elapsed milliseconds by 1000.0 gives seconds as a double; for
                    // example, 1250 ms is passed as 1.25.
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    // For business failures, ShortMessage appears in the log text and is also the
                    // message sent to the client.
                    string message = string.Format("Exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", bex.ShortMessage);
                    // Business failures are logged at debug level, whereas the runtime and general
                    // cases log as errors.
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // Status 400 with error code PersonifyError; the original exception becomes
                    // the inner exception, and "US-EN" is passed as the message language.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    // For runtime failures, the full formatted text, prefix included, is also what
                    // the client receives below.
                    string message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    // Also status 400, but with error code PersonifyRuntimeError, so clients can
                    // tell runtime failures apart from business ones.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    // Catches whatever is neither a BusinessException nor a RuntimeException. It
                    // must stay last, because C# rejects a catch placed after one for a base type.
                    string message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // For these exceptions, ExceptionManager decides the outgoing status and body,
                    // not this method.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Runs on success and after every rethrow, so the operation name never stays on
                // the request once this call returns or throws.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// Follows the same pipeline as MobileApplyPaymentAndSaveOrder; only the operation name and
        /// the input type MobileDeleteAddressInput differ.
        /// </summary>
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileDeleteAddress",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileDeleteAddress(string MobileDeleteAddressInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // The item value, the name passed to CheckAPIFloorVersion and the factory key
                    // all read "MobileDeleteAddress", and they must change together.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileDeleteAddress";                    
                    _logger.Debug("{0}In 'MobileDeleteAddress' Service Operation{0}=============================", Environment.NewLine);
                    
                    // The check receives only ModelAssemblyName and the operation name.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileDeleteAddress");

                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteAddress");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // If the body cannot be parsed, the exception from ToBusinessEntity goes to
                    // whichever catch matches its type, and no state provider is created.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileDeleteAddressInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileDeleteAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteAddress.DoProcess()..and serialize the response");
                    // DoProcess receives the state provider and the deserialized entity, and its
                    // return value is serialized in the format that GetOutputFormat reports.
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileDeleteAddress.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    // The response string and duration go through the shared
                    // ReturnResponseForServiceOperations helper, so every operation here builds
                    // its reply the same way.
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileDeleteAddress service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // The client message is ShortMessage alone, without the operation-name prefix
                    // used in the log line.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // Unlike the two typed cases, no status code is chosen here.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Clears the per-request operation name even while an exception is propagating.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// Runs the shared pipeline under the name "MobileDeleteCommunication", with
        /// MobileDeleteCommunicationInput as the request type.
        /// </summary>
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileDeleteCommunication",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileDeleteCommunication(string MobileDeleteCommunicationInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               // ElapsedMilliseconds is a long; dividing by the double 1000.0 keeps the fraction,
               // so 42 ms becomes 0.042 seconds.
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileDeleteCommunication";                    
                    _logger.Debug("{0}In 'MobileDeleteCommunication' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileDeleteCommunication");

                    // The manager is resolved before the body is read, so a failing lookup ends
                    // the call without touching the request content.
                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteCommunication");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The entity is passed to DoProcess unchanged, so the type argument here has
                    // to be the one the resolved manager handles.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileDeleteCommunicationInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileDeleteCommunicationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteCommunication.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileDeleteCommunication.DoProcess()..Trying to save to session (if any)..");
                    // Saving after serialization means state is persisted only when a response
                    // string has been produced.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileDeleteCommunication service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // Business failures surface to the client as status 400.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileDeleteCommunication service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    // rex is passed as the inner exception, so its details stay attached to the
                    // DataServiceException.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileDeleteCommunication service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Removing the key here, rather than at the end of the try, keeps it from staying
                // on the request when a catch rethrows.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// The attribute order differs from the neighbouring operations but has no effect. This is
        /// a Bare POST at "MobileGetAutheBusinessURL" that parses MobileGetAutheBusinessURLInput.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetAutheBusinessURL",BodyStyle=WebMessageBodyStyle.Bare)]
        [SingleResult]  
        public string MobileGetAutheBusinessURL(string MobileGetAutheBusinessURLInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // The operation name stays in HttpContext.Items for the whole call, from this
                    // point until the finally removes it.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetAutheBusinessURL";                    
                    _logger.Debug("{0}In 'MobileGetAutheBusinessURL' Service Operation{0}=============================", Environment.NewLine);
                    
                    // If this throws, it lands in one of the catch blocks below like any other
                    // failure, and the manager is never resolved.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetAutheBusinessURL");

                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetAutheBusinessURL");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    // The logging call receives the full request text before any parsing or
                    // processing.
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Personify.DataServices.EF.Model.Base.DataModel.MobileGetAutheBusinessURLInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetAutheBusinessURLInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    // Each request gets its own provider from the factory; this method shares none
                    // between calls.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetAutheBusinessURL.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetAutheBusinessURL.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    // Control reaches this return only after Save has completed.
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetAutheBusinessURL service operation: {0}", bex.ShortMessage);
                    // The full exception is passed to the logger along with the short message.
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    // The client sees the same prefixed text that was logged, not rex.Message
                    // alone.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // Exceptions that are neither business nor runtime failures are turned into a
                    // DataServiceException by ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// Same sequence as the operations above, under the name "MobileGetContactItemDetail" with
        /// MobileGetContactItemDetailInput.
        /// </summary>
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetContactItemDetail",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileGetContactItemDetail(string MobileGetContactItemDetailInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // The name stored here must stay in step with the factory key and the
                    // version-check argument below.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetContactItemDetail";                    
                    _logger.Debug("{0}In 'MobileGetContactItemDetail' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetContactItemDetail");

                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactItemDetail");
                    _logger.Trace("Reading request content..");
                    // The request message is read once; after this, requestContents is the only
                    // source for both logging and parsing.
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The Content-Type of the current request decides how the text is parsed.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileGetContactItemDetailInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetContactItemDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactItemDetail.DoProcess()..and serialize the response");
                    // Processing and serialization are chained, so the serialized string is the
                    // only result kept.
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetContactItemDetail.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    // The duration is reported in seconds: 3000 ms becomes 3.0.
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetContactItemDetail service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // A business failure becomes a 400 with code PersonifyError.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    // Runtime failures use the code PersonifyRuntimeError and carry the prefixed
                    // message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // All remaining exception types are handed to ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Runs whether the inner try returned or a catch rethrew.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// The attributes are listed in the opposite order here, with the same effect. The route is
        /// "MobileGetContactListing" and the input type is MobileGetContactListingInput.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetContactListing",BodyStyle=WebMessageBodyStyle.Bare)]
        [SingleResult]  
        public string MobileGetContactListing(string MobileGetContactListingInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // Set before the version check, so the name is already on the request if that
                    // check throws.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetContactListing";                    
                    _logger.Debug("{0}In 'MobileGetContactListing' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetContactListing");

                    // The lookup key matches the operation name used throughout this method.
                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactListing");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // Parse failures here skip state creation and go straight to the catch blocks.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileGetContactListingInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetContactListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactListing.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetContactListing.DoProcess()..Trying to save to session (if any)..");
                    // Skipped whenever DoProcess or Serialize throws.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetContactListing service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // ShortMessage, not Message, is what the client receives for business
                    // failures.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // The exception returned by ExceptionManager is thrown from this catch, and
                    // the finally still runs.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Clears the name regardless of outcome.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

        /// <summary>
        /// Same pipeline as the other operations, under the name "MobileGetCustomerPreferences"
        /// with MobileGetCustomerPreferencesInput.
        /// </summary>
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetCustomerPreferences",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileGetCustomerPreferences(string MobileGetCustomerPreferencesInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    // Recording the name first means that every later step of this call runs with
                    // it set on the request.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetCustomerPreferences";                    
                    _logger.Debug("{0}In 'MobileGetCustomerPreferences' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetCustomerPreferences");

                    // The factory key must equal this operation's name string; a mismatch resolves
                    // a different manager or none.
                    IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetCustomerPreferences");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The parsed entity is the only input passed on to DoProcess.
                    Personify.DataServices.EF.Model.Base.DataModel.MobileGetCustomerPreferencesInput entity = requestContents.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.MobileGetCustomerPreferencesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetCustomerPreferences.DoProcess()..and serialize the response");
                    // On success, the result is serialized in the format reported by
                    // GetOutputFormat.
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetCustomerPreferences.DoProcess()..Trying to save to session (if any)..");
                    // State is persisted only after serialization succeeds.
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    // Returns the string built by ReturnResponseForServiceOperations, not the raw
                    // serialized value.
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetCustomerPreferences service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    // Business failures become 400 PersonifyError with the short message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetCustomerPreferences service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    // Runtime failures become 400 PersonifyRuntimeError with the full prefixed
                    // message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetCustomerPreferences service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    // Any other failure is converted by ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                // Removes the operation name on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }                                    
        }

    }
}
