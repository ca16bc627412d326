/*
 * Exposes seven POST service operations that share one request pipeline, differing only in the
 * operation name literal and the input entity type. Each call tags the current HTTP request with
 * its operation name and starts a timer. It then runs a floor-version check, gets an operation
 * manager by name from a factory, and reads the raw request body, logging it before deserializing
 * it by the request's content type. The manager's DoProcess runs against a fresh state object, and
 * the serialized result is returned with the elapsed time once that state is saved. Failures
 * become DataServiceException through three catch tiers, and a finally block clears the request
 * tag on every exit path.
 */
using System;
using System.Data.Services;
using System.Web;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.EF.Model.OBNORA.DataModel;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {        
        /// <summary>
        /// Bare body style means the POST body is not wrapped in an element named after the
        /// operation. The URI template is the same literal used for the request-items tag, the
        /// version check and the factory lookup below.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AuthorizePersonifyUser", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AuthorizePersonifyUser(string AuthorizePersonifyUserInput)
        {            
            // Stays empty unless DoProcess and serialization both succeed, and is only read on the
            // success path.
            var outputData = string.Empty;            
            // Everything from timing to the response sits inside the try, so any failure,
            // including the version check, reaches the catch tiers below and then the finally
            // cleanup.
            try
            {
                // Started before the version check and the body read, so the reported time covers
                // the whole operation, not just DoProcess.
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                // Stored in the per-request items so code running later within this same request
                // can read which operation is active; the finally block removes it whether the
                // call returns or throws.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AuthorizePersonifyUser";

                // Debug and trace output go through _logger, while failures are written to the
                // separate _loggerRequestResponseServiceOperations logger in the catch blocks.
                _logger.Debug("{0}In 'AuthorizePersonifyUser' Service Operation{0}=============================", Environment.NewLine);
                // Runs before the manager lookup and the body read; any exception it raises skips
                // every later step and goes through the catch tiers.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AuthorizePersonifyUser", Utils.ServiceNameType.ComplexWebService);

                // The lookup key is the same literal as the URI template and the items tag, so
                // renaming the operation means changing all of them together.
                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AuthorizePersonifyUser");

                _logger.Trace("Reading request content..");
                // The body is read from the current WCF request message as a single string, and
                // that one string feeds both the request log and deserialization.
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				// Logged before deserialization, so a body that fails to parse is still recorded
				// before the exception leaves this try.
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                // The Content-Type header is passed to GetSourceFormatting, which picks the format
                // the body is parsed with.
                AuthorizePersonifyUserInput _AuthorizePersonifyUserInput = strInput.ToBusinessEntity<AuthorizePersonifyUserInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state object is created for each call. It is handed to DoProcess and saved
                // only after DoProcess and serialization have both returned.
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute AuthorizePersonifyUser.DoProcess()..and serialize the response");
                // DoProcess and Serialize run in one expression, so a failure in either leaves
                // outputData empty and skips the Save below.
                outputData = _serviceOpMgr.DoProcess(_bocState, _AuthorizePersonifyUserInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed AuthorizePersonifyUser.DoProcess()..Trying to save to session (if any)..");
                // Reached only when processing and serialization both succeeded, so this method
                // never saves state from a failed call.
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, and dividing by the double 1000.00 keeps the
                // fraction: 1534 ms gives 1.534 seconds, where an integer 1000 would give 1.
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                // Business failures are logged at debug level, and only the short message goes
                // back to the client, with status 400 and the original exception kept as the inner
                // exception.
                string strMessage = string.Format("Exception occured while executing AuthorizePersonifyUser service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                // Runtime failures are logged at error level. Unlike the business case, the client
                // message is the full prefixed text naming the operation, again sent as a 400 with
                // the exception kept as inner.
                string strMessage2 = string.Format("Runtime exception occured while executing AuthorizePersonifyUser service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                // Any exception that matched neither tier above is logged at error level and
                // converted by ExceptionManager.CreateDataServiceException. The status code then
                // comes from that helper rather than being fixed here.
                string strMessage = string.Format("Runtime exception occured while executing AuthorizePersonifyUser service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                // Runs on success and after any catch rethrows, so the operation-name entry never
                // outlives the operation on this request.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
                
        /// <summary>
        /// Same order of steps as the operation above. The name literal recurs in the template, the
        /// items tag, the version check, the factory lookup and every log message, and all of them
        /// must agree.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "CalculateShippingAndTaxForCart", BodyStyle = WebMessageBodyStyle.Bare)]
        public string CalculateShippingAndTaxForCart(string CalculateShippingAndTaxForCartInput)
        {
            var outputData = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CalculateShippingAndTaxForCart";

                _logger.Debug("{0}In 'CalculateShippingAndTaxForCart' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CalculateShippingAndTaxForCart", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CalculateShippingAndTaxForCart");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                // A parse failure here happens before the state object exists, so there is nothing
                // to save and the call goes straight to the catch tiers.
                CalculateShippingAndTaxForCartInput _CalculateShippingAndTaxForCartInput = strInput.ToBusinessEntity<CalculateShippingAndTaxForCartInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CalculateShippingAndTaxForCart.DoProcess()..and serialize the response");
                outputData = _serviceOpMgr.DoProcess(_bocState, _CalculateShippingAndTaxForCartInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed CalculateShippingAndTaxForCart.DoProcess()..Trying to save to session (if any)..");
                // This is the last step that can fail before the response. If it throws, the
                // already serialized outputData is discarded and the client gets an error instead.
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                // The client sees only ShortMessage, while the debug log entry gets the prefixed
                // text plus the exception.
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                // Cleared here rather than at the end of the try, because a thrown exception would
                // otherwise leave the tag set for the rest of the request.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
                
        /// <summary>
        /// Only the input type, CancelOrderInput, and the name literal differ from the operations
        /// above; the step order is identical.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "CancelOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        public string CancelOrder(string CancelOrderInput)
        {
            var outputData = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CancelOrder";

                _logger.Debug("{0}In 'CancelOrder' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CancelOrder", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CancelOrder");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                CancelOrderInput _CancelOrderInput = strInput.ToBusinessEntity<CancelOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CancelOrder.DoProcess()..and serialize the response");
                // ReturnResponseForServiceOperations receives the serialized string, not the
                // result object, together with the timing.
                outputData = _serviceOpMgr.DoProcess(_bocState, _CancelOrderInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed CancelOrder.DoProcess()..Trying to save to session (if any)..");
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Returning inside the try still runs the finally block before control leaves the
                // method.
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing CancelOrder service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing CancelOrder service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                // strMessage2 is both logged and sent, so the text the client sees matches the
                // error log entry for this runtime failure.
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing CancelOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// The attributes are listed in the other order here, which has no effect: the operation
        /// still takes a bare POST body at the CheckIfEmailExistsInSSO template.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CheckIfEmailExistsInSSO", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CheckIfEmailExistsInSSO(string EmailInput)
        {            
            var outputData = string.Empty;            
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CheckIfEmailExistsInSSO";

                _logger.Debug("{0}In 'CheckIfEmailExistsInSSO' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CheckIfEmailExistsInSSO", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CheckIfEmailExistsInSSO");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body must fit the EmailInput entity; the parameter name on the method plays
                // no part in how the body is read.
                EmailInput _EmailInput = strInput.ToBusinessEntity<EmailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CheckIfEmailExistsInSSO.DoProcess()..and serialize the response");
                outputData = _serviceOpMgr.DoProcess(_bocState, _EmailInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed CheckIfEmailExistsInSSO.DoProcess()..Trying to save to session (if any)..");
                // Save runs on every success path, whether or not DoProcess changed the state.
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                // The thrown exception replaces ex, but ex travels with it through the helper
                // call, so the original stays reachable only through that conversion.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Same pipeline again, with UserIdInput as the entity the body is parsed into.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CheckIfUserIdExistsInSSO", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CheckIfUserIdExistsInSSO(string UserIdInput)
        {            
            var outputData = string.Empty;            
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CheckIfUserIdExistsInSSO";

                _logger.Debug("{0}In 'CheckIfUserIdExistsInSSO' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CheckIfUserIdExistsInSSO", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CheckIfUserIdExistsInSSO");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                UserIdInput _UserIdInput = strInput.ToBusinessEntity<UserIdInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CheckIfUserIdExistsInSSO.DoProcess()..and serialize the response");
                outputData = _serviceOpMgr.DoProcess(_bocState, _UserIdInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed CheckIfUserIdExistsInSSO.DoProcess()..Trying to save to session (if any)..");
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                // Status 400 is fixed here, so a runtime failure is reported to the client as a
                // request error regardless of its cause.
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                // Without this removal, a later step on this request would read a stale operation
                // name.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Same pipeline, with ConvertCurrencyAmountListInput as the entity type and the manager
        /// registered under ConvertCurrencyAmountList.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "ConvertCurrencyAmountList", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string ConvertCurrencyAmountList(string ConvertCurrencyAmountListInput)
        {            
            var outputData = string.Empty;            
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ConvertCurrencyAmountList";

                _logger.Debug("{0}In 'ConvertCurrencyAmountList' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "ConvertCurrencyAmountList", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ConvertCurrencyAmountList");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                ConvertCurrencyAmountListInput _ConvertCurrencyAmountListInput = strInput.ToBusinessEntity<ConvertCurrencyAmountListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute ConvertCurrencyAmountList.DoProcess()..and serialize the response");
                // Whatever DoProcess returns must support Serialize with the output format.
                outputData = _serviceOpMgr.DoProcess(_bocState, _ConvertCurrencyAmountListInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed ConvertCurrencyAmountList.DoProcess()..Trying to save to session (if any)..");
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // A call that takes 250 ms is reported as 0.25 seconds.
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing ConvertCurrencyAmountList service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing ConvertCurrencyAmountList service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                // The message text names the operation, so runtime errors from this operation can
                // be told apart in client responses.
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing ConvertCurrencyAmountList service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Last operation in the set, sharing the same step order and the same three catch tiers.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CreateAndSaveShoppingCartOrderForSimpleProducts", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateAndSaveShoppingCartOrderForSimpleProducts(string CreateAndSaveOrderForSimpleProductsInput)
        {
            var outputData = string.Empty;
            try
            {
                Stopwatch stopWatch = new Stopwatch();
				stopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateAndSaveShoppingCartOrderForSimpleProducts";

                _logger.Debug("{0}In 'CreateAndSaveShoppingCartOrderForSimpleProducts' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateAndSaveShoppingCartOrderForSimpleProducts", Utils.ServiceNameType.ComplexWebService);

                var _serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateAndSaveShoppingCartOrderForSimpleProducts");

                _logger.Trace("Reading request content..");
                string strInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				
				LogServiceOperationRequest(strInput);
				
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input class is CreateAndSaveOrderForSimpleProductsInput, which does not
                // match the operation name, so it cannot be inferred from the template when adding
                // or renaming operations.
                CreateAndSaveOrderForSimpleProductsInput _CreateAndSaveOrderForSimpleProductsInput = strInput.ToBusinessEntity<CreateAndSaveOrderForSimpleProductsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var _bocState = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateAndSaveShoppingCartOrderForSimpleProducts.DoProcess()..and serialize the response");
                outputData = _serviceOpMgr.DoProcess(_bocState, _CreateAndSaveOrderForSimpleProductsInput).Serialize(GetOutputFormat());

                _logger.Trace("Executed CreateAndSaveShoppingCartOrderForSimpleProducts.DoProcess()..Trying to save to session (if any)..");
                // Saving here follows a successful DoProcess, so state from this call is persisted
                // only when the serialized response is ready.
                _bocState.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(outputData, (stopWatch.ElapsedMilliseconds / 1000.00));
            }
            catch(Personify.DataServices.Common.Exceptions.BusinessException busEx)
            {
                string strMessage = string.Format("Exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}", busEx.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(strMessage, busEx);
                throw new DataServiceException(400, "PersonifyError", busEx.ShortMessage, "US-EN", busEx);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rtEx)
            {
                string strMessage2 = string.Format("Runtime exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}", rtEx.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage2, rtEx);
                throw new DataServiceException(400, "PersonifyRuntimeError", strMessage2, "US-EN", rtEx);
            }
            catch (Exception ex)
            {
                string strMessage = string.Format("Runtime exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(strMessage, ex);
                // The status code and error code for unexpected failures come from the helper, not
                // from this method.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {    
                // Runs last on every path, including after any of the three catch tiers has
                // rethrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
