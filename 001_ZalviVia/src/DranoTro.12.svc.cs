using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Web;
using Milerel.DataServices.EF.Model.Base.DataModel;
using System.Web;
using System.Dynamic;
using System.Web.SessionState;
using System.Security;
using Milerel.Logging;
using System.Diagnostics;
using System.Web.Configuration;
using Milerel.DataServices.Serialization;
using Milerel.DataServices.Common;
using Milerel.DataServices.Common.Exceptions;
using Milerel.Persistence;
using Milerel.DataServices.Common.Interfaces;
using Milerel.DataServices.Common.Factories;
using Milerel.DataServices.Common.Helpers;

namespace ZalviVia
{
    public partial class DranoTro : DataService<MilerelEntitiesBase>
    {
        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileApplyPaymentAndSaveOrder",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileApplyPaymentAndSaveOrder(string MobileApplyPaymentAndSaveOrderInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileApplyPaymentAndSaveOrder";                    
                    _logger.Debug("{0}In 'MobileApplyPaymentAndSaveOrder' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileApplyPaymentAndSaveOrder");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileApplyPaymentAndSaveOrder");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileApplyPaymentAndSaveOrderInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileApplyPaymentAndSaveOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileApplyPaymentAndSaveOrder.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileApplyPaymentAndSaveOrder.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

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
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileDeleteAddress";                    
                    _logger.Debug("{0}In 'MobileDeleteAddress' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileDeleteAddress");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteAddress");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileDeleteAddressInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileDeleteAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteAddress.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileDeleteAddress.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileDeleteAddress service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

        [SingleResult]  
        [WebInvoke(Method = "POST", UriTemplate = "MobileDeleteCommunication",BodyStyle=WebMessageBodyStyle.Bare)]
        public string MobileDeleteCommunication(string MobileDeleteCommunicationInput)
        {           
            string serializedReurnValue = string.Empty;
            try
            {
              
               Stopwatch watch = new Stopwatch();
                try
                {
                    watch.Start();
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileDeleteCommunication";                    
                    _logger.Debug("{0}In 'MobileDeleteCommunication' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileDeleteCommunication");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteCommunication");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileDeleteCommunicationInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileDeleteCommunicationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteCommunication.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileDeleteCommunication.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileDeleteCommunication service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileDeleteCommunication service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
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
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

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
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileGetAutheBusinessURL";                    
                    _logger.Debug("{0}In 'MobileGetAutheBusinessURL' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetAutheBusinessURL");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileGetAutheBusinessURL");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileGetAutheBusinessURLInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileGetAutheBusinessURLInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetAutheBusinessURL.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetAutheBusinessURL.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetAutheBusinessURL service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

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
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileGetContactItemDetail";                    
                    _logger.Debug("{0}In 'MobileGetContactItemDetail' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetContactItemDetail");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactItemDetail");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileGetContactItemDetailInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileGetContactItemDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactItemDetail.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetContactItemDetail.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetContactItemDetail service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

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
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileGetContactListing";                    
                    _logger.Debug("{0}In 'MobileGetContactListing' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetContactListing");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactListing");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileGetContactListingInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileGetContactListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactListing.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetContactListing.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetContactListing service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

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
                    HttpContext.Current.Items[MilerelServiceOperationNameKey] = "MobileGetCustomerPreferences";                    
                    _logger.Debug("{0}In 'MobileGetCustomerPreferences' Service Operation{0}=============================", Environment.NewLine);
                    
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetCustomerPreferences");

                    IServiceOperationManager manager = MilerelServiceOperationFactory.GetServiceOpManagerInstance("MobileGetCustomerPreferences");
                    _logger.Trace("Reading request content..");
                    string requestContents = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(requestContents);
                                            
                    _logger.Trace("Trying to deserialize the entity sent..");
                    Milerel.DataServices.EF.Model.Base.DataModel.MobileGetCustomerPreferencesInput entity = requestContents.ToBusinessEntity<Milerel.DataServices.EF.Model.Base.DataModel.MobileGetCustomerPreferencesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetCustomerPreferences.DoProcess()..and serialize the response");
                    serializedReurnValue = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());
                    _logger.Trace("Executed MobileGetCustomerPreferences.DoProcess()..Trying to save to session (if any)..");
                    stateMgr.Save();
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");                    
                    return ReturnResponseForServiceOperations(serializedReurnValue,(watch.ElapsedMilliseconds/1000.0));
                                                           
                }
                catch (BusinessException bex)
                {
                    string message = string.Format("Exception occured while executing MobileGetCustomerPreferences service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, bex);                    
                    throw new System.Data.Services.DataServiceException(400, "MilerelError", bex.ShortMessage, "US-EN", bex);
                }
                catch (RuntimeException rex)
                {
                    string message = string.Format("Runtime exception occured while executing MobileGetCustomerPreferences service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                    throw new System.Data.Services.DataServiceException(400, "MilerelRuntimeError", message, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    
                    string message = string.Format("Runtime exception occured while executing MobileGetCustomerPreferences service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);                    
                    throw ExceptionManager.CreateDataServiceException(ex);
                }

            }
            finally
            {           
                
                HttpContext.Current.Items.Remove(MilerelServiceOperationNameKey);
            }                                    
        }

    }
}
