using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Helpers;
using DataModel = Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Factories;
using Personify.Persistence;
using Personify.DataServices.Common;
using Personify.DataServices.Common.Interfaces;
using System.Net;
using System.Diagnostics;


namespace ZalviVia.OBNORA
{
    /// <summary>
    /// Class to implement all the WCF Data Service methods
    /// </summary>
    public partial class DranoTroOBNORA : DataService<DataModel.PersonifyEntitiesOBNORA>
    {
        #region Service Operations


        /// <summary>
        /// CreateCompany
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateCompany", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateCompany(String SaveCustomerInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateCompany";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateCompany' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateCompany");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateCompany");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.SaveCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateCompany.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateCompany.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateCompany service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateCompany service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateCompany service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateGDPRConsentService
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateGDPRConsentService", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateGDPRConsentService(String GDPRConsentInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateGDPRConsentService";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateGDPRConsentService' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateGDPRConsentService");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateGDPRConsentService");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.GDPRConsentInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateGDPRConsentService.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateGDPRConsentService.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateGDPRConsentService service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateGDPRConsentService service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateGDPRConsentService service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateIndividual
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateIndividual", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateIndividual(String SaveCustomerInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateIndividual";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateIndividual' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateIndividual");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateIndividual");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.SaveCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateIndividual.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateIndividual.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateIndividual service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateIndividual service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateIndividual service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateOrder
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateOrder(String CreateOrderInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateOrder";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateOrder' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateOrder");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateOrder");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.CreateOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateOrder.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateOrder.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateOrder service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateOrder service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateOrder service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateOrUpdateAddress
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateOrUpdateAddress", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateOrUpdateAddress(String SaveAddressInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateOrUpdateAddress";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateOrUpdateAddress' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateOrUpdateAddress");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateOrUpdateAddress");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.SaveAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateOrUpdateAddress.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateOrUpdateAddress.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateOrUpdateAddress service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateOrUpdateAddress service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateOrUpdateAddress service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateShoppingCartOrder
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateShoppingCartOrder(String CreateShoppingCartOrderInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateShoppingCartOrder";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateShoppingCartOrder' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateShoppingCartOrder");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateShoppingCartOrder");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.CreateShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateShoppingCartOrder.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateShoppingCartOrder service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateShoppingCartOrder service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateShoppingCartOrder service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

    /// <summary>
        /// CreateWebRequestAddress
        /// </summary>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "CreateWebRequestAddress", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateWebRequestAddress(String CreateWebRequestAddressInput)
        {
            string returnResponse = String.Empty;
            try
            {
                var t = new Stopwatch(); t.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateWebRequestAddress";

                //Um.. let's log some info about what we are doing
                _logger.Debug("{0}In 'CreateWebRequestAddress' Service Operation{0}=============================",Environment.NewLine );

                // To check whether the Application calling this API is compatible with this API or not!
                Personify.DataServices.Common.Helpers.Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateWebRequestAddress");

                //ok..let's get an instance of new or old resource
                //when new or upgrade, we proceed here:
                IServiceOperationManager lServiceOperationMgr =
                    PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateWebRequestAddress");

                //ok..so we passed all overloading and versioning test...let's proceed
                _logger.Trace("Reading request content..");
                //grab the request..could be json or xml!
				string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

				//log the request!
				LogServiceOperationRequest(requestContent);
                //let's deserialize the request which is 
                //coming in string(could be in xml or json)
                _logger.Trace("Trying to deserialize the entity sent..");

                var entityInputPersonifyEntities = requestContent.ToBusinessEntity<DataModel.CreateWebRequestAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                //State Manager is returned here
                IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();
       
                _logger.Trace("StateMgr is ready..Trying to execute CreateWebRequestAddress.DoProcess()..and serialize the response");
                // DoProcess returns updated entity as the return object
                returnResponse = lServiceOperationMgr.DoProcess(stateMgr, entityInputPersonifyEntities).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateWebRequestAddress.DoProcess()..Trying to save to session (if any)..");
                // save current stateMgr as Session
                // must be defined in the sub class implementations as well
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(returnResponse,t.ElapsedMilliseconds/1000.0);


            }
            catch (BusinessException e)
            {
                var exceptionMessage = $"Exception occured while executing CreateWebRequestAddress service operation: {e.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(exceptionMessage, e);


                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException rEx)
            {                
                var exceptionMessage = $"Runtime exception occured while executing CreateWebRequestAddress service operation: {rEx.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, rEx);

                throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", exceptionMessage, "US-EN", rEx);

            }
            catch (Exception ex)
            {
                
                var exceptionMessage = $"Runtime exception occured while executing CreateWebRequestAddress service operation: {ex.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(exceptionMessage, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
#endregion Service Operations
    }
}
