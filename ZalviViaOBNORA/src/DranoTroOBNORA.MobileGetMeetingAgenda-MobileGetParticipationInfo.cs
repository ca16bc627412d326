/*
 * Exposes seven POST service operations on the data service, and each one runs the same pipeline.
 * It tags the current HTTP request with the operation name, checks the API floor version and
 * resolves an operation manager by name from PersonifyServiceOperationFactory. It then reads and
 * logs the raw request body, deserializes it into the operation's input entity and runs DoProcess
 * with a state provider from BocStateFactory. The serialized result and the elapsed seconds go to
 * ReturnResponseForServiceOperations, and the state is saved only after processing and
 * serialization succeed. Failures become DataServiceException, and the finally block removes the
 * operation-name entry from HttpContext.Current.Items on every exit.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Linq;
using Personify.DataServices.Common;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Serialization;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<Personify.DataServices.EF.Model.OBNORA.DataModel.PersonifyEntitiesOBNORA>
    {
		#region operations
		
		/// <summary>
		/// Bare body style sends the request and response bodies unwrapped. The URI template equals
		/// the method name, so a client reaches this operation by POSTing to
		/// MobileGetMeetingAgenda.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingAgenda", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetMeetingAgenda(string MobileGetMeetingAgendaInput)
		{
	
			// Stays empty until DoProcess and serialization both succeed; any exception means this
			// value is never returned.
			string returnData = string.Empty;
			
			try
			{
				// The stopwatch starts before the version check. The reported time therefore
				// covers version checking, body reading, deserialization, processing,
				// serialization and the state save, but not the work inside
				// ReturnResponseForServiceOperations.
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// Stores the operation name in the per-request HttpContext.Current.Items under
				// PersonifyServiceOperationNameKey for the rest of the call. The finally block
				// removes it whether the call returns or throws.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingAgenda";
				_logger.Debug("{0}In 'MobileGetMeetingAgenda' Service Operation{0}=============================", Environment.NewLine);
				// Runs before any input is read, so anything it throws skips body reading entirely
				// and is handled by the catch chain below.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingAgenda", Utils.ServiceNameType.Operation);
				// The manager is resolved by a name string. Renaming the operation means changing
				// this literal, the Items value, the version-check name and the URI template
				// together.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingAgenda");
				_logger.Trace("Reading request content..");
				// The body comes from the raw request message of the current OperationContext and
				// is turned into text by ToReadableString.
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				// Logging comes before deserialization, so a body that fails to parse has already
				// been recorded when the exception reaches the catch blocks.
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// GetSourceFormatting turns the request's Content-Type into the format used to
				// parse the text into a MobileGetMeetingAgendaInput. A parse failure is thrown and
				// handled below like any other exception.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingAgendaInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingAgendaInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				// The provider obtained here is the one passed to DoProcess and later saved, so
				// the same object carries state from processing to persistence.
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingAgenda.DoProcess()..and serialize the response");
				// Processing and serialization share one expression, with the output format taken
				// from GetOutputFormat. If either throws, returnData stays empty and the Save
				// below is skipped.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetMeetingAgenda.DoProcess()..Trying to save to session (if any)..");
				// Reached only after DoProcess and serialization succeed, so state from a failed
				// call is never saved here.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				// The cast to double before dividing keeps the fraction: 1534 elapsed milliseconds
				// become 1.534 seconds, where integer division would give 1.
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				// Business errors are logged at debug level, unlike the two error-level branches
				// below.
				string _innerException = string.Format("Exception occured while executing MobileGetMeetingAgenda service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// The client gets HTTP 400 with error code PersonifyError and only the
				// ShortMessage text. The full exception is attached as the inner exception.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				// Runtime errors are logged at error level with the exception's Message.
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingAgenda service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				// Unlike the business branch, the client text is the composed message that
				// includes the operation name and the exception's Message. It is sent under error
				// code PersonifyRuntimeError with status 400.
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingAgenda service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				// Any other exception is logged at error level. Choosing the status and message is
				// left to ExceptionManager.CreateDataServiceException.
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Runs on every exit, including the throws above, so the entry set at the start of
				// the call does not remain in the request's Items.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Same pipeline as MobileGetMeetingAgenda, reached at the MobileGetMeetingListing URI.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingListing", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetMeetingListing(string MobileGetMeetingListingInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// This value, the version-check name and the factory key below are the same
				// literal and must stay in step.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingListing";
				_logger.Debug("{0}In 'MobileGetMeetingListing' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingListing", Utils.ServiceNameType.Operation);
				// Resolves the manager registered as MobileGetMeetingListing;
				// MobileGetMeetingListing1 reads the same input type but asks the factory for a
				// different name.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingListing");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses into MobileGetMeetingListingInput, the input type
				// MobileGetMeetingListing1 also uses.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingListingInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingListing.DoProcess()..and serialize the response");
				// The response is whatever DoProcess returns, serialized in the format given by
				// GetOutputFormat.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetMeetingListing.DoProcess()..Trying to save to session (if any)..");
				// Skipped whenever processing or serialization throws, because control jumps
				// straight to a catch block.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				// For example, 250 elapsed milliseconds are reported as 0.25 seconds.
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetMeetingListing service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// Status 400 with code PersonifyError; only the ShortMessage reaches the client.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingListing service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				// The composed message, which includes the operation name, is what the client sees
				// here.
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingListing service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Clears the operation name even when one of the catch blocks has just thrown.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Takes the same input type as MobileGetMeetingListing but has its own URI, operation name
		/// and factory key. Which manager handles it depends on the factory's entry for
		/// MobileGetMeetingListing1.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingListing1", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetMeetingListing1(string MobileGetMeetingListingInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// The stored name carries the 1 suffix, matching the URI template and the factory
				// key.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingListing1";
				_logger.Debug("{0}In 'MobileGetMeetingListing1' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingListing1", Utils.ServiceNameType.Operation);
				// Keyed by MobileGetMeetingListing1, not MobileGetMeetingListing, even though the
				// input entity is shared.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingListing1");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into MobileGetMeetingListingInput, so both listing operations
				// accept the same request body shape.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingListingInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingListing1.DoProcess()..and serialize the response");
				// A manager resolved under a different name receives the same kind of input object
				// here.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetMeetingListing1.DoProcess()..Trying to save to session (if any)..");
				// Persists state only after a response body exists.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				// A call finishing in under one millisecond reports 0.0 seconds, since
				// ElapsedMilliseconds is a whole number.
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetMeetingListing1 service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// Business failures keep the PersonifyError code and the 400 status used by the
				// other operations.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingListing1 service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingListing1 service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Removes the entry on both the success path and the error paths.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Same pipeline again, for the MobileGetMeetingSessionList URI and factory key.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingSessionList", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetMeetingSessionList(string MobileGetMeetingSessionListInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// The operation name, version-check name and factory key all use the
				// MobileGetMeetingSessionList literal.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingSessionList";
				_logger.Debug("{0}In 'MobileGetMeetingSessionList' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingSessionList", Utils.ServiceNameType.Operation);
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingSessionList");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses into MobileGetMeetingSessionListInput, which MobileGetMeetingSessionList1
				// shares.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingSessionListInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingSessionListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingSessionList.DoProcess()..and serialize the response");
				// The serialized response is built before Save runs, so a serialization failure
				// leaves state unsaved.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetMeetingSessionList.DoProcess()..Trying to save to session (if any)..");
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				// Elapsed time is measured up to this point and passed in seconds, for example
				// 2040 ms as 2.04.
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetMeetingSessionList service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingSessionList service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				// Status 400 with code PersonifyRuntimeError and the composed message.
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingSessionList service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Clears the request-scoped operation name on every exit.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Shares its input type with MobileGetMeetingSessionList but is reached at its own URI and
		/// resolved under its own factory key.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetMeetingSessionList1", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetMeetingSessionList1(string MobileGetMeetingSessionListInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				// The stored name carries the 1 suffix, so the request is identified as
				// MobileGetMeetingSessionList1 while it runs.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingSessionList1";
				_logger.Debug("{0}In 'MobileGetMeetingSessionList1' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetMeetingSessionList1", Utils.ServiceNameType.Operation);
				// The factory entry for MobileGetMeetingSessionList1 decides which manager
				// processes this call.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingSessionList1");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Deserializes into MobileGetMeetingSessionListInput, the same entity the
				// non-suffixed operation uses.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingSessionListInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetMeetingSessionListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingSessionList1.DoProcess()..and serialize the response");
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetMeetingSessionList1.DoProcess()..Trying to save to session (if any)..");
				// Runs only after DoProcess and serialization both succeed.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// Only the ShortMessage reaches the client; the business exception is kept as the
				// inner exception.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Cleanup in finally, as in the other operations.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Same pipeline, exposed at the MobileGetNotificationMessages URI.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetNotificationMessages", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetNotificationMessages(string MobileGetNotificationMessagesInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetNotificationMessages";
				_logger.Debug("{0}In 'MobileGetNotificationMessages' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetNotificationMessages", Utils.ServiceNameType.Operation);
				// The manager is resolved under MobileGetNotificationMessages, the same literal
				// used for the Items entry and the version check.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetNotificationMessages");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses the body into MobileGetNotificationMessagesInput, using the format
				// GetSourceFormatting derives from the Content-Type.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetNotificationMessagesInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetNotificationMessagesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetNotificationMessages.DoProcess()..and serialize the response");
				// DoProcess gets the state provider and the parsed input, and its result is
				// serialized directly into returnData.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetNotificationMessages.DoProcess()..Trying to save to session (if any)..");
				// Skipped when any earlier step throws.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetNotificationMessages service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// Status 400 with code PersonifyError; the client text is just the ShortMessage.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetNotificationMessages service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetNotificationMessages service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				// The conversion of unexpected exceptions is left to ExceptionManager.
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Removes the operation name whether the call succeeded or failed.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}

		/// <summary>
		/// Same pipeline, exposed at the MobileGetParticipationInfo URI.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MobileGetParticipationInfo", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MobileGetParticipationInfo(string MobileGetParticipationInfoInput)
		{
	
			string returnData = string.Empty;
			
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetParticipationInfo";
				_logger.Debug("{0}In 'MobileGetParticipationInfo' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetParticipationInfo", Utils.ServiceNameType.Operation);
				// Resolved under MobileGetParticipationInfo, matching the URI template and the
				// Items value.
				IServiceOperationManager _serviceOperationManagerObject = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetParticipationInfo");
				_logger.Trace("Reading request content..");
				string _serviceOperationInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();				
				LogServiceOperationRequest(_serviceOperationInput);

				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses into MobileGetParticipationInfoInput, the input type used only by this
				// operation.
				Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetParticipationInfoInput _serviceOperationInputObject = _serviceOperationInput.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetParticipationInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				Personify.Persistence.IBocStateProvider _stateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();
				
				_logger.Trace("StateMgr is ready..Trying to execute MobileGetParticipationInfo.DoProcess()..and serialize the response");
				// Processing and serialization run in one step, so returnData is set only if both
				// succeed.
				returnData = _serviceOperationManagerObject.DoProcess(_stateMgr, _serviceOperationInputObject).Serialize(GetOutputFormat());

				_logger.Trace(
					@"Executed MobileGetParticipationInfo.DoProcess()..Trying to save to session (if any)..");
				// Saves the provider's state after a successful call only.
				_stateMgr.Save();
				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				
				// Elapsed milliseconds are converted to fractional seconds, for example 75 ms as
				// 0.075.
				return ReturnResponseForServiceOperations(returnData, ((double)sw.ElapsedMilliseconds / 1000));
			}
			catch (BusinessException businessException)
			{
				string _innerException = string.Format("Exception occured while executing MobileGetParticipationInfo service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(_innerException, (Exception)businessException);
				// Business failures reach the client as status 400 with their ShortMessage.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetParticipationInfo service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, (Exception)runtimeException);
				// Runtime failures reach the client with the composed message naming this
				// operation.
				throw new DataServiceException(400, "PersonifyRuntimeError", _innerException, "US-EN", runtimeException);
			}
			catch (Exception ex)
			{
				string _innerException = string.Format("Runtime exception occured while executing MobileGetParticipationInfo service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(_innerException, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				// Clears the request-scoped operation name on every exit.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey); 
			} 
		}
		
		#endregion
    }
}
