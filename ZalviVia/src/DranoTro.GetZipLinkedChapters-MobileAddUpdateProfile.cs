/*
 * Exposes seven POST service operations on this data service class, and each one runs the same
 * pipeline. It tags the current HTTP request with the operation name and checks the API floor
 * version. It then gets an operation manager by name, reads and logs the raw request body, and
 * deserializes that body into the operation's input type according to the request content type. It
 * runs the manager against a new state provider, serializes the result in the output format, saves
 * the state and returns the response with the elapsed time in seconds. The methods share nothing
 * except the per-request context entry, which each one sets at the start and removes in its
 * finally block, and failures are logged and rethrown as new exceptions built from the caught
 * ones.
 */
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Diagnostics;

using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using ZalviVia;
using Personify.DataServices.Common.Helpers;
using Personify.Logging;

using Personify.Persistence;
using Personify.DataServices.Common.Interfaces;

using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;

namespace ZalviVia
{
	public partial class DranoTro : DataService<PersonifyEntitiesBase>
	{
		/// <summary>
		/// Returns list of Chapters linked to a zipcode
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "GetZipLinkedChapters", BodyStyle = WebMessageBodyStyle.Bare)]
		public string GetZipLinkedChapters(string GetZipLinkedChaptersInput)
		{
			// Entry point for the GetZipLinkedChapters POST route. The returned string comes from
			// ReturnResponseForServiceOperations, which receives the serialized output of the
			// operation manager. Nothing is returned on failure, because each catch block throws a
			// new exception built from the one it caught.
			var retVal = string.Empty;
			// The try covers every step from the context tag onward, so an exception from the
			// version check, the factory, deserialization, processing, serialization or the state
			// save lands in the same three handlers.
			try
			{
				// Timing starts before any other work, so the elapsed value reported at the end
				// includes the floor-version check, deserialization, processing, serialization and
				// the state save.
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				// Stores the operation name in the per-request Items dictionary under the shared
				// key, and the finally block removes it, even when a later step throws. The same
				// literal is also passed to the version check and the factory below, so renaming
				// the operation means changing all three.
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetZipLinkedChapters";
				_logger.Debug("{0}In 'GetZipLinkedChapters' Service Operation{0}=============================", Environment.NewLine);
				// Runs before the factory lookup and before the body is read, so a request that
				// fails this check is never deserialized or processed, and its exception goes to
				// the handlers below.
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetZipLinkedChapters");

				// The manager is chosen only by the operation name string. reqInput is passed to
				// this manager's DoProcess as is, so the input type chosen for deserialization
				// below and the manager chosen here have to be kept in step.
				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetZipLinkedChapters");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				// Takes the message body as text from the WCF operation context. It is logged
				// before deserialization, so a body that fails to parse has already been recorded.
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// GetSourceFormatting turns the request Content-Type into the formatting used to
				// parse the text into a GetZipLinkedChaptersInput. If parsing throws, no state
				// provider is created and nothing is saved.
				var reqInput = requestString.ToBusinessEntity<GetZipLinkedChaptersInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				// A new state provider is created for each call, so requests do not share one
				// through this method. The same instance is passed to DoProcess and later saved.
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute GetZipLinkedChapters.DoProcess()..and serialize the response");
				// Processing and serialization happen in one expression. The output format comes
				// from GetOutputFormat, which is called without the request content type that
				// chose the parser above.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				// The Save call that follows runs only after both DoProcess and Serialize have
				// returned. If either one throws, control jumps to a catch block and the state is
				// never saved.
				_logger.Trace("Executed GetZipLinkedChapters.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// ElapsedMilliseconds is a long, and dividing by 1000d forces floating-point
				// division, so 1500 ms becomes 1.5 seconds rather than the 1 that integer division
				// would give.
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				// C# requires the more specific exception types to be caught before the general
				// Exception handler. Business exceptions are logged only at debug level, using
				// ShortMessage.
				string msg = string.Format("Exception occured while executing GetZipLinkedChapters service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				// The client receives status 400 with ShortMessage as the message, the caught
				// exception is kept as the inner exception, and the longer log text stays on the
				// server.
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				// Runtime exceptions are logged at error level. Unlike the business case, the full
				// formatted text, including the operation name and rex.Message, becomes the
				// message of the 400 response.
				string msg = string.Format("Runtime exception occured while executing GetZipLinkedChapters service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				// Every other exception type ends up here. Its log text is built the same way as
				// in the runtime case, but the exception thrown to the caller is built by
				// ExceptionManager from ex alone and does not carry msg.
				string msg = string.Format("Runtime exception occured while executing GetZipLinkedChapters service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				// Runs on success and after every throw above, so once the call ends the operation
				// name key is gone from this request's Items.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}


		/// <summary>
		/// Removes any caches on the server side
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "InvalidateCache", BodyStyle = WebMessageBodyStyle.Bare)]
		public string InvalidateCache(string InvalidateCacheInput)
		{
			// Same pipeline as GetZipLinkedChapters, bound to the InvalidateCache POST route and
			// parsing the body as InvalidateCacheInput. The work itself is done by whatever
			// manager the factory returns for "InvalidateCache".
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				// The context entry is written before the version check, so even a request
				// rejected by that check leaves an entry for the finally block to remove.
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "InvalidateCache";
				_logger.Debug("{0}In 'InvalidateCache' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "InvalidateCache");

				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("InvalidateCache");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// The current request's Content-Type selects the parser, and a body in another
				// format is not converted before parsing.
				var reqInput = requestString.ToBusinessEntity<InvalidateCacheInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute InvalidateCache.DoProcess()..and serialize the response");
				// DoProcess receives the new state provider and the parsed InvalidateCacheInput,
				// and its result is serialized straight away. The following Save runs only if both
				// steps succeed.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed InvalidateCache.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// The elapsed value is read while the return expression is evaluated, after the
				// save and the trace call, and is passed in seconds as a double.
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing InvalidateCache service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				// Status 400 with only ShortMessage goes to the client, and the logged msg is not
				// included.
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing InvalidateCache service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing InvalidateCache service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				// For unmatched exception types the status code is left to ExceptionManager,
				// instead of the fixed 400 used by the two handlers above.
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}


		/// <summary>
		/// Marks a customer's address as bad
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "MarkCustomerAddressAsBad", BodyStyle = WebMessageBodyStyle.Bare)]
		public string MarkCustomerAddressAsBad(string CustomerAddressesInput)
		{
			// Handles the MarkCustomerAddressAsBad POST route. The body is parsed as
			// CustomerAddressesInput, whose name differs from the operation name, so the literal
			// used for the context, version check and factory is not the name of the input type.
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MarkCustomerAddressAsBad";
				_logger.Debug("{0}In 'MarkCustomerAddressAsBad' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MarkCustomerAddressAsBad");

				// The factory key is the operation name "MarkCustomerAddressAsBad", not the name
				// of the input type.
				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MarkCustomerAddressAsBad");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// The type argument here is the only place that ties this route to
				// CustomerAddressesInput.
				var reqInput = requestString.ToBusinessEntity<CustomerAddressesInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute MarkCustomerAddressAsBad.DoProcess()..and serialize the response");
				// The manager gets the parsed addresses input together with the new state
				// provider, and the state is saved only after its result has been serialized
				// without error.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed MarkCustomerAddressAsBad.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing MarkCustomerAddressAsBad service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				// Business failures become 400 responses carrying ShortMessage, and the caught
				// exception is attached as the inner exception.
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing MarkCustomerAddressAsBad service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing MarkCustomerAddressAsBad service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				// Clearing the key here keeps the operation name from staying in Items after this
				// call, whether it returned or threw.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}



		/// <summary>
		/// MeetingRegService 
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "MeetingRegistration", BodyStyle = WebMessageBodyStyle.Bare)]
		public string MeetingRegistration(string MeetingRegistrationInput)
		{
			// MeetingRegistration POST route, using the shared pipeline with
			// MeetingRegistrationInput as the deserialized type and "MeetingRegistration" as the
			// name for the context, version check and factory.
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MeetingRegistration";
				_logger.Debug("{0}In 'MeetingRegistration' Service Operation{0}=============================", Environment.NewLine);
				// A failed floor-version check stops the operation here, before the body is read
				// or logged.
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MeetingRegistration");

				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MeetingRegistration");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses the logged request text into a MeetingRegistrationInput using the format
				// picked from the request Content-Type.
				var reqInput = requestString.ToBusinessEntity<MeetingRegistrationInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute MeetingRegistration.DoProcess()..and serialize the response");
				// Registration processing runs inside DoProcess on the new state provider, and the
				// Save that follows is skipped if processing or serialization throws.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed MeetingRegistration.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing MeetingRegistration service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing MeetingRegistration service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				// The response message here is the formatted text with the operation name and
				// rex.Message, not a short message.
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing MeetingRegistration service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		/// <summary>
		/// Mobile AddNewContact
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "MobileAddNewContactRecord", BodyStyle = WebMessageBodyStyle.Bare)]
		public string MobileAddNewContactRecord(string MobileContactActivityDetail)
		{
			// MobileAddNewContactRecord POST route. The body is parsed as
			// MobileContactActivityDetail, so here too the input type name does not match the
			// operation name used for the factory lookup.
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddNewContactRecord";
				_logger.Debug("{0}In 'MobileAddNewContactRecord' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileAddNewContactRecord");

				// The manager is looked up under "MobileAddNewContactRecord", the same literal as
				// the context entry and the version check above.
				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddNewContactRecord");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// MobileContactActivityDetail is the type the request text is turned into before
				// it reaches DoProcess.
				var reqInput = requestString.ToBusinessEntity<MobileContactActivityDetail>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute MobileAddNewContactRecord.DoProcess()..and serialize the response");
				// Only after this line succeeds is the state provider saved; on any exception the
				// catch blocks take over and Save is not reached.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed MobileAddNewContactRecord.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing MobileAddNewContactRecord service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddNewContactRecord service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddNewContactRecord service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				// Exceptions other than the two specific types are turned into the thrown
				// exception by ExceptionManager, and the original is passed to it.
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		/// <summary>
		/// Mobile Add To Cart Service Operation
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[SingleResult()]
		[WebInvoke(Method = "POST", UriTemplate = "MobileAddToCart", BodyStyle = WebMessageBodyStyle.Bare)]
		public string MobileAddToCart(string MobileAddToCartInput)
		{
			// MobileAddToCart POST route, with MobileAddToCartInput as the deserialized type and
			// "MobileAddToCart" as the name for the context, version check and factory.
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddToCart";
				_logger.Debug("{0}In 'MobileAddToCart' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileAddToCart");

				// The factory key must be spelled the same as the literal stored in Items and
				// passed to the version check, because all three are written out separately.
				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddToCart");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// Parses the request text as MobileAddToCartInput in the format chosen from the
				// request Content-Type.
				var reqInput = requestString.ToBusinessEntity<MobileAddToCartInput>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute MobileAddToCart.DoProcess()..and serialize the response");
				// The cart operation runs in DoProcess with the new state provider, and the Save
				// that follows persists the state only when both processing and serialization
				// return normally.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed MobileAddToCart.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing MobileAddToCart service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				// A business failure in the cart operation reaches the client as status 400 with
				// ShortMessage.
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddToCart service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddToCart service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		/// <summary>
		/// Create isupdate Mobile Profile
		/// </summary>
		/// <returns>XML/JSON response</returns>
		[WebInvoke(Method = "POST", UriTemplate = "MobileAddUpdateProfile", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResult()]
		public string MobileAddUpdateProfile(string MobileFullProfile)
		{
			// MobileAddUpdateProfile POST route, with MobileFullProfile as the deserialized type.
			// Its WebInvoke and SingleResult attributes are listed in the opposite order to the
			// other methods, which has no effect in C#.
			var retVal = string.Empty;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddUpdateProfile";
				_logger.Debug("{0}In 'MobileAddUpdateProfile' Service Operation{0}=============================", Environment.NewLine);
				// As in every operation here, the version check comes after the context entry is
				// set and before the factory lookup.
				Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileAddUpdateProfile");

				IServiceOperationManager svcOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddUpdateProfile");

				// First, we need to get the XML string from the request message
				_logger.Trace("Reading request content..");
				var requestString = System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				LogServiceOperationRequest(requestString);

				// Deserialize the input message depending on the content type
				_logger.Trace("Trying to deserialize the entity sent..");
				// The body text is parsed as a MobileFullProfile, and the parsed object is what
				// DoProcess receives next.
				var reqInput = requestString.ToBusinessEntity<MobileFullProfile>(this.GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

				// Get a new instance of the state manager
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

				_logger.Trace("StateMgr is ready..Trying to execute MobileAddUpdateProfile.DoProcess()..and serialize the response");
				// Profile processing and serialization happen together here, and the state
				// provider is saved only if this line finishes without throwing.
				retVal = svcOpMgr.DoProcess(stateMgr, reqInput).Serialize(this.GetOutputFormat());
				_logger.Trace("Executed MobileAddUpdateProfile.DoProcess()..Trying to save to session (if any)..");

				// Save the state to the session
				stateMgr.Save();
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// Returns the serialized profile result together with the elapsed time in seconds.
				return this.ReturnResponseForServiceOperations(retVal, stopwatch.ElapsedMilliseconds / 1000d);
			}
			catch (Personify.DataServices.Common.Exceptions.BusinessException bex)
			{
				string msg = string.Format("Exception occured while executing MobileAddUpdateProfile service operation: {0}", bex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, bex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex));
			}
			catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddUpdateProfile service operation: {0}", rex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, rex);
				throw (new System.Data.Services.DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", rex));
			}
			catch (Exception ex)
			{
				string msg = string.Format("Runtime exception occured while executing MobileAddUpdateProfile service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				// Any other failure during the profile operation is rethrown as the exception
				// built by ExceptionManager.
				throw (Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex));
			}
			finally
			{
				// The finally block clears the operation name from Items on every path out of this
				// method.
				System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
	}
}
