/*
 * Seven POST service operations on the OBNORA data service share one request pipeline. Each call
 * does these steps in order: store the operation name in the per-request HttpContext items, check
 * the API floor version, get an operation manager from a factory by name, read and deserialize the
 * raw request message into a typed input, run the manager's DoProcess with a new state object,
 * serialize the result, save the state, and return the response with the elapsed seconds. Failures
 * are logged and rethrown as DataServiceException. A finally block removes the operation-name item
 * on every exit. The methods differ in the operation name string they use and in the input type
 * they deserialize.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Factories;
using Personify.Persistence;
using Personify.DataServices.EF.Model.OBNORA;
using DataModelAlias = Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Common;
using Personify.DataServices.Common.Exceptions;
using System.Diagnostics;
using System.Data.Services.Providers;


namespace ZalviVia.OBNORA
{ 
	public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>	
	{	
		#region Service Operations
    		#region CreateWebRequestEmail Operation
    		/// <summary>
    		/// The route segment equals the method name. Because the body style is Bare, the
    		/// message body is the serialized input with no wrapper element. The method reads that
    		/// message body itself after the version check and the manager lookup.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "CreateWebRequestEmail", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string CreateWebRequestEmail(string CreateWebRequestEmailInput)    					
    		{        
    			// Stays empty until DoProcess and serialization both succeed. Every other path
    			// leaves the method by throwing, so the empty value is never returned.
    			string _response = string.Empty;        
    			// This outer try exists to pair with the finally below, so the context item is
    			// cleared both when the inner block returns and when a catch handler rethrows.
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        // Must be the same type as the generic argument passed to
                        // ToBusinessEntity, because the deserialized result is assigned straight
                        // to it.
                        DataModelAlias.CreateWebRequestEmailInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    // The stopwatch starts before any other work, so the reported time covers
    				    // the version check, manager lookup, reading, deserialization, processing,
    				    // serialization and state save.
    				    sw = new Stopwatch(); sw.Start();
                            // The name is stored in the per-request HttpContext.Items under a
                            // shared key, so code that runs later in the same request can tell
                            // which operation is active.
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CreateWebRequestEmail";
                            _logger.Debug("{0}In 'CreateWebRequestEmail' Service Operation{0}=============================", Environment.NewLine);
                            // Runs before the manager lookup and before the body is read. If it
                            // throws, nothing is processed and the exception goes through the
                            // catch clauses below.
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "CreateWebRequestEmail");
                            // The lookup key is the same literal used for the route, the context
                            // item and the version check, so renaming an operation means changing
                            // all of these strings together.
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CreateWebRequestEmail");
                            _logger.Trace("Reading request content..");
                            // The raw text is taken from the current WCF request message and
                            // logged before deserialization, so a body that fails to deserialize
                            // has still been written to the log.
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            // The input format comes from the request Content-Type through
                            // GetSourceFormatting. The reply format comes from a separate
                            // GetOutputFormat call, so the two are chosen independently.
                            operation = requestinput.ToBusinessEntity<DataModelAlias.CreateWebRequestEmailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            // A new state object is made per call, and only after deserialization
                            // has succeeded, so a malformed body never creates one.
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute CreateWebRequestEmail.DoProcess()..and serialize the response");
                            // DoProcess gets the state and the typed input, and its result is
                            // serialized right away. A failure while serializing therefore takes
                            // the same exception path as a failure while processing.
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed CreateWebRequestEmail.DoProcess()..Trying to save to session (if any)..");
                            // Reached only after DoProcess and serialization have both completed.
                            // Any exception before this point skips Save and leaves the state
                            // unsaved.
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            // ElapsedMilliseconds is a long, so dividing by 1000.0 gives
                            // fractional seconds: 1250 ms becomes 1.25, where integer division by
                            // 1000 would give 1. The stopwatch keeps running, so the value is read
                            // here and excludes work done inside
                            // ReturnResponseForServiceOperations.
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					// Business failures are logged at debug level only. The client gets status
    					// 400 with just the short message, not this formatted text, and the
    					// original exception is kept as the inner exception.
    					string _exMessage=string.Format("Exception occured while executing CreateWebRequestEmail service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					// Runtime failures are logged at error level. Unlike business failures,
    					// the client receives the full formatted message, which includes the
    					// operation name, as the 400 error text.
    					string _exMessage=string.Format("Runtime exception occured while executing CreateWebRequestEmail service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					// Catches everything the two clauses above do not. It is logged like a
    					// runtime failure, but the status and message are left to
    					// ExceptionManager.CreateDataServiceException rather than fixed at 400. It
    					// must stay last, because C# rejects a catch clause placed after one for
    					// its base type.
    					string _exMessage=string.Format("Runtime exception occured while executing CreateWebRequestEmail service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Runs after the return and after a rethrow from any catch clause, so the item
    				// set at the start is cleared on both kinds of exit.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region CustomerInfoLookUpServiceOperation Operation
    		/// <summary>
    		/// Same pipeline as CreateWebRequestEmail. Here the operation name ends in
    		/// ServiceOperation while the input type is CustomerInfoLookUpEntityInput, so the name
    		/// string and the type do not follow from each other and each is kept in step by hand.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "CustomerInfoLookUpServiceOperation", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string CustomerInfoLookUpServiceOperation(string CustomerInfoLookUpEntityInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        DataModelAlias.CustomerInfoLookUpEntityInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    // Each call creates its own local stopwatch, so requests running at the
    				    // same time do not share or reset one another's timing.
    				    sw = new Stopwatch(); sw.Start();
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "CustomerInfoLookUpServiceOperation";
                            _logger.Debug("{0}In 'CustomerInfoLookUpServiceOperation' Service Operation{0}=============================", Environment.NewLine);
                            // Receives the same literal as the context item and the factory, so
                            // the version check is tied to this operation name.
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "CustomerInfoLookUpServiceOperation");
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("CustomerInfoLookUpServiceOperation");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            // Content-Type decides how this body is parsed. A body in a format the
                            // chosen reader cannot parse throws here, before any state object
                            // exists.
                            operation = requestinput.ToBusinessEntity<DataModelAlias.CustomerInfoLookUpEntityInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute CustomerInfoLookUpServiceOperation.DoProcess()..and serialize the response");
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed CustomerInfoLookUpServiceOperation.DoProcess()..Trying to save to session (if any)..");
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            // The return happens inside the try, so the finally still removes the
                            // context item before the response leaves.
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing CustomerInfoLookUpServiceOperation service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					// The error code PersonifyError marks business failures, while the clause
    					// below uses PersonifyRuntimeError, so clients can tell the two apart by
    					// error code as well as by message.
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing CustomerInfoLookUpServiceOperation service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing CustomerInfoLookUpServiceOperation service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// The status for unexpected errors comes from ExceptionManager, so it is
    					// not necessarily the 400 used by the two clauses above.
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Clears the key for this operation on success and on failure alike.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region DeleteCardFromCustomerSavedCreditCardsList Operation
    		/// <summary>
    		/// The route is DeleteCardFromCustomerSavedCreditCardsList, but the input type is
    		/// DeleteCustomerCreditCardInput. The parameter name follows the type, and the route
    		/// follows the operation name.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "DeleteCardFromCustomerSavedCreditCardsList", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string DeleteCardFromCustomerSavedCreditCardsList(string DeleteCustomerCreditCardInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        // Named after the input type, not after the operation, and it must match
                        // the generic argument of the ToBusinessEntity call further down.
                        DataModelAlias.DeleteCustomerCreditCardInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    sw = new Stopwatch(); sw.Start();
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCardFromCustomerSavedCreditCardsList";
                            _logger.Debug("{0}In 'DeleteCardFromCustomerSavedCreditCardsList' Service Operation{0}=============================", Environment.NewLine);
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCardFromCustomerSavedCreditCardsList");
                            // The manager is chosen only by the operation name string. The input
                            // type name plays no part in the lookup.
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCardFromCustomerSavedCreditCardsList");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            operation = requestinput.ToBusinessEntity<DataModelAlias.DeleteCustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute DeleteCardFromCustomerSavedCreditCardsList.DoProcess()..and serialize the response");
                            // The manager receives the typed card-delete input together with the
                            // state. Whatever it returns is serialized in the format given by
                            // GetOutputFormat.
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed DeleteCardFromCustomerSavedCreditCardsList.DoProcess()..Trying to save to session (if any)..");
                            // Save is reached only after the delete has been processed and its
                            // result serialized. A failure in either step skips it.
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					// The short message is the only failure text the client sees here. The
    					// formatted text with the operation name goes to the log alone.
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCardFromCustomerSavedCreditCardsList service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// Control leaves through the finally below after this throw, so the
    					// operation name is removed even on unexpected errors.
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Cleanup for this operation's context item on every exit.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region DeleteCusImage Operation
    		/// <summary>
    		/// Same steps again. The route, context value, version check, factory key and log text
    		/// all use the literal DeleteCusImage.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "DeleteCusImage", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string DeleteCusImage(string DeleteCusImageInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        DataModelAlias.DeleteCusImageInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    sw = new Stopwatch(); sw.Start();
                            // Overwrites any value left under the shared key. Removal in the
                            // finally keeps the value from carrying over past this call.
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCusImage";
                            _logger.Debug("{0}In 'DeleteCusImage' Service Operation{0}=============================", Environment.NewLine);
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCusImage");
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCusImage");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            // The typed DeleteCusImageInput is built from the raw text read just
                            // above, in the format chosen from Content-Type.
                            operation = requestinput.ToBusinessEntity<DataModelAlias.DeleteCusImageInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            // The state lives in a local and comes from the factory per call.
                            // Apart from passing it to DoProcess, Save is the only call made on it
                            // here.
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute DeleteCusImage.DoProcess()..and serialize the response");
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed DeleteCusImage.DoProcess()..Trying to save to session (if any)..");
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            // The elapsed time passed on is in seconds as a double. For example,
                            // 40 ms gives 0.04.
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing DeleteCusImage service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCusImage service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// Passes the formatted text, which names DeleteCusImage, as the
    					// client-facing message, along with status 400 and the runtime error code.
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCusImage service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Removes the item set at the start of this call.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region DeleteCusRelatedDocument Operation
    		/// <summary>
    		/// Identical pipeline, keyed by the literal DeleteCusRelatedDocument and deserializing
    		/// DeleteCusRelatedDocumentInput.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "DeleteCusRelatedDocument", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string DeleteCusRelatedDocument(string DeleteCusRelatedDocumentInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        DataModelAlias.DeleteCusRelatedDocumentInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    sw = new Stopwatch(); sw.Start();
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteCusRelatedDocument";
                            _logger.Debug("{0}In 'DeleteCusRelatedDocument' Service Operation{0}=============================", Environment.NewLine);
                            // Placed after the context item is set, so if this check throws, the
                            // item is still present until the finally clears it.
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteCusRelatedDocument");
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteCusRelatedDocument");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            // Logged before parsing, so the log keeps the body even when parsing
                            // fails on the next call.
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            operation = requestinput.ToBusinessEntity<DataModelAlias.DeleteCusRelatedDocumentInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute DeleteCusRelatedDocument.DoProcess()..and serialize the response");
                            // The document delete runs inside DoProcess. This method only passes
                            // in the state and input and serializes what comes back.
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed DeleteCusRelatedDocument.DoProcess()..Trying to save to session (if any)..");
                            // Skipped whenever DoProcess or serialization throws, so a failed
                            // delete does not reach Save.
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing DeleteCusRelatedDocument service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					// A failure signalled as a business exception becomes a 400 carrying only
    					// its short message.
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCusRelatedDocument service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteCusRelatedDocument service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// Unmapped exceptions are converted by ExceptionManager after being logged
    					// at error level.
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Runs on both success and failure for this operation.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region DeleteNomination Operation
    		/// <summary>
    		/// Same pipeline, keyed by the literal DeleteNomination with input type
    		/// DeleteNominationInput.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "DeleteNomination", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string DeleteNomination(string DeleteNominationInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        DataModelAlias.DeleteNominationInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    sw = new Stopwatch(); sw.Start();
                            // The same key is written by every operation, and each finally removes
                            // it, so the key holds the name of the operation currently running in
                            // this request.
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteNomination";
                            _logger.Debug("{0}In 'DeleteNomination' Service Operation{0}=============================", Environment.NewLine);
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteNomination");
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteNomination");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            // Parses the request text into DeleteNominationInput using the
                            // Content-Type-derived format.
                            operation = requestinput.ToBusinessEntity<DataModelAlias.DeleteNominationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute DeleteNomination.DoProcess()..and serialize the response");
                            // The output format is fetched from GetOutputFormat at this point,
                            // after processing has finished.
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed DeleteNomination.DoProcess()..Trying to save to session (if any)..");
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            // Returned from inside the try, so the finally runs before the caller
                            // gets the value.
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing DeleteNomination service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					// A status of 400 with the business short message. The original exception
    					// is attached as the inner exception.
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteNomination service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// Unlike the business clause, this uses the formatted message that
    					// includes the operation name.
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteNomination service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Removes the key set for DeleteNomination.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion
    		#region DeleteNominationAttachment Operation
    		/// <summary>
    		/// The last operation follows the same steps, keyed by DeleteNominationAttachment and
    		/// deserializing DeleteNominationAttachmentInput.
    		/// </summary>
    		[WebInvoke(Method = "POST", UriTemplate = "DeleteNominationAttachment", BodyStyle = WebMessageBodyStyle.Bare)]
    		[SingleResult]
    		public string DeleteNominationAttachment(string DeleteNominationAttachmentInput)    					
    		{        
    			string _response = string.Empty;        
    			try
    			{
    			    Stopwatch sw = null;
                        IServiceOperationManager opManager = null;
                        string requestinput;
                        DataModelAlias.DeleteNominationAttachmentInput operation = null;
                        IBocStateProvider _bocState = null;
    			    try
    				{
    				    sw = new Stopwatch(); sw.Start();
                            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DeleteNominationAttachment";
                            _logger.Debug("{0}In 'DeleteNominationAttachment' Service Operation{0}=============================", Environment.NewLine);
                            // Checked before the manager is fetched or the body is read, as in
                            // every operation here.
                            Utils.CheckAPIFloorVersion(ModelAssemblyName, "DeleteNominationAttachment");
                            opManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("DeleteNominationAttachment");
                            _logger.Trace("Reading request content..");
                            requestinput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                            LogServiceOperationRequest(requestinput);
                            _logger.Trace("Trying to deserialize the entity sent..");
                            // The generic argument names the attachment-delete input type, which
                            // matches the declared type of the operation local.
                            operation = requestinput.ToBusinessEntity<DataModelAlias.DeleteNominationAttachmentInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                            _logger.Trace("Deserialization done..Getting StateMgr ready..");
                            _bocState = BocStateFactory.GetNewInstance();
                            _logger.Trace("StateMgr is ready..Trying to execute DeleteNominationAttachment.DoProcess()..and serialize the response");
                            // Processing and serialization run in one expression, so an exception
                            // from either lands in the same catch clauses.
                            _response = opManager.DoProcess(_bocState, operation).Serialize(GetOutputFormat());
                            _logger.Trace("Executed DeleteNominationAttachment.DoProcess()..Trying to save to session (if any)..");
                            // Saves the state only after a successful process and serialize.
                            _bocState.Save();
                            _logger.Trace("Saved to session..returning the xml/json back to consumer");
                            // Elapsed seconds are computed from the running stopwatch at this
                            // line, for example 2300 ms gives 2.3.
                            return ReturnResponseForServiceOperations(_response, sw.ElapsedMilliseconds / 1000.0);
    				}
    				#region Exceptions
    				catch (BusinessException ex)
    				{	
    					string _exMessage=string.Format("Exception occured while executing DeleteNominationAttachment service operation: {0}", ex.ShortMessage);
    					_loggerRequestResponseServiceOperations.DebugException(_exMessage, ex);
    					// A business failure is logged at debug level and answered with 400 and
    					// its short message.
    					throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
    				}
    				catch (RuntimeException ex)
    				{		
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteNominationAttachment service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					throw new DataServiceException(400, "PersonifyRuntimeError", _exMessage, "US-EN", ex);
    				}
    				catch (Exception ex)
    				{	
    					string _exMessage=string.Format("Runtime exception occured while executing DeleteNominationAttachment service operation: {0}", ex.Message);
    					_loggerRequestResponseServiceOperations.ErrorException(_exMessage, ex);
    					// Any other exception is handed to ExceptionManager to build the data
    					// service error.
    					throw ExceptionManager.CreateDataServiceException(ex);						
    				}
    				#endregion
    			}
    			finally
    			{
    				// Clears the operation name from HttpContext.Items on every exit from this
    				// method.
    				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    			}        
    		    }
    		#endregion	
		 #endregion
	}
}
