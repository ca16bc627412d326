/*
 * Exposes seven POST service operations on a WCF Data Service. Each one reads the raw request
 * message, turns it into a typed input entity, hands it to an operation manager chosen by name,
 * serializes the result and returns it through a shared response helper. Every operation runs the
 * same fixed order: start a timer, record its name in the per-request HttpContext items, check the
 * API floor version, resolve the manager, read and log the request, deserialize, obtain a state
 * manager, process, save state, and return. Failures are mapped to DataServiceException by a
 * three-tier catch chain. The operation name is removed from the request items in a finally block,
 * whichever way the method exits.
 */
namespace ZalviVia
{
    using System;
    using System.Collections.Generic;
    using System.Data.Services;
    using System.Data.Services.Common;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Web;

    using Personify.DataServices.Common.Exceptions;
    using Personify.DataServices.Common.Factories;
    using Personify.DataServices.Common.Helpers;
    using Personify.DataServices.EF.Model.Base.DataModel;
    using Personify.DataServices.Serialization;

    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Handles POST requests to the CheckIfUserIdExistsInSSO path. Because the body style is
        /// Bare, the posted body is the serialized UserIdInput entity itself, not wrapped in an
        /// element named after the method. The returned string is what
        /// ReturnResponseForServiceOperations builds from the serialized result and the elapsed
        /// seconds.
        /// </summary>
        [SingleResult]
        [WebInvoke(UriTemplate = "CheckIfUserIdExistsInSSO", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        public string CheckIfUserIdExistsInSSO(string UserIdInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                // Started before any other step, so the version check, factory lookup,
                // deserialization, processing and state save all count toward the duration that is
                // reported.
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                // Stores the operation name in the per-request item dictionary, where code called
                // later in this request can read it. The finally block removes it again, so the
                // entry lasts only for this call.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CheckIfUserIdExistsInSSO";
                
                _logger.Debug(
                    "{0}In 'CheckIfUserIdExistsInSSO' Service Operation{0}=============================",
                    Environment.NewLine);
                // Runs before the manager is resolved or the body is read. If this check throws,
                // the request is neither read nor logged, and the exception goes straight to the
                // catch chain below.
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CheckIfUserIdExistsInSSO");

                // The manager is looked up by the same literal used for the request item, the log
                // text and the version check. Renaming the operation means changing all four
                // strings together, or the factory is asked for a name it may not know.
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CheckIfUserIdExistsInSSO");

                _logger.Trace("Reading request content..");
                // The posted body is read as text from the raw request message of the current
                // operation context. This same text is both logged and deserialized, so the log
                // shows exactly what the deserializer received.
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                // The request's Content-Type header picks the source format. A body that cannot be
                // read in that format, or as a UserIdInput, surfaces here as an exception and is
                // handled by whichever catch matches it.
                var serviceInput = serviceRequst.ToBusinessEntity<UserIdInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Obtained after deserialization succeeds and passed into DoProcess. It is saved
                // only after processing and serialization have both returned.
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CheckIfUserIdExistsInSSO.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression. The output format comes
                // from GetOutputFormat, independently of the format used to read the input.
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CheckIfUserIdExistsInSSO.DoProcess()..Trying to save to session (if any)..");
                // Reached only when DoProcess and Serialize have both returned. An exception from
                // either skips this call, so Save is never invoked for a request whose result
                // could not be serialized.
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Elapsed time is passed in seconds as a double: 1250 ms divided by 1000.0 gives
                // 1.25, and the floating-point divisor keeps the fraction that integer division by
                // 1000 would drop. The value is evaluated before
                // ReturnResponseForServiceOperations runs, so that call's own time is not
                // included.
                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                // Business failures are described by ShortMessage. The prefixed text built here
                // goes only to the log, not to the client.
                string modifiedMessage = string.Format("Exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}",e.ShortMessage);
                // Logged at debug level, whereas the two branches below log at error level.
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                // The client receives status 400 with the "PersonifyError" code and the bare
                // ShortMessage, and the caught exception is kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                // Runtime failures use Message rather than ShortMessage, and this prefixed text is
                // both logged and sent to the client.
                string modifiedMessage = string.Format("Runtime exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                // Also status 400, but with a separate error code, so callers can tell runtime
                // failures apart from business ones.
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                // Any other exception ends here. A catch for Exception placed earlier would make
                // the two specific branches unreachable, which C# rejects at compile time, so this
                // branch must stay last.
                string modifiedMessage = string.Format("Runtime exception occured while executing CheckIfUserIdExistsInSSO service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                // The status code and message returned to the caller are decided by
                // ExceptionManager.CreateDataServiceException, not set in this method.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Runs on success and on every exception path, including exceptions raised before
                // the item was stored. Removing a key that is absent from this dictionary does
                // nothing.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Same pipeline as CheckIfUserIdExistsInSSO, keyed by the name ConvertCurrencyAmountList,
        /// with the body deserialized as ConvertCurrencyAmountListInput. Only the strings and the
        /// input type differ between these operations, so a change to a shared step has to be
        /// repeated in each of them.
        /// </summary>
        [WebInvoke(UriTemplate = "ConvertCurrencyAmountList", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string ConvertCurrencyAmountList(string ConvertCurrencyAmountListInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                // Assigning through the indexer replaces any value already stored under the key,
                // rather than throwing as Add would on a duplicate.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ConvertCurrencyAmountList";
                
                _logger.Debug(
                    "{0}In 'ConvertCurrencyAmountList' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "ConvertCurrencyAmountList");

                // The manager is resolved inside the try block, so a failed lookup is mapped by
                // the same catch chain as any processing error.
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ConvertCurrencyAmountList");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging comes before deserialization, so a body that fails to deserialize is
                // still recorded in the log.
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                var serviceInput = serviceRequst.ToBusinessEntity<ConvertCurrencyAmountListInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // Created only after deserialization has succeeded, so a malformed body never
                // causes a state manager to be obtained.
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute ConvertCurrencyAmountList.DoProcess()..and serialize the response");
                // The manager's result is serialized straight into the response string; this
                // method never inspects the result object itself.
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed ConvertCurrencyAmountList.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing ConvertCurrencyAmountList service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                // Passing the caught exception as the inner exception keeps its stack trace
                // attached to the DataServiceException that is thrown.
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing ConvertCurrencyAmountList service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing ConvertCurrencyAmountList service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Cleared whether ConvertCurrencyAmountList returned or threw, so nothing later in
                // this request sees a stale operation name.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// The operation name, used for the URI path and the factory lookup, differs from the input
        /// type name CreateAndSaveOrderForSimpleProductsInput. The type argument on the deserialize
        /// call decides the shape of the body; the name only decides which manager runs.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateAndSaveShoppingCartOrderForSimpleProducts", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateAndSaveShoppingCartOrderForSimpleProducts(string CreateAndSaveOrderForSimpleProductsInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateAndSaveShoppingCartOrderForSimpleProducts";
                
                _logger.Debug(
                    "{0}In 'CreateAndSaveShoppingCartOrderForSimpleProducts' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CreateAndSaveShoppingCartOrderForSimpleProducts");

                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateAndSaveShoppingCartOrderForSimpleProducts");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                var serviceInput = serviceRequst.ToBusinessEntity<CreateAndSaveOrderForSimpleProductsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateAndSaveShoppingCartOrderForSimpleProducts.DoProcess()..and serialize the response");
                // All order work happens inside the manager's DoProcess. This method sees only the
                // serialized result and the state manager it passed in.
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CreateAndSaveShoppingCartOrderForSimpleProducts.DoProcess()..Trying to save to session (if any)..");
                // Save runs after serialization. If the result cannot be serialized, no save is
                // attempted, even though DoProcess has already finished.
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The only return statement in the method, so the timer is read exactly once, and
                // only on success.
                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateAndSaveShoppingCartOrderForSimpleProducts service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                // Unlike the two branches above, the status sent back here is whatever
                // ExceptionManager chooses, so it need not be 400.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Deserializes the same SaveCustomerInput type as CreateIndividual. The two operations
        /// differ only in the name passed to the factory, so the manager chosen by name, not the
        /// body type, is what separates them.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateCompany", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateCompany(string SaveCustomerInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateCompany";
                
                _logger.Debug(
                    "{0}In 'CreateCompany' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CreateCompany");

                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateCompany");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                // A body posted to this path is read exactly as one posted to CreateIndividual;
                // the two bodies diverge only in how their managers treat them.
                var serviceInput = serviceRequst.ToBusinessEntity<SaveCustomerInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateCompany.DoProcess()..and serialize the response");
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CreateCompany.DoProcess()..Trying to save to session (if any)..");
                // If the manager throws a BusinessException, control jumps to the first catch,
                // Save is skipped, and the caller gets status 400 with the ShortMessage.
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing CreateCompany service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateCompany service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateCompany service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Removed here as in every other operation, so two operations run in turn on the
                // same request never share this entry.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Same pipeline for the GDPRConsentInput entity. The result still passes through the
        /// common serializer and response helper, so its output format follows GetOutputFormat like
        /// the other operations.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateGDPRConsentService", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateGDPRConsentService(string GDPRConsentInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateGDPRConsentService";
                
                _logger.Debug(
                    "{0}In 'CreateGDPRConsentService' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CreateGDPRConsentService");

                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateGDPRConsentService");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                // GDPRConsentInput must be readable in the format named by the request's
                // Content-Type, as with every operation in this class.
                var serviceInput = serviceRequst.ToBusinessEntity<GDPRConsentInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateGDPRConsentService.DoProcess()..and serialize the response");
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CreateGDPRConsentService.DoProcess()..Trying to save to session (if any)..");
                // Called after processing even when DoProcess may have made no changes; the call
                // is made unconditionally on the success path.
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing CreateGDPRConsentService service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateGDPRConsentService service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateGDPRConsentService service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                // When ExceptionManager cannot classify the failure, its result alone decides what
                // the client sees, since this branch sets no status or code itself.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Shares its input type and every step with CreateCompany. Only the name given to the
        /// factory, the log text and the item value differ.
        /// </summary>
        [WebInvoke(UriTemplate = "CreateIndividual", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string CreateIndividual(string SaveCustomerInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateIndividual";
                
                _logger.Debug(
                    "{0}In 'CreateIndividual' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CreateIndividual");

                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateIndividual");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                // The same SaveCustomerInput shape as CreateCompany, so a change to that type
                // affects both operations at once.
                var serviceInput = serviceRequst.ToBusinessEntity<SaveCustomerInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateIndividual.DoProcess()..and serialize the response");
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CreateIndividual.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing CreateIndividual service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                // A business failure in this operation reaches the client with exactly the same
                // status and error code as in every other operation here.
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateIndividual service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateIndividual service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// SingleResult comes before WebInvoke here, as on CheckIfUserIdExistsInSSO; the order of
        /// attributes makes no difference to their effect.
        /// </summary>
        [SingleResult]
        [WebInvoke(UriTemplate = "CreateOrder", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
        public string CreateOrder(string CreateOrderInput)
        {
            var serviceResponse = string.Empty;
            try
            {
                var totalServiceOperationStopWatch = new Stopwatch();
                totalServiceOperationStopWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateOrder";
                
                _logger.Debug(
                    "{0}In 'CreateOrder' Service Operation{0}=============================",
                    Environment.NewLine);
                Utils.CheckAPIFloorVersion( ModelAssemblyName, "CreateOrder");

                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateOrder");

                _logger.Trace("Reading request content..");
                var serviceRequst = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(serviceRequst);
                
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body must deserialize as CreateOrderInput. Anything else throws before a
                // state manager is obtained or any order processing starts.
                var serviceInput = serviceRequst.ToBusinessEntity<CreateOrderInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute CreateOrder.DoProcess()..and serialize the response");
                // DoProcess receives both the state manager and the deserialized order input. The
                // manager's result is serialized into the response string in the same step.
                serviceResponse = serviceOpManager.DoProcess(stateMgr, serviceInput).Serialize(this.GetOutputFormat());

                _logger.Trace("Executed CreateOrder.DoProcess()..Trying to save to session (if any)..");
                // Reached only when processing and serialization both succeeded; an exception from
                // either one leaves Save uncalled.
                stateMgr.Save();    
                
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(serviceResponse, totalServiceOperationStopWatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException e)
            {
                string modifiedMessage = string.Format("Exception occured while executing CreateOrder service operation: {0}",e.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(modifiedMessage, e);
                throw new DataServiceException(400, "PersonifyError", e.ShortMessage, "US-EN", e);
            }
            catch (RuntimeException e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateOrder service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                // The caller receives the prefixed runtime message with status 400 and the
                // "PersonifyRuntimeError" code.
                throw new DataServiceException(400, "PersonifyRuntimeError", modifiedMessage, "US-EN", e);
            }
            catch (Exception e)
            {
                string modifiedMessage = string.Format("Runtime exception occured while executing CreateOrder service operation: {0}",e.Message);
                _loggerRequestResponseServiceOperations.ErrorException(modifiedMessage, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            finally
            {
                // Runs last on every path, after any return value has been computed or any
                // exception has been built, so the item is gone before the response or error
                // leaves the method.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
