namespace ZalviVia.OBNORA
{
    using Personify.DataServices.Common.Constants;
    using Personify.DataServices.Common.Exceptions;
    using Personify.DataServices.Common.Factories;
    using Personify.DataServices.Common.Helpers;
    using Personify.DataServices.Common.Interfaces;
    using Personify.DataServices.EF.Model.OBNORA.DataModel;
    using Personify.DataServices.Serialization;
    using Personify.Logging;
    using Personify.Persistence;
    using System;
    using System.Diagnostics;
    using System.Data.Services;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.ServiceModel.Activation;
    using Personify.DataServices.Common.Helpers;
    using System.Web;

    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        #region - Service Operations -

        [WebInvoke(Method = "POST",
                   UriTemplate = "GetWebCusSegments",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetWebCusSegments(string WebCusSegControlsInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetWebCusSegments";

                _logger.Debug(Environment.NewLine + "In '" + "GetWebCusSegments" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetWebCusSegments", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetWebCusSegments");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                WebCusSegControlsInput channelContext = strRequest.ToBusinessEntity<WebCusSegControlsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetWebCusSegments.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetWebCusSegments.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing GetWebCusSegments service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetWebCusSegments service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing GetWebCusSegments service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
            
            
        }

        [WebInvoke(Method = "POST",
                   UriTemplate = "GetZipLinkedChapters",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetZipLinkedChapters(string GetZipLinkedChaptersInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetZipLinkedChapters";

                _logger.Debug(Environment.NewLine + "In '" + "GetZipLinkedChapters" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetZipLinkedChapters", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetZipLinkedChapters");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                GetZipLinkedChaptersInput channelContext = strRequest.ToBusinessEntity<GetZipLinkedChaptersInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetZipLinkedChapters.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed GetZipLinkedChapters.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing GetZipLinkedChapters service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing GetZipLinkedChapters service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing GetZipLinkedChapters service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
            
            
        }

        [WebInvoke(Method = "POST",
                   UriTemplate = "InvalidateCache",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string InvalidateCache(string InvalidateCacheInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "InvalidateCache";

                _logger.Debug(Environment.NewLine + "In '" + "InvalidateCache" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "InvalidateCache", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("InvalidateCache");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                InvalidateCacheInput channelContext = strRequest.ToBusinessEntity<InvalidateCacheInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute InvalidateCache.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed InvalidateCache.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing InvalidateCache service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing InvalidateCache service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing InvalidateCache service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
            
            
        }

        [WebInvoke(Method = "POST",
                   UriTemplate = "MarkCustomerAddressAsBad",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MarkCustomerAddressAsBad(string CustomerAddressesInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MarkCustomerAddressAsBad";

                _logger.Debug(Environment.NewLine + "In '" + "MarkCustomerAddressAsBad" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MarkCustomerAddressAsBad", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MarkCustomerAddressAsBad");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                CustomerAddressesInput channelContext = strRequest.ToBusinessEntity<CustomerAddressesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MarkCustomerAddressAsBad.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed MarkCustomerAddressAsBad.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing MarkCustomerAddressAsBad service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing MarkCustomerAddressAsBad service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing MarkCustomerAddressAsBad service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        [WebInvoke(Method = "POST",
                   UriTemplate = "MeetingRegistration",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MeetingRegistration(string MeetingRegistrationInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MeetingRegistration";

                _logger.Debug(Environment.NewLine + "In '" + "MeetingRegistration" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MeetingRegistration", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MeetingRegistration");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                MeetingRegistrationInput channelContext = strRequest.ToBusinessEntity<MeetingRegistrationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MeetingRegistration.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed MeetingRegistration.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing MeetingRegistration service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing MeetingRegistration service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing MeetingRegistration service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Add Contact to Personify that is created via Mobile
        /// </summary>
        /// <param name="MobileContactActivityDetail"></param>
        /// <returns></returns>
        [WebInvoke(Method = "POST",
                   UriTemplate = "MobileAddNewContactRecord",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileAddNewContactRecord(string MobileContactActivityDetail)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddNewContactRecord";

                _logger.Debug(Environment.NewLine + "In '" + "MobileAddNewContactRecord" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileAddNewContactRecord", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddNewContactRecord");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                MobileContactActivityDetail channelContext = strRequest.ToBusinessEntity<MobileContactActivityDetail>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileAddNewContactRecord.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileAddNewContactRecord.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing MobileAddNewContactRecord service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing MobileAddNewContactRecord service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing MobileAddNewContactRecord service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Add an item to the cart for a request made via Mobile
        /// </summary>
        /// <param name="MobileAddToCartInput"></param>
        /// <returns></returns>
        [WebInvoke(Method = "POST",
                   UriTemplate = "MobileAddToCart",
                   BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string MobileAddToCart(string MobileAddToCartInput)
        {
            string response = string.Empty;

            try
            {
                // Start recording time for this service operation request..
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // Update the  HttpContextItem with the name of the service operation to identify, log and record the service performance
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddToCart";

                _logger.Debug(Environment.NewLine + "In '" + "MobileAddToCart" + "' Service Operation" + Environment.NewLine + "=============================");

                // Check API Floor Version..If minimum API Floor Version Requirement is not met..Throw ConfigurationSettingException
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileAddToCart", Utils.ServiceNameType.Data);

                // Get instance of Common Service Operations Manager.
                IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddToCart");

                _logger.Trace("Reading request content..");

                // Read the received serialized string from buffer without disturbing it..
                string strRequest = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(strRequest);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialize the request message based on passed content type..
                MobileAddToCartInput channelContext = strRequest.ToBusinessEntity<MobileAddToCartInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get new instance of state provider..
                IBocStateProvider boState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileAddToCart.DoProcess()..and serialize the response");

                // Perform the required processing and return the result
                response = serviceOpMgr.DoProcess(boState, channelContext).Serialize(GetOutputFormat());

                _logger.Trace("Executed MobileAddToCart.DoProcess()..Trying to save to session (if any)..");

                // Save the updated state provider back to the session
                boState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, stopWatch.ElapsedMilliseconds / 1000.00);
            }
            catch (BusinessException bu)
            {
                string msg = string.Format("Exception occured while executing MobileAddToCart service operation: {0}", bu.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, bu);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyError", bu.ShortMessage, "US-EN", bu);
            }
            catch (RuntimeException ex)
            {
                string msg = string.Format("Runtime exception occured while executing MobileAddToCart service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);

                throw new DataServiceException((int)System.Net.HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception e)
            {
                string msg = string.Format("Runtime exception occured while executing MobileAddToCart service operation: {0}", e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, e);

                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Remvove the HttpContextItem for ServiceOperationName..
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion
    }
}
