/*
 * Exposes seven POST service operations on a WCF Data Service over the PersonifyEntitiesOBNORA
 * model. Each is a thin wrapper that hands the request body to a business-layer manager chosen by
 * operation name. Every method runs the same pipeline: tag the current HTTP request with the
 * operation name, check the API floor version, read and log the raw request message, deserialize
 * it into the operation's input type using the request Content-Type, run the manager's DoProcess
 * with a fresh state provider, serialize the result in the output format, save the state, and
 * return the wrapped response with the elapsed seconds. Failures become DataServiceException
 * instances in three tiers, and the name tag is cleared on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.UI;
using System.Resources;
using System.Web;
using Personify.DataServices.EF.Model;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Constants;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using System.Data.Services;
using System.Diagnostics;

namespace ZalviVia.OBNORA
{
	/// <summary>
	/// Defines <see cref="DranoTroOBNORA"/> entity and a collection of <see cref="Methods"/> , which can be invoked by the Consumers
	/// <para>
	/// To Call this service from a http client, refer to below url format

	///[Your Personify DataServices URL]/DranoTroOBNORA.svc
	/// </para>
	/// </summary>
    public partial class DranoTroOBNORA : global::System.Data.Services.DataService<PersonifyEntitiesOBNORA>
    {
		/// <summary>
		/// Handles POST to OBNORAGetCensusContacts. The body is sent unwrapped (Bare), and
		/// SingleResult marks the operation as yielding one value rather than a set. The returned
		/// string is whatever ReturnResponseForServiceOperations builds from the serialized
		/// DoProcess output.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "OBNORAGetCensusContacts", BodyStyle = WebMessageBodyStyle.Bare)]
		public string OBNORAGetCensusContacts(string OBNORAGetCensusContactsInput)
		{
			// response is filled only after DoProcess and serialization both succeed. Every other
			// exit leaves through a throw, so the empty starting value is never returned.
			string response = string.Empty;
			try
			{
				// The stopwatch starts before the version check. The reported time therefore
				// covers checking, reading, deserializing, processing, serializing and saving, but
				// not ReturnResponseForServiceOperations itself.
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				// The name is stored in the per-request HttpContext.Items before any other step
				// and is removed in the finally block. It is present for the whole try body and
				// gone after a normal return or any thrown exception. The same literal also
				// appears in the log text, the version check, the factory lookup and the error
				// messages, so keep all of them in step when renaming.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "OBNORAGetCensusContacts";
				_logger.Debug("{0}In 'OBNORAGetCensusContacts' Service Operation{0}=============================", Environment.NewLine);
				// Runs before the manager is looked up or the body is read, so if it throws, no
				// request content is touched. Its exception goes to whichever catch clause matches
				// its type.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "OBNORAGetCensusContacts", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("OBNORAGetCensusContacts");
				_logger.Trace("Reading request content..");
				// The body is taken from the raw message of the current WCF operation context and
				// turned into one string. That same text is both logged and deserialized.
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				// The request Content-Type picks the source format for deserialization, while the
				// response format comes separately from GetOutputFormat. Input and output formats
				// are therefore chosen independently of each other.
				var entity = CodingExtensions.ToBusinessEntity<OBNORAGetCensusContactsInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				// A new state provider is made for each call and passed into DoProcess. Anything
				// the manager records in it is persisted only by the Save call below.
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute OBNORAGetCensusContacts.DoProcess()..and serialize the response");
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed OBNORAGetCensusContacts.DoProcess()..Trying to save to session (if any)..");
				// Save runs only after DoProcess and Serialize have both returned. If either
				// throws, control jumps to a catch clause and the state is never saved.
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// ElapsedMilliseconds is a whole number of milliseconds, and dividing by 1000d
				// turns it into seconds as a double. For example, 1250 ms becomes 1.25.
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				// The logged line adds the operation name, but the client later receives only
				// ShortMessage. Business failures are logged at debug level, unlike the two later
				// clauses, which log at error level.
				string message = string.Format("Exception occured while executing OBNORAGetCensusContacts service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				// Status 400, error code PersonifyError, the short message, the language tag and
				// the original exception as inner exception. Because it is thrown from a catch
				// clause, the later clauses of this try do not catch it; only the finally block
				// still runs.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				// Catch clauses are tried in order and the first match wins, so an exception
				// reaching here did not match BusinessException.
				string message = string.Format("Runtime exception occured while executing OBNORAGetCensusContacts service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				// Unlike the business tier, the client message here is the full formatted text,
				// including the operation name and the exception message, sent with error code
				// PersonifyRuntimeError and status 400.
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				// Catches everything the two earlier clauses did not match, including failures in
				// reading, deserialization or the factory lookup when they are of neither named
				// type.
				string message = string.Format("Runtime exception occured while executing OBNORAGetCensusContacts service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// The status code and error details for this tier come from
				// ExceptionManager.CreateDataServiceException rather than being fixed here as in
				// the two clauses above.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				// Runs both on success and after a catch clause throws, so the operation name
				// never stays in the request items once the method exits.
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to OBNORAUpdateCustomerRelationships with the same pipeline as the census
		/// operation. Only the operation name and the input type
		/// OBNORAUpdateCustomerRelationshipsInput differ.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "OBNORAUpdateCustomerRelationships", BodyStyle = WebMessageBodyStyle.Bare)]
		public string OBNORAUpdateCustomerRelationships(string OBNORAUpdateCustomerRelationshipsInput)
		{
			string response = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "OBNORAUpdateCustomerRelationships";
				_logger.Debug("{0}In 'OBNORAUpdateCustomerRelationships' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "OBNORAUpdateCustomerRelationships", Utils.ServiceNameType.ServiceOperation);
				// The factory looks the manager up by this exact string, so renaming the operation
				// means changing this literal too. The manager then receives the entity typed as
				// OBNORAUpdateCustomerRelationshipsInput.
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("OBNORAUpdateCustomerRelationships");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				// The body reaches LogServiceOperationRequest before deserialization, so that call
				// has already seen it even when deserialization then throws.
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				var entity = CodingExtensions.ToBusinessEntity<OBNORAUpdateCustomerRelationshipsInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute OBNORAUpdateCustomerRelationships.DoProcess()..and serialize the response");
				// DoProcess's result goes straight into Serialize within one statement, so
				// response is assigned only when both complete.
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed OBNORAUpdateCustomerRelationships.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing OBNORAUpdateCustomerRelationships service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing OBNORAUpdateCustomerRelationships service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				// The inner exception is kept on the thrown DataServiceException, so the original
				// runtime failure travels with the 400 response object.
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing OBNORAUpdateCustomerRelationships service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to OBNORAUpdateSurveyRelationships and deserializes the body as
		/// OBNORAUpdateSurveyRelationshipsInput. The attributes here are listed in a different
		/// order than on some other operations, which does not change behaviour.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "OBNORAUpdateSurveyRelationships", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string OBNORAUpdateSurveyRelationships(string OBNORAUpdateSurveyRelationshipsInput)
		{
			string response = string.Empty;
			try
			{
				// Each call creates its own stopwatch, so overlapping requests never share timing.
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "OBNORAUpdateSurveyRelationships";
				_logger.Debug("{0}In 'OBNORAUpdateSurveyRelationships' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "OBNORAUpdateSurveyRelationships", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("OBNORAUpdateSurveyRelationships");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				// A body that does not fit OBNORAUpdateSurveyRelationshipsInput in the format
				// implied by the Content-Type fails here. Its exception is handled by the first
				// catch clause whose type matches.
				var entity = CodingExtensions.ToBusinessEntity<OBNORAUpdateSurveyRelationshipsInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute OBNORAUpdateSurveyRelationships.DoProcess()..and serialize the response");
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed OBNORAUpdateSurveyRelationships.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing OBNORAUpdateSurveyRelationships service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				// Only ShortMessage reaches the client in this tier; the full exception is kept as
				// the inner exception and in the debug log.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing OBNORAUpdateSurveyRelationships service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing OBNORAUpdateSurveyRelationships service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to MtgRegCustomerProductList. It deserializes the body as
		/// MtgRegCustomerProductListInput and returns the manager's serialized result through the
		/// same wrapper as the other operations.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "MtgRegCustomerProductList", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string MtgRegCustomerProductList(string MtgRegCustomerProductListInput)
		{
			string response = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MtgRegCustomerProductList";
				_logger.Debug("{0}In 'MtgRegCustomerProductList' Service Operation{0}=============================", Environment.NewLine);
				// Passes this operation's own name together with the ServiceOperation kind, so
				// each operation is checked under its own name against ModelAssemblyName.
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MtgRegCustomerProductList", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MtgRegCustomerProductList");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				var entity = CodingExtensions.ToBusinessEntity<MtgRegCustomerProductListInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute MtgRegCustomerProductList.DoProcess()..and serialize the response");
				// The serialized text depends on GetOutputFormat at this point in the call, not on
				// the format the request body arrived in.
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed MtgRegCustomerProductList.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing MtgRegCustomerProductList service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing MtgRegCustomerProductList service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing MtgRegCustomerProductList service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to MtgRegCustomerSessionProductList and uses
		/// MtgRegCustomerSessionProductListInput as the input type. Otherwise it runs step for step
		/// like MtgRegCustomerProductList above.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "MtgRegCustomerSessionProductList", BodyStyle = WebMessageBodyStyle.Bare)]
		public string MtgRegCustomerSessionProductList(string MtgRegCustomerSessionProductListInput)
		{
			string response = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MtgRegCustomerSessionProductList";
				_logger.Debug("{0}In 'MtgRegCustomerSessionProductList' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "MtgRegCustomerSessionProductList", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MtgRegCustomerSessionProductList");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				var entity = CodingExtensions.ToBusinessEntity<MtgRegCustomerSessionProductListInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				// The state provider is created after deserialization, so a body that fails to
				// deserialize never causes a provider to be made.
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute MtgRegCustomerSessionProductList.DoProcess()..and serialize the response");
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed MtgRegCustomerSessionProductList.DoProcess()..Trying to save to session (if any)..");
				// Save is the last step before the response is returned. A failure in Save still
				// ends in one of the catch clauses, after DoProcess has already run.
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing MtgRegCustomerSessionProductList service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing MtgRegCustomerSessionProductList service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing MtgRegCustomerSessionProductList service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to PayOrder. It deserializes the body as PayOrderInput and passes it to the
		/// manager registered under the name PayOrder.
		/// </summary>
		[SingleResult]
		[WebInvoke(Method = "POST", UriTemplate = "PayOrder", BodyStyle = WebMessageBodyStyle.Bare)]
		public string PayOrder(string PayOrderInput)
		{
			string response = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "PayOrder";
				_logger.Debug("{0}In 'PayOrder' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "PayOrder", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("PayOrder");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				var entity = CodingExtensions.ToBusinessEntity<PayOrderInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute PayOrder.DoProcess()..and serialize the response");
				// Whatever DoProcess does is not undone in this method if serialization or Save
				// later throws. The client then gets the error from the matching catch clause.
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed PayOrder.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing PayOrder service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				// As in every operation here, a business failure maps to HTTP 400 with error code
				// PersonifyError, so clients can tell it apart from PersonifyRuntimeError.
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing PayOrder service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing PayOrder service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		/// <summary>
		/// Handles POST to ProductStarRatingAddNew, deserializing the body as
		/// ProductStarRatingAddNewInput. It is the last of the seven operations and follows the
		/// same sequence and error tiers.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "ProductStarRatingAddNew", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult]
		public string ProductStarRatingAddNew(string ProductStarRatingAddNewInput)
		{
			string response = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				// Writing the key overwrites any value already stored under
				// PersonifyServiceOperationNameKey for this request, so the item always names the
				// operation currently running.
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ProductStarRatingAddNew";
				_logger.Debug("{0}In 'ProductStarRatingAddNew' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(ModelAssemblyName, "ProductStarRatingAddNew", Utils.ServiceNameType.ServiceOperation);
				IServiceOperationManager manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ProductStarRatingAddNew");
				_logger.Trace("Reading request content..");
				string requestContent = CodingExtensions.ToReadableString(OperationContext.Current.RequestContext.RequestMessage);
				LogServiceOperationRequest(requestContent);
				_logger.Trace("Trying to deserialize the entity sent..");
				var entity = CodingExtensions.ToBusinessEntity<ProductStarRatingAddNewInput>(requestContent, GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute ProductStarRatingAddNew.DoProcess()..and serialize the response");
				response = CodingExtensions.Serialize(manager.DoProcess(stateManager, entity), GetOutputFormat());
				_logger.Trace("Executed ProductStarRatingAddNew.DoProcess()..Trying to save to session (if any)..");
				stateManager.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The elapsed seconds passed here are measured just before this call. A call that
				// took 40 ms, for example, reports 0.04.
				return ReturnResponseForServiceOperations(response, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (BusinessException businessException)
			{
				string message = string.Format("Exception occured while executing ProductStarRatingAddNew service operation: {0}", businessException.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(message, businessException);
				throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
			}
			catch (RuntimeException runtimeException)
			{
				string message = string.Format("Runtime exception occured while executing ProductStarRatingAddNew service operation: {0}", runtimeException.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
				throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
			}
			catch (Exception exception)
			{
				string message = string.Format("Runtime exception occured while executing ProductStarRatingAddNew service operation: {0}", exception.Message);
				_loggerRequestResponseServiceOperations.ErrorException(message, exception);
				// This clause covers only exceptions raised in the try body. Anything thrown from
				// the finally block below would not pass through any catch clause here.
				throw ExceptionManager.CreateDataServiceException(exception);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
	}
}
