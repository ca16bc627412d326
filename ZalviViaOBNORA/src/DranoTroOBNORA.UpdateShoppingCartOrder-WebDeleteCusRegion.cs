using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;
using System.Net.Http.Formatting;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Data.Services;
using System.Data.Services.Providers;

using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA.DataModel;

using Obpm = Personify.DataServices.EF.Model.OBNORA;

using Personify.Persistence;
using Personify.Logging;


namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<Personify.DataServices.EF.Model.OBNORA.DataModel.PersonifyEntitiesOBNORA>
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /* Separate logger type for all requests and responses 
         * For service operations we are logging the content of request and response separately
         * However in case of entities the request and response is logged with respect to the same
         * namespaces used for debug and error logging */
        private static Logger _loggerRequestResponseEntities = LogManager.GetLogger("Personify.DataServices.RequestResponse.Entities");

        /*This logger is used for service operations only */
        private static Logger _loggerRequestResponseServiceOperations = LogManager.GetLogger("Personify.DataServices.RequestResponse.ServiceOperations");


        // This is the entry-point for user-defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UpdateShoppingCartOrder")]
        public string UpdateShoppingCartOrder(string UpdateShoppingCartOrderInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateShoppingCartOrder";

                   _logger.Debug("{0}In 'UpdateShoppingCartOrder' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateShoppingCartOrder", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateShoppingCartOrder");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.UpdateShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute UpdateShoppingCartOrder.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed UpdateShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing UpdateShoppingCartOrder service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing UpdateShoppingCartOrder service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing UpdateShoppingCartOrder service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UpdateSSOEmail")]
        public string UpdateSSOEmail(string UpdateSSOEmailInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOEmail";

                   _logger.Debug("{0}In 'UpdateSSOEmail' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateSSOEmail", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOEmail");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.UpdateSSOEmailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOEmail.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed UpdateSSOEmail.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing UpdateSSOEmail service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOEmail service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOEmail service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UpdateSSOPassword")]
        public string UpdateSSOPassword(string UpdateSSOPasswordInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOPassword";

                   _logger.Debug("{0}In 'UpdateSSOPassword' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateSSOPassword", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOPassword");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   // The request carries credentials, so its content is not written to the log
				   LogServiceOperationRequest("[UpdateSSOPassword request content withheld]");

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.UpdateSSOPasswordInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOPassword.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed UpdateSSOPassword.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing UpdateSSOPassword service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOPassword service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOPassword service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UpdateSSOUsername")]
        public string UpdateSSOUsername(string UpdateSSOUsernameInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOUsername";

                   _logger.Debug("{0}In 'UpdateSSOUsername' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "UpdateSSOUsername", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOUsername");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.UpdateSSOUsernameInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOUsername.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed UpdateSSOUsername.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing UpdateSSOUsername service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOUsername service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing UpdateSSOUsername service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user-defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UploadCusImage")]
        public string UploadCusImage(string UploadCusImageInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UploadCusImage";

                   _logger.Debug("{0}In 'UploadCusImage' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "UploadCusImage", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UploadCusImage");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.UploadCusImageInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute UploadCusImage.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed UploadCusImage.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing UploadCusImage service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing UploadCusImage service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing UploadCusImage service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user-defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "WebCreateCusRegion")]
        public string WebCreateCusRegion(string WebCreateCusRegionInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "WebCreateCusRegion";

                   _logger.Debug("{0}In 'WebCreateCusRegion' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "WebCreateCusRegion", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("WebCreateCusRegion");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.WebCreateCusRegionInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute WebCreateCusRegion.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed WebCreateCusRegion.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing WebCreateCusRegion service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing WebCreateCusRegion service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing WebCreateCusRegion service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }



        // This is the entry-point for user defined service operations
        // When requests for service operations come in, they start off here
        // From here, we need to locate and dispatch the request to the associated service operation manager
        [SingleResult]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "WebDeleteCusRegion")]
        public string WebDeleteCusRegion(string WebDeleteCusRegionInput)
        {
               string returnResponse = string.Empty;

               try
               {
                   // Get StartTime To log total execution time for the Service Operation
                   Stopwatch sw = new Stopwatch();
                   sw.Start();

                   // Set this so that we can set the audit user in a trigger later
                   HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "WebDeleteCusRegion";

                   _logger.Debug("{0}In 'WebDeleteCusRegion' Service Operation{0}=============================", Environment.NewLine);

                   // Check to see if the floor version of this model satisfies the API version sent in by the consumer
                   // If not, BusinessException will be thrown
                   Utils.CheckAPIFloorVersion(ModelAssemblyName, "WebDeleteCusRegion", Utils.ServiceNameType.ServiceOperation);

                   // Now go get the requested service op manager instance
                   IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("WebDeleteCusRegion");

                   _logger.Trace("Reading request content..");
                   var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				   LogServiceOperationRequest(requestMessage);

                   _logger.Trace("Trying to deserialize the entity sent..");
                   var bom = requestMessage.ToBusinessEntity<Obpm.DataModel.WebDeleteCusRegionInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                   _logger.Trace("Deserialization done..Getting StateMgr ready..");
                   var state = BocStateFactory.GetNewInstance();

                   _logger.Trace("StateMgr is ready..Trying to execute WebDeleteCusRegion.DoProcess()..and serialize the response");
                   returnResponse = serviceOp.DoProcess(state, bom).Serialize(GetOutputFormat());

                   _logger.Trace("Executed WebDeleteCusRegion.DoProcess()..Trying to save to session (if any)..");
                   state.Save();

                   _logger.Trace("Saved to session..returning the xml/json back to consumer");
                   return ReturnResponseForServiceOperations(returnResponse, sw.ElapsedMilliseconds / 1000.0);
               }
               catch (BusinessException e)
               {
                   // If BusinessExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Exception occured while executing WebDeleteCusRegion service operation: {0}", e.ShortMessage);

                   // Log to debug for BusinessExceptions
                   _loggerRequestResponseServiceOperations.DebugException(strError, e);

                   throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
               }
               catch (RuntimeException e)
               {
                   // If RuntimeExceptions are thrown, return a DataServiceExceptio with a 400 response back to the client
                   string strError = string.Format("Runtime exception occured while executing WebDeleteCusRegion service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw new DataServiceException(400, "PersonifyRuntimeError", strError, "US-EN", e);
               }
               catch (Exception e)
               {
                   // For all other exceptions (not supposed to reach here), let the ExceptionManager build the DataServiceException for the client
                   string strError = string.Format("Runtime exception occured while executing WebDeleteCusRegion service operation: {0}", e.Message);

                   // Log to error
                   _loggerRequestResponseServiceOperations.ErrorException(strError, e);

                   throw ExceptionManager.CreateDataServiceException(e);
               }
               finally
               {
                   // Do this all the time to make sure that nothing funky happens with the context later
                   HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
               }
        }
    }
}
