/*
 * Exposes seven POST service operations on a WCF Data Services class, and each one runs the same
 * pipeline. It tags the request with the operation name, checks the API floor version, gets a
 * manager from the factory by that name, and reads and logs the raw body. It then deserializes the
 * body into a typed input by Content-Type, runs DoProcess with a fresh state manager, serializes
 * the result and saves state. The reply goes through ReturnResponseForServiceOperations with the
 * elapsed seconds. Failures become DataServiceException instances, and the per-request
 * HttpContext.Items entry is always removed in finally.
 */
using System;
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
using Personify.Persistence;

namespace ZalviVia
{
	public partial class DranoTro : System.Data.Services.DataService<PersonifyEntitiesBase>
	{
		//
		// START NON-FLOOR METHODS 
		// >>> DO NOT DELETE << <<<
		//
		
		#region GetMeetingNavigationBar
		///<summary>
		///GetMeetingNavigationBar - Service operation
		///</summary>
		/// <param name="GetMeetingCalendarInput">string</param>
		/// <returns>GetMeetingNavigationBarOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMeetingNavigationBar", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMeetingNavigationBar( string GetMeetingCalendarInput )
		{
			// Holds the serialized output; it is only read on the success path, because every
			// catch throws.
			string returnResult = string.Empty;

			// The whole pipeline sits in one try, so every failure passes through one of the three
			// catches and then the finally.
			try
			{
				// The timer starts before any work, so the time passed on at the return covers the
				// version check, deserialization, processing, serialization and state save.
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// HttpContext.Items is per request, so code running later in this same request can
				// read which operation is active under PersonifyServiceOperationNameKey until the
				// finally removes it.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMeetingNavigationBar";
                _logger.Debug("{0}In 'GetMeetingNavigationBar' Service Operation{0}=============================", Environment.NewLine);
				
				// The version check runs before the manager lookup and the body read, so if it
				// throws, nothing from the request has been read or logged yet.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingNavigationBar");
				// The factory picks the manager by this string, so it must stay identical to the
				// operation name used in the route and log text.
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingNavigationBar");
                _logger.Trace("Reading request content..");
				// The body is taken from the WCF request message of the current OperationContext,
				// and this same string is both logged and deserialized.
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// The request's Content-Type header chooses the source formatting, so the same
				// body is read as XML or JSON as the header says, and the type argument fixes the
				// shape it must match.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMeetingCalendarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				// A new state manager is made for every call; this one instance goes to DoProcess
				// and is then saved, so both must use the same object.
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMeetingNavigationBar.DoProcess()..and serialize the response");
				// The output format comes from GetOutputFormat, separately from the input
				// formatting chosen above, so a request read one way is not bound to be answered
				// the same way.
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMeetingNavigationBar.DoProcess()..Trying to save to session (if any)..");
				// Save is reached only after DoProcess and Serialize both succeed; if either
				// throws, control jumps to a catch and this state is never saved.
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// Dividing by 1000.0 yields seconds as a double: 1534 ms gives 1.534, while
				// integer division by 1000 would give 1. The stopwatch is still running, and
				// reading ElapsedMilliseconds takes the time so far.
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    // Business failures are built from ShortMessage and logged at debug level, not
			    // error, on the request/response logger.
			    var message = string.Format("Exception occured while executing GetMeetingNavigationBar service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				// The client gets status 400 with code "PersonifyError" and only the ShortMessage,
				// and the original exception is kept as the inner exception.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				// Runtime failures use the exception's full Message and are logged at error level.
				var message = string.Format("Runtime exception occured while executing GetMeetingNavigationBar service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				// Unlike the business branch, the client message here is the whole formatted text
				// with the operation name, under code "PersonifyRuntimeError", still with status
				// 400.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    // This catch-all must stay after the specific catches, since C# rejects a general
			    // catch placed before a more specific one.
			    var message = string.Format("Runtime exception occured while executing GetMeetingNavigationBar service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// For any other exception, the status code and text are left to
				// ExceptionManager.CreateDataServiceException instead of being set here.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// This runs on success and after every throw, so the operation name never outlives
				// this call; Remove on an absent key does nothing.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMeetingQuickInfo
		///<summary>
		///GetMeetingQuickInfo - Service operation
		///</summary>
		/// <param name="GetMeetingQuickInfoInput">string</param>
		/// <returns>GetMeetingQuickInfoOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMeetingQuickInfo", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMeetingQuickInfo( string GetMeetingQuickInfoInput )
		{
			// Same pipeline as GetMeetingNavigationBar; only the operation name and the input type
			// GetMeetingQuickInfoInput differ.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// This key must be set before the version check and factory call, so that anything
				// they log during the request already sees the operation name.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMeetingQuickInfo";
                _logger.Debug("{0}In 'GetMeetingQuickInfo' Service Operation{0}=============================", Environment.NewLine);
				
				// The operation name is passed as well, which lets a floor version failure name
				// this operation.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingQuickInfo");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingQuickInfo");
                _logger.Trace("Reading request content..");
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// A body that does not fit GetMeetingQuickInfoInput throws here, before any state
				// manager exists, so there is nothing to save.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMeetingQuickInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMeetingQuickInfo.DoProcess()..and serialize the response");
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMeetingQuickInfo.DoProcess()..Trying to save to session (if any)..");
				// Saving comes after serialization, so a result that cannot be serialized leaves
				// the state unsaved as well.
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMeetingQuickInfo service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				// The message text built above is only logged; the client sees ShortMessage alone.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMeetingQuickInfo service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMeetingQuickInfo service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// The cleanup does not depend on which branch ran, because finally always follows
				// both the return and the rethrows.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMeetingSessionDates
		///<summary>
		///GetMeetingSessionDates - Service operation
		///</summary>
		/// <param name="GetMeetingSessionDatesInput">string</param>
		/// <returns>GetMeetingSessionDatesOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMeetingSessionDates", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMeetingSessionDates( string GetMeetingSessionDatesInput )
		{
			// Mirrors the other operations, with GetMeetingSessionDatesInput as the deserialized
			// type.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// Only one operation name is stored at a time under this key, so each call
				// overwrites whatever was there.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMeetingSessionDates";
                _logger.Debug("{0}In 'GetMeetingSessionDates' Service Operation{0}=============================", Environment.NewLine);
				
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingSessionDates");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessionDates");
                _logger.Trace("Reading request content..");
				// The raw text is logged before deserialization, so a body that then fails to
				// parse is still in the request log.
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				var businessEntityInput = requestBody.ToBusinessEntity<GetMeetingSessionDatesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessionDates.DoProcess()..and serialize the response");
				// DoProcess and Serialize are chained in one expression, so an error in either
				// lands in the same catch blocks.
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMeetingSessionDates.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The elapsed time passed here covers everything up to this line, state save
				// included.
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMeetingSessionDates service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMeetingSessionDates service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				// Status 400 is used for runtime failures too, not only for business rule
				// failures.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMeetingSessionDates service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// The general catch also picks up failures from the logging, version check or
				// factory steps that are not one of the two known exception types.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMeetingSessions
		///<summary>
		///GetMeetingSessions - Service operation
		///</summary>
		/// <param name="GetMeetingSessionsInput">string</param>
		/// <returns>GetMeetingSessionsOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMeetingSessions", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMeetingSessions( string GetMeetingSessionsInput )
		{
			// Same pipeline again; the input type here is GetMeetingSessionsInput.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// The name stored here matches the factory key and the log text below, and all
				// three must change together.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMeetingSessions";
                _logger.Debug("{0}In 'GetMeetingSessions' Service Operation{0}=============================", Environment.NewLine);
				
				// A failed check jumps straight to the catches, and the finally still clears the
				// key set just above.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingSessions");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessions");
                _logger.Trace("Reading request content..");
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// The deserialize step returns a typed GetMeetingSessionsInput that goes to
				// DoProcess unchanged.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMeetingSessionsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessions.DoProcess()..and serialize the response");
				// The manager instance comes from the factory call above, so this DoProcess is the
				// one registered under "GetMeetingSessions".
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMeetingSessions.DoProcess()..Trying to save to session (if any)..");
				// If Save itself throws, the serialized result is dropped and the caller gets an
				// error response instead.
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMeetingSessions service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMeetingSessions service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMeetingSessions service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// ExceptionManager decides the response for this branch, so its status may differ
				// from the 400 used above.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMeetingSessionTracks
		///<summary>
		///GetMeetingSessionTracks - Service operation
		///</summary>
		/// <param name="GetMeetingSessionTracksInput">string</param>
		/// <returns>GetMeetingSessionTracksOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMeetingSessionTracks", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMeetingSessionTracks( string GetMeetingSessionTracksInput )
		{
			// Same pipeline as the other operations, reading GetMeetingSessionTracksInput.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// The operation name is written before any step that can fail, so the finally
				// always has an entry to remove.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMeetingSessionTracks";
                _logger.Debug("{0}In 'GetMeetingSessionTracks' Service Operation{0}=============================", Environment.NewLine);
				
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMeetingSessionTracks");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessionTracks");
                _logger.Trace("Reading request content..");
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// Content-Type is read from the ASP.NET request while the body comes from the WCF
				// message, so both contexts must be present for this call.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMeetingSessionTracksInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessionTracks.DoProcess()..and serialize the response");
				// The object DoProcess returns is never kept; only its serialized text goes on.
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMeetingSessionTracks.DoProcess()..Trying to save to session (if any)..");
				// Save is called on the same instance DoProcess received, so any state it changed
				// is persisted here.
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMeetingSessionTracks service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				// This rethrow replaces the business exception with a DataServiceException
				// carrying it as the inner exception.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMeetingSessionTracks service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMeetingSessionTracks service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// Clearing the key here prevents a later step in the same request from seeing this
				// operation name after it has finished.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMemberBenefits
		///<summary>
		///GetMemberBenefits - Service operation
		///</summary>
		/// <param name="GetMemberBenefitsInput">string</param>
		/// <returns>GetMemberBenefitsOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMemberBenefits", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMemberBenefits( string GetMemberBenefitsInput )
		{
			// Follows the same steps, with GetMemberBenefitsInput as the input type.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMemberBenefits";
                _logger.Debug("{0}In 'GetMemberBenefits' Service Operation{0}=============================", Environment.NewLine);
				
				// The version is checked against ModelAssemblyName together with this operation's
				// name.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberBenefits");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberBenefits");
                _logger.Trace("Reading request content..");
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// An empty or mismatched body fails in this call, before DoProcess runs.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMemberBenefitsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMemberBenefits.DoProcess()..and serialize the response");
				// The response format is chosen after processing, so the choice does not affect
				// what DoProcess computes.
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMemberBenefits.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The first argument is the serialized text from DoProcess, and the second is the
				// elapsed seconds as a double.
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMemberBenefits service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMemberBenefits service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				// The full formatted message, with the operation name, is both logged and sent to
				// the client.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMemberBenefits service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// Cleanup runs even when one of the catches throws, so the key is removed on every
				// exit path.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region GetMemberDirectoryDetail
		///<summary>
		///GetMemberDirectoryDetail - Service operation
		///</summary>
		/// <param name="GetMemberDirectoryDetailInput">string</param>
		/// <returns>GetMemberDirectoryDetailOutput</returns>
		[WebInvoke( Method = "POST", UriTemplate = "GetMemberDirectoryDetail", BodyStyle = WebMessageBodyStyle.Bare )]
		[System.Data.Services.SingleResult]
		public string GetMemberDirectoryDetail( string GetMemberDirectoryDetailInput )
		{
			// Last operation in the set; it deserializes GetMemberDirectoryDetailInput and
			// otherwise matches the others step for step.
			string returnResult = string.Empty;

			try
			{
				System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
				timer.Start();
				// The request carries this name under the shared key until the finally runs.
				HttpContext.Current.Items[ PersonifyServiceOperationNameKey ] = "GetMemberDirectoryDetail";
                _logger.Debug("{0}In 'GetMemberDirectoryDetail' Service Operation{0}=============================", Environment.NewLine);
				
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectoryDetail");
				var serviceOpManager = Personify.DataServices.Common.Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberDirectoryDetail");
                _logger.Trace("Reading request content..");
				var requestBody = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
	            // The body is logged before any state manager is made, so the request is recorded
	            // even when processing fails.
	            LogServiceOperationRequest(requestBody);
				
                _logger.Trace("Trying to deserialize the entity sent..");
				// The type argument and the factory key are the only parts that link this method
				// to member directory detail; everything else is shared.
				var businessEntityInput = requestBody.ToBusinessEntity<GetMemberDirectoryDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
				var stateManager = BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectoryDetail.DoProcess()..and serialize the response");
				// A failure here skips both Save and the response, and control goes to the catch
				// that matches the exception type.
				returnResult = serviceOpManager.DoProcess(stateManager, businessEntityInput).Serialize(GetOutputFormat());
				
				_logger.Trace("Executed GetMemberDirectoryDetail.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(returnResult, timer.ElapsedMilliseconds / 1000.0);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException busException)
			{
			    var message = string.Format("Exception occured while executing GetMemberDirectoryDetail service operation: {0}", busException.ShortMessage);					
				_loggerRequestResponseServiceOperations.DebugException(message, busException);
				// As in the other operations, business failures are reported with status 400 and
				// only their short message.
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyError", busException.ShortMessage, "US-EN", busException);

			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException runtimeException)
			{
				var message = string.Format("Runtime exception occured while executing GetMemberDirectoryDetail service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new System.Data.Services.DataServiceException((int)System.Net.HttpStatusCode.BadRequest,
					"PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
			    var message = string.Format("Runtime exception occured while executing GetMemberDirectoryDetail service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// Any exception type not caught above is converted by ExceptionManager rather than
				// built here.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// This removes the same key set at the start of the method, ending the per-request
				// tag for this operation.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		//
		// END NON-FLOOR METHODS 
		//
	}
}
