/*
 * Runs seven POST service operations on the data service, and every one of them follows the same
 * pipeline. It starts a stopwatch and records the operation name in the request's item bag. It
 * then checks the API floor version, gets a per-operation manager from a factory by name, and
 * reads and logs the raw request body. It deserializes the body into that operation's input type
 * based on the Content-Type, runs the manager with a fresh state provider, serializes the result,
 * saves state and returns the body with the elapsed seconds. Failures are logged and rethrown as
 * DataServiceException, and a finally block removes the operation-name entry on every path.
 */
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Exception = System.Exception;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Bare body style means neither the request nor the response is wrapped in an element
        /// named after the method. The factory lookup below uses the same literal as the template,
        /// so renaming the template alone leaves the manager lookup unchanged.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddShoppingCartItemAndQuestionnaire", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String AddShoppingCartItemAndQuestionnaire(string AddShoppingCartItemAndQuestionnaireInput)
        {
            // Set before the outer try so the variable is definitely assigned. It gets the
            // serialized result only after DoProcess and Serialize have both succeeded.
            var output = String.Empty;
            // The outer try is there only for its finally block. That block runs after a normal
            // return and also after any exception rethrown from the inner catch clauses.
            try
            {
                // These locals are declared ahead of the inner try and filled in order. A throw at
                // any step jumps straight to the catch clauses, so the later steps never run.
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                AddShoppingCartItemAndQuestionnaireInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // Stores the operation name in the current HTTP request's Items dictionary,
                    // where other code running during this request can read it. The finally block
                    // removes it whichever way the call ends, so the entry lasts only for this
                    // call.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddShoppingCartItemAndQuestionnaire";
                    _logger.Debug("{0}In 'AddShoppingCartItemAndQuestionnaire' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddShoppingCartItemAndQuestionnaire", Utils.ServiceNameType.Element);
                    // The factory picks the manager by this exact string. The version check just
                    // above runs first, so if it throws, no manager is created and the body is
                    // never read.
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddShoppingCartItemAndQuestionnaire");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    // The body is taken as text from the current WCF request message and logged
                    // before it is deserialized. A body that cannot be parsed therefore still
                    // shows up in the request log.
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The source format comes from the request's Content-Type header through
                    // GetSourceFormatting. Any exception raised while parsing goes through the
                    // same catch clauses as a processing failure.
                    entityViaRequest = input.ToBusinessEntity<AddShoppingCartItemAndQuestionnaireInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute AddShoppingCartItemAndQuestionnaire.DoProcess()..and serialize the response");
                    // A brand-new state provider is passed to DoProcess, and the result is
                    // serialized in the format from GetOutputFormat before anything is saved. If
                    // either step throws, Save is never called for this call.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed AddShoppingCartItemAndQuestionnaire.DoProcess()..Trying to save to session (if any)..");
                    // Save comes after serialization and before the response is built. A failure
                    // inside Save therefore still becomes an error response, not a success.
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // ElapsedMilliseconds is a long, so dividing by 1000d gives seconds as a
                    // double: 1250 ms becomes 1.25, while dividing by the integer 1000 would give
                    // 1. The stopwatch is never stopped, so the figure covers everything up to
                    // this line, Save included.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    // A business exception is logged at debug level, and only its short message
                    // goes back to the client.
                    string logMsg = string.Format("Exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // The arguments are the HTTP status, an error code, the client-facing message,
                    // a language tag and the original exception, which is kept as the inner
                    // exception.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    // A runtime exception is logged at error level. The whole formatted log line,
                    // operation name included, becomes the message in the response below.
                    string logMsg = string.Format("Runtime exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // The same 400 status as the business case, but with a separate error code so
                    // a client can tell the two kinds of failure apart.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    // Catch clauses are tried in order, so this general clause only gets
                    // exceptions that are neither of the two types above. The compiler rejects a
                    // general catch placed ahead of a more derived one.
                    string logMsg = string.Format("Runtime exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // The status and message here are whatever ExceptionManager builds from the
                    // exception, not the explicit 400 used by the two clauses above.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Same pipeline as the cart operation, with its own input type and factory key. The
        /// factory lookup is the only use of the literal name that selects the behaviour; the other
        /// uses only label logs and the Items entry.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddUpdateSocialEngagementData", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String AddUpdateSocialEngagementData(string AddUpdateSocialEngagementDataInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                AddUpdateSocialEngagementDataInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // The key is set before any step that can throw, and the finally removes it,
                    // so a failure in the version check or parsing still clears the entry.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddUpdateSocialEngagementData";
                    _logger.Debug("{0}In 'AddUpdateSocialEngagementData' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddUpdateSocialEngagementData", Utils.ServiceNameType.Element);
                    // An exception from the version check on the line above lands in the catch
                    // clauses before this lookup and before the body is read or logged.
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddUpdateSocialEngagementData");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The type argument and the factory key are chosen separately, by type and by
                    // name, so the manager fetched above must accept an instance of this type.
                    entityViaRequest = input.ToBusinessEntity<AddUpdateSocialEngagementDataInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute AddUpdateSocialEngagementData.DoProcess()..and serialize the response");
                    // Nothing between here and the return inspects the result, so the response
                    // content is decided by the manager and the output format alone.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed AddUpdateSocialEngagementData.DoProcess()..Trying to save to session (if any)..");
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Returns from inside the try, and the finally still runs afterwards to remove
                    // the operation-name entry.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing AddUpdateSocialEngagementData service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // The language tag is fixed for every error, whatever the request asked for.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing AddUpdateSocialEngagementData service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // The client sees the full log line here, while the business clause above
                    // sends only the short message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing AddUpdateSocialEngagementData service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // Exceptions thrown from a catch clause propagate to the caller after the
                    // outer finally has run.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Runs the shared pipeline with the general blank input type as the body's shape.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "Authenticate", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String Authenticate(string GeneralBlankInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                GeneralBlankInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // The Items key is shared by every operation in this class. Each one
                    // overwrites the value on entry and removes it on exit.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Authenticate";
                    _logger.Debug("{0}In 'Authenticate' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "Authenticate", Utils.ServiceNameType.Element);
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("Authenticate");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    // The body is logged as received, before any parsing or processing.
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    entityViaRequest = input.ToBusinessEntity<GeneralBlankInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute Authenticate.DoProcess()..and serialize the response");
                    // DoProcess gets the state provider created just above, and any session state
                    // it changes is written only by the Save call that follows.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed Authenticate.DoProcess()..Trying to save to session (if any)..");
                    // If Save throws after DoProcess has completed, the caller receives an error
                    // even though processing itself finished.
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Example: 80 ms of processing is reported as 0.08 seconds.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing Authenticate service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // A business failure here becomes a 400 carrying the short message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing Authenticate service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // For runtime failures, the operation's name reaches the client inside the
                    // formatted message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing Authenticate service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // Any other exception type, including ones raised by the logging calls inside
                    // the try, is converted by ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Runs the shared pipeline with the authorization input type; the factory key selects the
        /// manager that does the work.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AuthorizePersonifyUser", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String AuthorizePersonifyUser(string AuthorizePersonifyUserInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                AuthorizePersonifyUserInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // Written before the version check so the entry is present for every later
                    // step of this call.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AuthorizePersonifyUser";
                    _logger.Debug("{0}In 'AuthorizePersonifyUser' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "AuthorizePersonifyUser", Utils.ServiceNameType.Element);
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AuthorizePersonifyUser");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // A body that does not fit the authorization input type fails here, before a
                    // state provider is created.
                    entityViaRequest = input.ToBusinessEntity<AuthorizePersonifyUserInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute AuthorizePersonifyUser.DoProcess()..and serialize the response");
                    // The state provider lives only for this call because a new one is obtained
                    // from the factory each time.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed AuthorizePersonifyUser.DoProcess()..Trying to save to session (if any)..");
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Elapsed time is read when the return expression is evaluated, after Save has
                    // completed.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing AuthorizePersonifyUser service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // Status 400 is fixed for business failures.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing AuthorizePersonifyUser service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // Runtime failures are reported with status 400 and the full formatted log
                    // message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing AuthorizePersonifyUser service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // Only exceptions that are neither business nor runtime exceptions reach this
                    // clause.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Runs the shared pipeline for the cart's shipping and tax calculation. Every figure in
        /// the response comes from the manager's result, serialized as is.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CalculateShippingAndTaxForCart", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String CalculateShippingAndTaxForCart(string CalculateShippingAndTaxForCartInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                CalculateShippingAndTaxForCartInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // Written into the request's Items dictionary; the finally block removes it
                    // even when the calculation fails.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CalculateShippingAndTaxForCart";
                    _logger.Debug("{0}In 'CalculateShippingAndTaxForCart' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "CalculateShippingAndTaxForCart", Utils.ServiceNameType.Element);
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CalculateShippingAndTaxForCart");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The Content-Type header decides how the cart input is parsed, so a client
                    // must send a matching header for the body to be read correctly.
                    entityViaRequest = input.ToBusinessEntity<CalculateShippingAndTaxForCartInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute CalculateShippingAndTaxForCart.DoProcess()..and serialize the response");
                    // The output format can differ from the input format, since GetOutputFormat
                    // and GetSourceFormatting are consulted separately.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed CalculateShippingAndTaxForCart.DoProcess()..Trying to save to session (if any)..");
                    // State is saved after the calculation result has already been serialized.
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Example: 2040 ms becomes 2.04 seconds.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // The inner exception is kept, so the original business exception travels with
                    // the 400 response.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CalculateShippingAndTaxForCart service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // The response status for these exceptions comes from ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Runs the shared pipeline for cancelling an order; the cancellation itself takes place
        /// inside the manager's DoProcess.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CancelOrder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String CancelOrder(string CancelOrderInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                CancelOrderInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // The operation name is stored for the rest of this request and cleared in the
                    // finally block.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CancelOrder";
                    _logger.Debug("{0}In 'CancelOrder' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "CancelOrder", Utils.ServiceNameType.Element);
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CancelOrder");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The cancel input is parsed before a state provider exists, so a malformed
                    // body fails before any state is created.
                    entityViaRequest = input.ToBusinessEntity<CancelOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute CancelOrder.DoProcess()..and serialize the response");
                    // If serialization fails after DoProcess has completed, Save is skipped and
                    // the caller receives an error.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed CancelOrder.DoProcess()..Trying to save to session (if any)..");
                    // If Save fails after DoProcess has completed, the caller also receives an
                    // error, even though the cancel step itself finished.
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing CancelOrder service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // The client message is the exception's short message, not the formatted log
                    // line.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CancelOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // The message returned to the client names the CancelOrder operation.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CancelOrder service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Runs the shared pipeline with the e-mail input type and returns whatever the manager
        /// reports about the address.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "CheckIfEmailExistsInSSO", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult()]
        public String CheckIfEmailExistsInSSO(string EmailInput)
        {
            var output = String.Empty;
            try
            {
                System.Diagnostics.Stopwatch apiPerfWatch;
                Personify.DataServices.Common.Interfaces.IServiceOperationManager serviceOpMgr;
                string input;
                EmailInput entityViaRequest;
                Personify.Persistence.IBocStateProvider iSessionStateMgr;
                try
                {
                    // We will track the overall performance metrics of the service operation processing
                    apiPerfWatch = new System.Diagnostics.Stopwatch();
                    //1
                    apiPerfWatch.Start();
                    // Same Items key as every other operation; the finally block clears it after
                    // the lookup.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CheckIfEmailExistsInSSO";
                    _logger.Debug("{0}In 'CheckIfEmailExistsInSSO' Service Operation{0}=============================", Environment.NewLine);
                    //INFO: Check running API floor and the version of model
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "CheckIfEmailExistsInSSO", Utils.ServiceNameType.Element);
                    serviceOpMgr = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CheckIfEmailExistsInSSO");
                    //2
                    // We only support POST but just in case we only read the input method parameter when POST is being used
                    _logger.Trace("Reading request content..");
                    // The raw body, including the e-mail address sent, is written to the request
                    // log before it is parsed.
                    input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogServiceOperationRequest(input);
                    //3
                    _logger.Trace("Trying to deserialize the entity sent..");
                    // The body must deserialize as EmailInput in the format given by the
                    // Content-Type header.
                    entityViaRequest = input.ToBusinessEntity<EmailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization done..Getting StateMgr ready..");
                    //4
                    iSessionStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
                    //5
                    _logger.Trace("StateMgr is ready..Trying to execute CheckIfEmailExistsInSSO.DoProcess()..and serialize the response");
                    // The lookup result is serialized in the output format before Save is called.
                    output = serviceOpMgr.DoProcess(iSessionStateMgr, entityViaRequest).Serialize(GetOutputFormat());
                    //6
                    _logger.Trace("Executed CheckIfEmailExistsInSSO.DoProcess()..Trying to save to session (if any)..");
                    iSessionStateMgr.Save();
                    //7
                    _logger.Trace("Saved to session..returning the xml/json back to consumer");
                    // Elapsed seconds cover everything from the stopwatch start to this line,
                    // including the lookup and Save.
                    return ReturnResponseForServiceOperations(output, apiPerfWatch.ElapsedMilliseconds / 1000d);
                }
                catch (BusinessException ex)
                {
                    string logMsg = string.Format("Exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(logMsg, ex);
                    // A business failure during the lookup becomes a 400 with the short message.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // A runtime failure becomes a 400 carrying the full log line.
                    throw new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", logMsg, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    string logMsg = string.Format("Runtime exception occured while executing CheckIfEmailExistsInSSO service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(logMsg, ex);
                    // Every remaining exception is converted by ExceptionManager before it leaves
                    // the method.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // IMPORTANT
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
