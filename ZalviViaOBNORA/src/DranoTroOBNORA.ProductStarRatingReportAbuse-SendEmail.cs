using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.Persistence;
using System;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
		[WebInvoke(Method = "POST", UriTemplate = "ProductStarRatingReportAbuse", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string   ProductStarRatingReportAbuse(string ProductStarRatingReportAbuseInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                ProductStarRatingReportAbuseInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ProductStarRatingReportAbuse";

                    _logger.Debug("{0}In 'ProductStarRatingReportAbuse' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "ProductStarRatingReportAbuse", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ProductStarRatingReportAbuse");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<ProductStarRatingReportAbuseInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute ProductStarRatingReportAbuse.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed ProductStarRatingReportAbuse.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		        
		/// <summary>
		/// Service Operation Name : ReverseReceipt
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "ReverseReceipt", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string ReverseReceipt(string ReverseReceiptInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                ReverseReceiptInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ReverseReceipt";

                    _logger.Debug("{0}In 'ReverseReceipt' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "ReverseReceipt", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ReverseReceipt");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<ReverseReceiptInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute ReverseReceipt.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed ReverseReceipt.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing ReverseReceipt service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing ReverseReceipt service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing ReverseReceipt service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		        
		/// <summary>
		/// Service Operation Name : SaveCusSegmentControl
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "SaveCusSegmentControl", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string SaveCusSegmentControl(string SaveCusSegmentControlInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                SaveCusSegmentControlInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCusSegmentControl";

                    _logger.Debug("{0}In 'SaveCusSegmentControl' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "SaveCusSegmentControl", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveCusSegmentControl");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<SaveCusSegmentControlInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute SaveCusSegmentControl.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed SaveCusSegmentControl.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing SaveCusSegmentControl service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveCusSegmentControl service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveCusSegmentControl service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		        
		/// <summary>
		/// Service Operation Name : SaveCustomerSubAuditInfo
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "SaveCustomerSubAuditInfo", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string SaveCustomerSubAuditInfo(string SaveCustomerSubAuditInfoInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                SaveCustomerSubAuditInfoInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCustomerSubAuditInfo";

                    _logger.Debug("{0}In 'SaveCustomerSubAuditInfo' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "SaveCustomerSubAuditInfo", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveCustomerSubAuditInfo");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<SaveCustomerSubAuditInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute SaveCustomerSubAuditInfo.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed SaveCustomerSubAuditInfo.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		
		[WebInvoke(Method = "POST", UriTemplate = "SaveGuestCustomer", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string   SaveGuestCustomer(string SaveCustomerInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                SaveCustomerInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveGuestCustomer";

                    _logger.Debug("{0}In 'SaveGuestCustomer' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "SaveGuestCustomer", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveGuestCustomer");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<SaveCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute SaveGuestCustomer.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed SaveGuestCustomer.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing SaveGuestCustomer service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveGuestCustomer service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveGuestCustomer service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		        
		/// <summary>
		/// Service Operation Name : SaveShoppingCartOrder
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "SaveShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string SaveShoppingCartOrder(string SaveShoppingCartOrderInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                SaveShoppingCartOrderInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveShoppingCartOrder";

                    _logger.Debug("{0}In 'SaveShoppingCartOrder' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "SaveShoppingCartOrder", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveShoppingCartOrder");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<SaveShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute SaveShoppingCartOrder.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed SaveShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing SaveShoppingCartOrder service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveShoppingCartOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SaveShoppingCartOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
		        
		/// <summary>
		/// Service Operation Name : SendEmail
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "SendEmail", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string SendEmail(string SendEmailInput)
		{
            string outputBusinessEntity = string.Empty;
            try
	        {  			
			    Stopwatch stopwatch;
			    IServiceOperationManager serviceOpBusiness;

                string CompleteRequest;
                SendEmailInput businessEntity;
                IBocStateProvider milerelState;

                try
                {
                    // Start stopwatch
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Store the service operation name in the request's context. We use this key later in one of the 
                    // response formatters to get the correct output directive from the output map entry
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SendEmail";

                    _logger.Debug("{0}In 'SendEmail' Service Operation{0}=============================", Environment.NewLine);

                    // Check whether minimum floor version is configured or not.
                    Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                                                "SendEmail", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.OperationService);

				    // Get service operation manager instance using factory
				    serviceOpBusiness = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SendEmail");

				    _logger.Trace("Reading request content..");

				    // Read incoming message from service operation context
				    CompleteRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Log incoming message if Request/Response service operation logging is enabled
                    LogServiceOperationRequest(CompleteRequest);

				    // Deserialize the incoming message
				    _logger.Trace("Trying to deserialize the entity sent..");
				    businessEntity = CompleteRequest.ToBusinessEntity<SendEmailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				    // Get new instance of state manager instance. This state manager will be used by service operation to save temporary state (as pass to IIS DLL).
				    // Data will persist for one request lifespan only.
				    _logger.Trace("Deserialization done..Getting StateMgr ready..");
				    milerelState = BocStateFactory.GetNewInstance();

				    // Call the service operation and serialize the response using the "OutputFormatter" configured in configuration file and sent it back to the consumer
				    _logger.Trace("StateMgr is ready..Trying to execute SendEmail.DoProcess()..and serialize the response");
				    outputBusinessEntity = serviceOpBusiness.DoProcess(milerelState, businessEntity).Serialize(GetOutputFormat());

				    // Save persistence manager data if any of its objects were affected by the service operation.
                    // Data will be persisted to session (as configured in config file) and can be retrived later
				    _logger.Trace("Executed SendEmail.DoProcess()..Trying to save to session (if any)..");
				    milerelState.Save();

				    // Write response into stream and flush to the client.
				    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    
                    return ReturnResponseForServiceOperations(outputBusinessEntity, stopwatch.ElapsedMilliseconds / 1000.0);
                }

                catch (BusinessException ex)
                {
                    string errMsg = string.Format("Exception occured while executing SendEmail service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errMsg, ex);
                    throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SendEmail service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format("Runtime exception occured while executing SendEmail service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
    		}
	        finally
	        {
		        // Clean the context after the service operation.
		        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
	        }
        }
    }
}
