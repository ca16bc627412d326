/*
 * Exposes seven POST operations that share one pipeline: each reads the raw request message,
 * deserializes it into an input entity chosen per operation, and passes it with a fresh state
 * provider to a handler fetched from the operation factory by name. The handler's result is
 * serialized, state is saved, and the text is returned together with the elapsed time. The
 * operation name is stored in the current HTTP request's items for the whole call and removed in
 * finally. Business and runtime exceptions become 400 DataServiceExceptions with distinct error
 * codes, and any other exception is converted by ExceptionManager.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.Persistence;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Linq;
using System.ServiceModel.Channels;
using System.Web;
using System.Collections.Concurrent;
using System.Security.Policy;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Serialization;
using Personify.DataServices.EF.Model;
using Personify.DataServices.EF.Model.Base;
using Personify.Logging;
using Personify.DataServices.Common.Helpers;



namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
    /// <summary>
    ///This Service Operation will Update DonationTribute Card Information
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateDonationTributeCardInfo", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string UpdateDonationTributeCardInfo(string TributeCardInput)
    {
        //some helper variables
        var result = string.Empty;

        // Every step from starting the timer to returning sits in this one try, so a failure
        // anywhere, even in the first log call, is mapped by the catch clauses below.
        try
        {
        	// Timing starts before the version check and factory lookup, so the elapsed time
        	// reported at the end covers the whole pipeline, including the state save.
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The name is stored under the shared key before any other step, so it is present
            // while the rest of this request's work runs; the finally block removes it whether the
            // call returns or throws.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateDonationTributeCardInfo";
    
            // The same literal operation name is used for the items entry, the version check and
            // the factory lookup; renaming the operation means changing all three together with
            // the URI template.
            _logger.Debug("{0}In 'UpdateDonationTributeCardInfo' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateDonationTributeCardInfo",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateDonationTributeCardInfo");
            // If the version check or the factory lookup throws, control goes straight to the
            // catch clauses and the request body is never read or logged.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The input format is derived from the request's Content-Type header, while the
            // response format comes from a separate GetOutputFormat call, so the two are chosen
            // independently.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<TributeCardInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // A new state provider is created for each call, and this same instance is both handed
            // to DoProcess and saved afterwards, so whatever the handler records on it is what
            // Save works with.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            // Serialize is chained onto DoProcess, so if either one throws, result stays empty,
            // Save is never reached and nothing is returned.
            _logger.Trace("StateMgr is ready..Trying to execute UpdateDonationTributeCardInfo.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // Save runs only after the response text exists, so state is saved only for calls that
            // produced a response.
            _logger.Trace("Executed UpdateDonationTributeCardInfo.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // ElapsedMilliseconds is a long, and dividing by 1000.0 forces floating-point division
            // so the fraction is kept: 1234 ms becomes 1.234 seconds rather than 1.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                // Business failures are logged at debug level, and the client receives only
                // ShortMessage, not the full exception text.
                const string messageTemplate = "Exception occured while executing UpdateDonationTributeCardInfo service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // The client gets status 400 with error code PersonifyError, and the business
                // exception is attached as the inner exception, so its stack stays available to
                // whatever handles the DataServiceException.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                // Runtime failures are logged at error level and also answered with 400, but with
                // code PersonifyRuntimeError and a message that embeds the exception's Message
                // text.
                const string messageTemplate = "Runtime exception occured while executing UpdateDonationTributeCardInfo service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			// Any exception that is neither a BusinessException nor a RuntimeException lands here,
			// whether it comes from logging, the version check, the factory, deserialization, the
			// handler or serialization.
			const string messageTemplate = "Runtime exception occured while executing UpdateDonationTributeCardInfo service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// The status code and message for these cases are decided by ExceptionManager, not
			// here. A DataServiceException thrown from one catch clause is not caught by the later
			// clauses of the same try, so each failure is mapped exactly once.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // This runs after the return value or the thrown exception is fixed, on every path, so
            // the name key never outlives the call.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    /// Updates an individual by running the UpdateIndividual handler on a SaveCustomerInput entity;
    /// the step order, timing and error mapping match the tribute-card operation above.
    /// </summary>
    [SingleResult]
    /// <summary>
    ///This Service Operation will Update Individual
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateIndividual", BodyStyle = WebMessageBodyStyle.Bare)]
    public string UpdateIndividual(string SaveCustomerInput)
    {
        //some helper variables
        var result = string.Empty;

        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Items belongs to the current HTTP request, so concurrent calls to this operation
            // each hold their own name under the same key.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateIndividual";
    
            _logger.Debug("{0}In 'UpdateIndividual' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateIndividual",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateIndividual");
            // Reading the message content happens after the factory lookup, so the request is
            // logged only once a handler has been obtained.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The body is deserialized into SaveCustomerInput, the entity the UpdateIndividual
            // handler receives; the type argument and the factory name have to stay paired.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<SaveCustomerInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // The provider is created only after deserialization succeeds, so a body that cannot
            // be deserialized never creates or saves state.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateIndividual.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            _logger.Trace("Executed UpdateIndividual.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // The return comes after Save, so the seconds passed along include the save: for
            // example, 1500 ms gives 1.5.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateIndividual service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                // ShortMessage is used both in the log line and in the client message, so business
                // errors carry the same text on both sides.
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateIndividual service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // Unlike the business case, the client message here is the full formatted status
                // sentence, operation name included, and not just the exception's own text.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateIndividual service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// The exception built by ExceptionManager is thrown directly, so this path adds no
			// PersonifyError or PersonifyRuntimeError code of its own.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    ///This Service Operation will Update NameDemographic
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateNameDemographic", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string UpdateNameDemographic(string UpdateNameDemographicInput)
    {
        //some helper variables
        var result = string.Empty;

        // Updates name demographics from an UpdateNameDemographicInput entity, following the same
        // read, deserialize, process, serialize, save and respond order as the operations above.
        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The operation name set here must match the one removed in finally; both use the same
            // key constant, so the entry is cleared even when the version check throws.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateNameDemographic";
    
            _logger.Debug("{0}In 'UpdateNameDemographic' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateNameDemographic",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateNameDemographic");
            // The request is read from the current operation context's message, so this method
            // must run inside a live service request and not be called directly.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<UpdateNameDemographicInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            // Every step up to here only reads; nothing is processed or saved until the handler
            // runs next.
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateNameDemographic.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // Reaching this line means both DoProcess and Serialize completed, so result now holds
            // the text that will be returned.
            _logger.Trace("Executed UpdateNameDemographic.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // A fast call still returns a fractional value, for example 42 ms gives 0.042 seconds.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateNameDemographic service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // Business failures always map to 400 here, whatever the handler reports, so
                // callers tell business errors from runtime errors by the error code, not the
                // status.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateNameDemographic service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // Each catch clause rethrows, so none of them returns a value and no partial
                // result reaches the caller.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateNameDemographic service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // Clearing the key in finally keeps it from staying in the request's items once this
            // call has ended.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    /// Updates an order from an UpdateOrderInput entity through the UpdateOrder handler; the
    /// structure is the same as the other operations in this class.
    /// </summary>
    [SingleResult]
    /// <summary>
    ///This Service Operation will Update Order
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateOrder", BodyStyle = WebMessageBodyStyle.Bare)]
    public string UpdateOrder(string UpdateOrderInput)
    {
        //some helper variables
        var result = string.Empty;

        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The key is set inside the try, so the finally block always has a matching entry to
            // remove.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateOrder";
    
            _logger.Debug("{0}In 'UpdateOrder' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateOrder",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateOrder");
            // The order handler is looked up by the literal UpdateOrder; a different string here
            // would select another handler while the entry and the log lines still named
            // UpdateOrder.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The Content-Type of the current HTTP request, not the message, decides how the body
            // is parsed, so a client must send a content type that GetSourceFormatting recognises.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<UpdateOrderInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // The provider is created per call and not shared, so two orders processed at once
            // each save only their own state.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateOrder.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // If Serialize throws after DoProcess succeeded, Save is skipped, so changes recorded
            // on the provider are not saved for that call.
            _logger.Trace("Executed UpdateOrder.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // The timer is never stopped; the value is read once, at this point.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateOrder service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // The client sees only the business exception's short message, with the original
                // exception attached as the inner exception.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateOrder service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // The runtime case logs at error level, unlike the debug-level business case, so
                // runtime failures show up in error logs while business rejections do not.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateOrder service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// Whatever ExceptionManager returns is thrown as is, so the status code for these
			// failures comes from there.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // The removal runs after the catch clauses have thrown, so the key is cleared even on
            // every error path.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    /// Updates a renewal order from an UpdateRenewalOrderInput entity via the UpdateRenewalOrder
    /// handler, with the same pipeline and error mapping as the operations above.
    /// </summary>
    [SingleResult]
    /// <summary>
    ///This Service Operation will Update RenewalOrder
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateRenewalOrder", BodyStyle = WebMessageBodyStyle.Bare)]
    public string UpdateRenewalOrder(string UpdateRenewalOrderInput)
    {
        //some helper variables
        var result = string.Empty;

        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Setting the name first means it is already present when the version check and the
            // logging below run.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateRenewalOrder";
    
            _logger.Debug("{0}In 'UpdateRenewalOrder' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateRenewalOrder",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateRenewalOrder");
            // The version check and the handler lookup are done at this point, so the body is read
            // only for calls that passed both.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The renewal input type must match what the UpdateRenewalOrder handler expects, since
            // the entity is passed to DoProcess without further checks here.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<UpdateRenewalOrderInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // The state provider is created after deserialization and before processing, so it
            // exists only for calls whose input was parsed.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateRenewalOrder.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // The processing and serialization steps are done at this point, so any later failure
            // can only come from Save or the response call.
            _logger.Trace("Executed UpdateRenewalOrder.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // The response is built from the serialized text and the elapsed seconds; a 2000 ms
            // call passes 2.0.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateRenewalOrder service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // Business errors become a 400 PersonifyError, with the short message as the only
                // client-visible text.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateRenewalOrder service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // Runtime errors become a 400 PersonifyRuntimeError whose message includes the
                // operation name and the exception message.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateRenewalOrder service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// Other exceptions are converted by ExceptionManager after being logged at error
			// level.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // This always removes the operation-name entry, whichever way the call ends.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    ///This Service Operation will Update ShoppingCartOrder
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string UpdateShoppingCartOrder(string UpdateShoppingCartOrderInput)
    {
        //some helper variables
        var result = string.Empty;

        // Updates a shopping cart order from an UpdateShoppingCartOrderInput entity, running the
        // shared steps of timing, checking, reading, deserializing, processing, saving and
        // responding in that order.
        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The name stored here is the same literal used for the version check and the handler
            // lookup below.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateShoppingCartOrder";
    
            _logger.Debug("{0}In 'UpdateShoppingCartOrder' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateShoppingCartOrder",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateShoppingCartOrder");
            // Logging the request happens before deserialization, so even a body that cannot be
            // parsed is logged.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The cart input format follows the request's Content-Type, while the response format
            // is chosen separately.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<UpdateShoppingCartOrderInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // One provider instance serves both DoProcess and Save; creating a second instance for
            // Save would leave the handler's state unsaved.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateShoppingCartOrder.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // Save is reached only after both processing and serialization have succeeded.
            _logger.Trace("Executed UpdateShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // At 750 ms this passes 0.75 seconds to the response builder.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateShoppingCartOrder service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // A business rejection of the cart becomes a 400 PersonifyError that carries only
                // ShortMessage.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateShoppingCartOrder service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // A RuntimeException is answered with a 400 PersonifyRuntimeError whose message
                // embeds the exception text.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateShoppingCartOrder service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// Any other exception is logged at error level and then replaced by the exception
			// ExceptionManager builds.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // The entry is removed on every path so that it does not remain in the request's
            // items.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    /// <summary>
    /// Updates the sign-on email from an UpdateSSOEmailInput entity through the UpdateSSOEmail
    /// handler, with the same steps and error mapping as the other operations.
    /// </summary>
    [SingleResult]
    /// <summary>
    ///This Service Operation will Update SSOEmail
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "UpdateSSOEmail", BodyStyle = WebMessageBodyStyle.Bare)]
    public string UpdateSSOEmail(string UpdateSSOEmailInput)
    {
        //some helper variables
        var result = string.Empty;

        try
        {
        	var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The operation name stays in the request's items only from this line until the
            // finally block runs.
            System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UpdateSSOEmail";
    
            _logger.Debug("{0}In 'UpdateSSOEmail' Service Operation{0}=============================",
                          Environment.NewLine);
            //*
            //* Let's check the DLL revisions first
            //*

            Utils.CheckAPIFloorVersion(ModelAssemblyName,
                                       "UpdateSSOEmail",
                                       Utils.ServiceNameType.DranoTro);

            //Get the Service Operation Manager instance
            var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("UpdateSSOEmail");
            // Reaching this point means the version check and the handler lookup both completed
            // without throwing.
            _logger.Trace("Reading request content..");

            //get the HTTP stream...
            var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

            //log it..
			this.LogServiceOperationRequest(requestContent);

            // The email update input is parsed in the format implied by the request's Content-Type
            // header.
            _logger.Trace("Trying to deserialize the entity sent..");
            //deserialize the request content into a business entity..

            var operationParamEntity = requestContent.ToBusinessEntity<UpdateSSOEmailInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));
            _logger.Trace("Deserialization done..Getting StateMgr ready..");
            // A new provider is created for this call only and is saved after the handler's result
            // has been serialized.
            IBocStateProvider boc = BocStateFactory.GetNewInstance();
            _logger.Trace("StateMgr is ready..Trying to execute UpdateSSOEmail.DoProcess()..and serialize the response");
                //** This will do all the work...Deserializes Input,Executes Action,serializes output...
                result = serviceOpManager.DoProcess(boc, operationParamEntity)
                                              .Serialize(this.GetOutputFormat());
            // Save is skipped if either DoProcess or Serialize throws, because both run before it.
            _logger.Trace("Executed UpdateSSOEmail.DoProcess()..Trying to save to session (if any)..");

            //save it..(This is ok even if object is not a BOC stateaware object..It will just do nothing..)
            boc.Save();
            _logger.Trace("Saved to session..returning the xml/json back to consumer");

            // Elapsed milliseconds become seconds with a fraction, for example 3210 ms gives 3.21.
            return ReturnResponseForServiceOperations(result, stopWatch.ElapsedMilliseconds/1000.0);

        }
        catch (BusinessException ex)
        {
                const string messageTemplate = "Exception occured while executing UpdateSSOEmail service operation: {0}";
                string messageToLog = string.Format(messageTemplate, ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(messageToLog, ex);
                // The client receives a 400 PersonifyError carrying ShortMessage, while the full
                // exception is kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
        }
        catch (RuntimeException rex)
        {
                const string messageTemplate = "Runtime exception occured while executing UpdateSSOEmail service operation: {0}";
                var message = string.Format(messageTemplate, rex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rex);
                // The runtime message includes the operation name, so the client can tell which
                // operation failed.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rex);
        }
        catch (Exception e)
        {
			const string messageTemplate = "Runtime exception occured while executing UpdateSSOEmail service operation: {0}";
			var message = string.Format(messageTemplate, e.Message);
			_loggerRequestResponseServiceOperations.ErrorException(message, e);
			// The exception built by ExceptionManager is thrown after logging, so no Personify
			// error code is set here.
			throw ExceptionManager.CreateDataServiceException(e);
        }
        finally
        {
            // The finally block clears the name entry whether the email update returned or threw.
            System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
    }
    }
}
