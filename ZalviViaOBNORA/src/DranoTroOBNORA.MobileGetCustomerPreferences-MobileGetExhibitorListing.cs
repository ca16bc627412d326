/*
 * Exposes seven POST service operations on the partial data service class, each a copy of one
 * request pipeline that differs only in its operation name and its input type. Each operation
 * records its name in the per-request HttpContext items and starts a stopwatch. It resolves a
 * service operation manager by that name, then reads the raw request message, logs it and
 * deserializes it according to the request's Content-Type. It runs the manager against a state
 * provider, serializes the result, saves the state and returns the response with the elapsed
 * seconds. Failures become DataServiceException, and the name entry is always removed at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.Logging;
using System.Data.Services.Providers;
using System.ServiceModel;
using System.Xml.Linq;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;
using System.Diagnostics;
using System.ServiceModel.Activation;


namespace ZalviVia.OBNORA
{
	public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
	{
		/// <summary>
		/// Marks the operation as returning one result and binds it to a POST at
		/// "MobileGetCustomerPreferences"; the Bare body style means the request and response
		/// bodies are not wrapped in an element named after the operation.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetCustomerPreferences", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetCustomerPreferences(string MobileGetCustomerPreferencesInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			// Holds the serialized output of the manager; it stays empty if anything fails before
			// serialization, though every failure path throws rather than returning it.
			var retVal = string.Empty;
			
			// The outer try exists only for its finally clause, so the operation-name entry is
			// removed whether the inner block returns normally or one of its catch handlers
			// rethrows.
			try
			{
				// Declared outside the inner try so the catch handlers share one scope with them.
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetCustomerPreferencesInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// The name is stored first, before any step that can throw, so it is already
					// present in the request's items for everything that runs later in this
					// request, including the catch handlers.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetCustomerPreferences";
					
					timeKeeper = new Stopwatch();
					
					// Started before the version check and manager lookup, so the reported time
					// covers the whole pipeline up to the moment ElapsedMilliseconds is read for
					// the response.
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetCustomerPreferences");
                    // Runs before the request body is read; anything it throws goes through the
                    // same catch chain as a processing error.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetCustomerPreferences");
					// The manager is looked up by this string literal, which must stay identical
					// to the name written to the items, the log messages and the URI template in
					// this method.
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetCustomerPreferences");

					_logger.Trace("Reading request content..");
					
					// The body is taken from the current WCF request message, not from the bound
					// method argument, and converted to a string so it can be both logged and
					// deserialized.
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					// Logged before deserialization, so a body that ToBusinessEntity cannot parse
					// is still recorded before the exception reaches the catch handlers.
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// The wire format is chosen from the request's Content-Type header, so a
					// client sending a body in one format with a header naming another will fail
					// here and fall into the catch chain.
					input = strReq.ToBusinessEntity<MobileGetCustomerPreferencesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					// A state provider is obtained for this call and passed into DoProcess; the
					// same instance is the one saved below.
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetCustomerPreferences.DoProcess()..and serialize the response");

					// Processing and serialization happen in one expression; the output format
					// comes from GetOutputFormat, separately from the input format chosen above.
					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetCustomerPreferences.DoProcess()..Trying to save to session (if any)..");

					// Save runs only after DoProcess and Serialize both succeed; if either throws,
					// control jumps to a catch handler and the state is never saved.
					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					// Division by 1000.0 is floating-point, so 1234 ms becomes 1.234 seconds;
					// dividing by the integer 1000 would truncate it to 1.
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					// Business failures are logged only at debug level, and only their
					// ShortMessage is sent to the client.
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetCustomerPreferences", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Wraps the error as HTTP 400 with error code "PersonifyError", keeping the
					// original exception as the inner exception.
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					// Unlike the business branch, the client receives the full formatted message,
					// which includes the operation name and the exception's Message.
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetCustomerPreferences", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					// Also reported as HTTP 400, but with code "PersonifyRuntimeError" so a client
					// can tell it apart from a business failure.
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					// The general Exception clause comes last; C# rejects a catch for a base type
					// placed ahead of a clause for a type derived from it.
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetCustomerPreferences", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					// The status code and payload for unexpected errors are decided by
					// ExceptionManager, not set here.
					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Runs after the return value is computed or after a handler throws, so the name
				 // entry never stays in the items for the rest of the request.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Same pipeline bound to POST "MobileGetDirectoryListing"; any change to the pipeline
		/// above has to be repeated in each of these copies.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetDirectoryListing", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetDirectoryListing(string MobileGetDirectoryListingInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetDirectoryListingInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// Each copy writes its own name under the same key, so the key holds only the
					// operation currently executing in this request.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetDirectoryListing";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetDirectoryListing");
                    // The version check is called with this operation's name, so it is performed
                    // per operation name.
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetDirectoryListing");
					// The factory key must match this method's name; the other literals in the
					// method use the same spelling.
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetDirectoryListing");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// Deserialized into MobileGetDirectoryListingInput; a body shaped for a
					// different operation fails here and goes through the catch chain.
					input = strReq.ToBusinessEntity<MobileGetDirectoryListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetDirectoryListing.DoProcess()..and serialize the response");

					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetDirectoryListing.DoProcess()..Trying to save to session (if any)..");

					// The state is saved only on the success path; error paths leave it unsaved.
					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					// The elapsed time is read here, after the state has been saved, so the saving
					// time is included.
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetDirectoryListing", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Status 400 with the short business message, as in the other operations.
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetDirectoryListing", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetDirectoryListing", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Removes the name key whether the method returns or throws.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Same pipeline bound to POST "MobileGetEmployeeList", with MobileGetEmployeeListInput as
		/// the deserialization target.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetEmployeeList", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetEmployeeList(string MobileGetEmployeeListInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetEmployeeListInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// The name is set before the stopwatch starts, so it is present even if the
					// stopwatch or logger setup throws.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetEmployeeList";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetEmployeeList");
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetEmployeeList");
					// The manager is resolved per call by name; nothing is cached in this method
					// between requests.
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetEmployeeList");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// The input type is fixed by the generic argument; the format still comes from
					// the Content-Type header.
					input = strReq.ToBusinessEntity<MobileGetEmployeeListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetEmployeeList.DoProcess()..and serialize the response");

					// If serialization throws after DoProcess has run, the exception still goes to
					// the catch handlers and Save below is skipped.
					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetEmployeeList.DoProcess()..Trying to save to session (if any)..");

					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					// Returns through the shared response helper with the elapsed seconds.
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetEmployeeList", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Business errors keep their inner exception for logging on the service side.
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetEmployeeList", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetEmployeeList", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					// Unexpected errors are converted centrally rather than given a fixed status
					// here.
					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Same pipeline bound to POST "MobileGetExhibitorData", deserializing into
		/// MobileGetExhibitorDataInput.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorData", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetExhibitorData(string MobileGetExhibitorDataInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetExhibitorDataInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// The name written here must match the factory key and URI template below.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorData";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetExhibitorData");
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorData");
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorData");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// This input type is also the target of MobileGetExhibitorData1 below.
					input = strReq.ToBusinessEntity<MobileGetExhibitorDataInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorData.DoProcess()..and serialize the response");

					// The manager's result is serialized immediately; only the string reaches the
					// response helper.
					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetExhibitorData.DoProcess()..Trying to save to session (if any)..");

					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Client-visible text is limited to ShortMessage for business errors.
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Removes the name key on both outcomes.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Bound to POST "MobileGetExhibitorData1"; it reuses MobileGetExhibitorDataInput but
		/// registers and resolves under its own name, so the processing it runs depends on the
		/// factory entry for "MobileGetExhibitorData1".
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorData1", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetExhibitorData1(string MobileGetExhibitorDataInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetExhibitorDataInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// Records "MobileGetExhibitorData1", not the name of the method whose input
					// type it shares, so logs and the items tell the two apart.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorData1";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetExhibitorData1");
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorData1");
					// Looked up by the suffixed name; the input type alone does not choose the
					// manager.
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorData1");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// Accepts the same body shape as MobileGetExhibitorData.
					input = strReq.ToBusinessEntity<MobileGetExhibitorDataInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorData1.DoProcess()..and serialize the response");

					// The state provider passed here is the one saved on the next step.
					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetExhibitorData1.DoProcess()..Trying to save to session (if any)..");

					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData1", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Status 400 with ShortMessage, like the other copies.
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData1", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorData1", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Removes the name key on both outcomes.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Same pipeline bound to POST "MobileGetExhibitorDetail", deserializing into
		/// MobileGetExhibitorDetailInput.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorDetail", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetExhibitorDetail(string MobileGetExhibitorDetailInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetExhibitorDetailInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// Shared per-request key; each operation sets it on entry and clears it in its
					// finally clause.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorDetail";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetExhibitorDetail");
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorDetail");
					// Must match the factory's registered name exactly.
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorDetail");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					input = strReq.ToBusinessEntity<MobileGetExhibitorDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorDetail.DoProcess()..and serialize the response");

					// The output format is independent of the request format.
					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetExhibitorDetail.DoProcess()..Trying to save to session (if any)..");

					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					// Elapsed milliseconds are converted to fractional seconds for the response
					// helper.
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetExhibitorDetail", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					// Business errors map to status 400 with code "PersonifyError".
					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorDetail", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorDetail", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Removes the name key on both outcomes.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
		/// <summary>
		/// Same pipeline bound to POST "MobileGetExhibitorListing", deserializing into
		/// MobileGetExhibitorListingInput.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetExhibitorListing", BodyStyle = WebMessageBodyStyle.Bare)]
		
		public string MobileGetExhibitorListing(string MobileGetExhibitorListingInput)
		{
			#region "SERVICE OPERATION METHOD BODY"
			
			var retVal = string.Empty;
			
			try
			{
				Stopwatch timeKeeper;
				IServiceOperationManager svcOpMgr=null;
				string strReq = string.Empty;
				MobileGetExhibitorListingInput input=null;
				IBocStateProvider stateMgr = null;
				
				try
				{
					// Set before any step that can throw, so the catch handlers below run while it
					// is still present.
					HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetExhibitorListing";
					
					timeKeeper = new Stopwatch();
					
					timeKeeper.Start();

                    _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "MobileGetExhibitorListing");
                    Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetExhibitorListing");
					svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetExhibitorListing");

					_logger.Trace("Reading request content..");
					
					strReq = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					
					LogServiceOperationRequest(strReq);
					
					_logger.Trace("Trying to deserialize the entity sent..");

					// A body the serializer cannot map to MobileGetExhibitorListingInput fails
					// here, after it has already been logged.
					input = strReq.ToBusinessEntity<MobileGetExhibitorListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
					
					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					
					stateMgr = BocStateFactory.GetNewInstance();
					
					_logger.Trace("StateMgr is ready..Trying to execute MobileGetExhibitorListing.DoProcess()..and serialize the response");

					retVal = svcOpMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());
					
					_logger.Trace("Executed MobileGetExhibitorListing.DoProcess()..Trying to save to session (if any)..");

					// Skipped whenever processing or serialization throws.
					stateMgr.Save();
					
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					
					return ReturnResponseForServiceOperations(retVal, timeKeeper.ElapsedMilliseconds/1000.0);
				}
				catch(BusinessException bEx)
				{
					var message = string.Format("Exception occured while executing {0} service operation: {1}", "MobileGetExhibitorListing", bEx.ShortMessage);
					
					_loggerRequestResponseServiceOperations.DebugException(message, bEx);

					throw new DataServiceException(400, "PersonifyError", bEx.ShortMessage, "US-EN", bEx);
				}
				catch (RuntimeException ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorListing", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					// Runtime failures map to status 400 with the formatted message and code
					// "PersonifyRuntimeError".
					throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", ex);
				}
				catch(Exception ex)
				{
					var message = string.Format("Runtime exception occured while executing {0} service operation: {1}", "MobileGetExhibitorListing", ex.Message);
					
					_loggerRequestResponseServiceOperations.ErrorException(message, ex);

					// All other exceptions are converted by ExceptionManager.
					throw ExceptionManager.CreateDataServiceException(ex);
				}
			}
			finally
			{
				 // Clears the key last, after the return value or the exception has been produced.
				 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
			
			#endregion
			
		}
	
	}
}
