/*
 * Exposes seven POST service operations on the data service, and every one of them runs the same
 * pipeline. Each one starts a timer and records its operation name in the per-request HttpContext
 * items. It then checks the API floor version and asks the factory for the manager registered
 * under that name. It reads the raw request message, logs it and deserializes it into the
 * operation's typed input. Then it runs DoProcess against a fresh state manager, serializes the
 * result, saves state and returns the wrapped response. Failures are logged and rethrown as
 * DataServiceException, and the finally block always clears the stored operation name.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.EF.Model.OBNORA;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;

namespace ZalviVia.OBNORA
{
  public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
  {
		    /// <summary>
		    /// Bare body style means neither the request nor the response is wrapped in an element
		    /// named after the operation, so clients post the input entity directly and get the
		    /// serialized result back as one string.
		    /// </summary>
		    [WebInvoke(Method = "POST", UriTemplate = "MobileGetSessionList", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileGetSessionList(string MobileGetSessionListInput)
    {
      // Holds the serialized DoProcess output until ReturnResponseForServiceOperations wraps it
      // together with the timing.
      string returnObj = string.Empty;

      try
      {
        // The timer starts before any other step, so the reported duration covers the version
        // check, deserialization, processing, serialization and the state save.
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        // Stores the running operation's name in the per-request items so code called during this
        // request can read it; the finally block removes it whether the call succeeds or throws.
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetSessionList";
        _logger.Debug("{0}In 'MobileGetSessionList' Service Operation{0}=============================", Environment.NewLine);

        // Runs before the manager lookup and before the body is read, so a version check that
        // throws stops the call before any processing.
        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetSessionList");

        // The factory key must be spelled exactly like the name used in the items entry and the
        // version check; renaming one without the others makes the lookup use a different
        // operation name.
        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetSessionList");

        _logger.Trace("Reading request content..");
        // The body is taken from the current WCF request message and turned into text; that same
        // text is logged and then deserialized.
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        // The Content-Type header chooses the source formatting, so the deserializer reads the
        // body in whatever format GetSourceFormatting maps that header to.
        var businessEntity = request.ToBusinessEntity<MobileGetSessionListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        // A new state manager is created for each call and passed into DoProcess, so state changes
        // from one request are kept apart from other requests' state.
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileGetSessionList.DoProcess()..and serialize the response");
        // Serialization happens right after DoProcess, so a serialization failure reaches the
        // catch blocks before the state is saved.
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileGetSessionList.DoProcess()..Trying to save to session (if any)..");
        // Save is reached only after processing and serialization both succeed; any exception
        // before this line skips it.
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        // Dividing by 1000d keeps the fraction: 1534 elapsed milliseconds give 1.534 seconds,
        // where integer division would give 1.
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileGetSessionList service operation: {0}", bex.ShortMessage);
        // Business errors are logged at debug level on the request/response logger, while the
        // other two catch blocks log at error level.
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        // The client gets status 400, error code PersonifyError and only the short message, with
        // the original exception kept as the inner exception.
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetSessionList service operation: {0}", exception.Message);
        // Runtime errors are logged at error level with the full formatted message.
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // Unlike the business case, the text sent back includes the operation name prefix and uses
        // the PersonifyRuntimeError code.
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetSessionList service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // Any other exception is converted by ExceptionManager, which decides the status and
        // message instead of a fixed 400.
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        // Removing the key here means a later step of the same request never sees this operation's
        // name.
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    /// <summary>
    /// Same pipeline as MobileGetSessionList, with every name string set to
    /// MobileGetShoppingCartSummary and the body deserialized as MobileGetShoppingCartSummaryInput.
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "MobileGetShoppingCartSummary", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileGetShoppingCartSummary(string MobileGetShoppingCartSummaryInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        // Timing begins here, so the seconds passed at return also include the time spent waiting
        // in the version check.
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetShoppingCartSummary";
        _logger.Debug("{0}In 'MobileGetShoppingCartSummary' Service Operation{0}=============================", Environment.NewLine);

        // The version check is given this operation's name, so the check can be made for each
        // operation separately.
        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetShoppingCartSummary");

        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetShoppingCartSummary");

        _logger.Trace("Reading request content..");
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        // If the body does not match MobileGetShoppingCartSummaryInput in the chosen format, the
        // exception lands in the catch blocks and no state manager is created.
        var businessEntity = request.ToBusinessEntity<MobileGetShoppingCartSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileGetShoppingCartSummary.DoProcess()..and serialize the response");
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileGetShoppingCartSummary.DoProcess()..Trying to save to session (if any)..");
        // Nothing is saved for a failed cart summary call, because every catch block is reached
        // before this line.
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileGetShoppingCartSummary service operation: {0}", bex.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        // A fixed "US-EN" language tag is attached to every business error, whatever the client
        // sent.
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetShoppingCartSummary service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetShoppingCartSummary service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // The general catch comes after the two specific ones; C# requires the more derived types
        // to be caught first, otherwise this block would absorb them.
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    /// <summary>
    /// Same pipeline keyed by MobileGetStaffList; its input type is MobileGetStaffListInput.
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "MobileGetStaffList", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileGetStaffList(string MobileGetStaffListInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetStaffList";
        _logger.Debug("{0}In 'MobileGetStaffList' Service Operation{0}=============================", Environment.NewLine);

        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileGetStaffList");

        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetStaffList");

        _logger.Trace("Reading request content..");
        // The logged request text is the exact string that is deserialized next, so the logs show
        // what the deserializer received.
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        var businessEntity = request.ToBusinessEntity<MobileGetStaffListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        // Created only after deserialization succeeds, so a malformed body never produces a state
        // manager.
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileGetStaffList.DoProcess()..and serialize the response");
        // GetOutputFormat picks the response serialization, which can differ from the request
        // format chosen from Content-Type.
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileGetStaffList.DoProcess()..Trying to save to session (if any)..");
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileGetStaffList service operation: {0}", bex.ShortMessage);
        // Only the short message is logged in the text, and the full exception is passed alongside
        // it to the logger.
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetStaffList service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileGetStaffList service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        // Runs after the rethrow as well, so the items entry never outlives this operation.
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    /// <summary>
    /// Same pipeline keyed by MobileIsUserRegistered, deserializing MobileIsUserRegisteredInput.
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "MobileIsUserRegistered", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileIsUserRegistered(string MobileIsUserRegisteredInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileIsUserRegistered";
        _logger.Debug("{0}In 'MobileIsUserRegistered' Service Operation{0}=============================", Environment.NewLine);

        // Called with the model assembly name and this operation's name before any request content
        // is touched.
        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileIsUserRegistered");

        // The manager instance comes from the factory on each call, and DoProcess below is invoked
        // on it.
        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileIsUserRegistered");

        _logger.Trace("Reading request content..");
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        var businessEntity = request.ToBusinessEntity<MobileIsUserRegisteredInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileIsUserRegistered.DoProcess()..and serialize the response");
        // The manager's result is serialized straight into the response string;
        // ReturnResponseForServiceOperations receives text, not the entity.
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileIsUserRegistered.DoProcess()..Trying to save to session (if any)..");
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        // ElapsedMilliseconds is read at this point, so the time taken by
        // ReturnResponseForServiceOperations itself is not included.
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileIsUserRegistered service operation: {0}", bex.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileIsUserRegistered service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // The formatted message, including the operation name, becomes the client-visible error
        // text with status 400.
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileIsUserRegistered service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        // Removing the key here keeps it from lingering in the items for the rest of the request,
        // even after an error.
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    /// <summary>
    /// Same pipeline keyed by MobileSearchMeetingRegistrants, with
    /// MobileSearchMeetingRegistrantsInput as the deserialized type.
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "MobileSearchMeetingRegistrants", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileSearchMeetingRegistrants(string MobileSearchMeetingRegistrantsInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileSearchMeetingRegistrants";
        // Environment.NewLine is substituted for both {0} placeholders, so the banner is framed by
        // line breaks in the debug log.
        _logger.Debug("{0}In 'MobileSearchMeetingRegistrants' Service Operation{0}=============================", Environment.NewLine);

        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileSearchMeetingRegistrants");

        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileSearchMeetingRegistrants");

        _logger.Trace("Reading request content..");
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        // Formatting is chosen from the request's Content-Type header, not from the output format
        // used later.
        var businessEntity = request.ToBusinessEntity<MobileSearchMeetingRegistrantsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileSearchMeetingRegistrants.DoProcess()..and serialize the response");
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileSearchMeetingRegistrants.DoProcess()..Trying to save to session (if any)..");
        // Save comes after the response string exists, so its failure still turns the call into an
        // error even though the result was built.
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileSearchMeetingRegistrants service operation: {0}", bex.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        // Status 400 tells the client the request failed business rules, and the short message is
        // the only detail sent.
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileSearchMeetingRegistrants service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileSearchMeetingRegistrants service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // The exception was already logged above, so ExceptionManager only builds the exception
        // that is thrown back.
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    /// <summary>
    /// Same pipeline keyed by MobileValidateUserCredentials; the input is deserialized as
    /// MobileValidateUserCredentialsInput.
    /// </summary>
    [WebInvoke(Method = "POST", UriTemplate = "MobileValidateUserCredentials", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string MobileValidateUserCredentials(string MobileValidateUserCredentialsInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileValidateUserCredentials";
        _logger.Debug("{0}In 'MobileValidateUserCredentials' Service Operation{0}=============================", Environment.NewLine);

        Utils.CheckAPIFloorVersion(ModelAssemblyName, "MobileValidateUserCredentials");

        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileValidateUserCredentials");

        _logger.Trace("Reading request content..");
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        // The full request text is passed to LogServiceOperationRequest before deserialization, so
        // even bodies that fail to parse are logged.
        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        var businessEntity = request.ToBusinessEntity<MobileValidateUserCredentialsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        // The state manager is local to this call and is saved at most once, after successful
        // processing.
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute MobileValidateUserCredentials.DoProcess()..and serialize the response");
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed MobileValidateUserCredentials.DoProcess()..Trying to save to session (if any)..");
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        // The seconds value is passed with the serialized result so
        // ReturnResponseForServiceOperations can build the final response from both.
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing MobileValidateUserCredentials service operation: {0}", bex.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing MobileValidateUserCredentials service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // The original runtime exception travels as the inner exception, so its stack is kept with
        // the error that is thrown.
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing MobileValidateUserCredentials service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    #region Service Operations

		/// <summary>
		/// Same pipeline keyed by OBNORAGetAffiliateRoster; unlike the others, the input type
		/// AffiliateRosterInput does not repeat the operation name, so it must be kept in step
		/// separately when either changes.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "OBNORAGetAffiliateRoster", BodyStyle = WebMessageBodyStyle.Bare)]
    [SingleResult]
    public string OBNORAGetAffiliateRoster(string AffiliateRosterInput)
    {
      string returnObj = string.Empty;

      try
      {
        var stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "OBNORAGetAffiliateRoster";
        _logger.Debug("{0}In 'OBNORAGetAffiliateRoster' Service Operation{0}=============================", Environment.NewLine);

        // The version check uses the operation name string, not the input type name.
        Utils.CheckAPIFloorVersion(ModelAssemblyName, "OBNORAGetAffiliateRoster");

        var serviceOperationManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("OBNORAGetAffiliateRoster");

        _logger.Trace("Reading request content..");
        var request = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        LogServiceOperationRequest(request);

        _logger.Trace("Trying to deserialize the entity sent..");
        // AffiliateRosterInput is the entity passed to the roster manager's DoProcess.
        var businessEntity = request.ToBusinessEntity<AffiliateRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");
        var stateMgr = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute OBNORAGetAffiliateRoster.DoProcess()..and serialize the response");
        // The manager found under OBNORAGetAffiliateRoster produces the roster result, which is
        // serialized in the format from GetOutputFormat.
        returnObj = serviceOperationManager.DoProcess(stateMgr, businessEntity).Serialize(GetOutputFormat());

        _logger.Trace("Executed OBNORAGetAffiliateRoster.DoProcess()..Trying to save to session (if any)..");
        // Runs only when the roster was produced and serialized without an exception.
        stateMgr.Save();

        _logger.Trace("Saved to session..returning the xml/json back to consumer");
        return ReturnResponseForServiceOperations(returnObj, stopWatch.ElapsedMilliseconds / 1000d);
      }
      catch (BusinessException bex)
      {
        //Exception will terminate the transaction
        var message = String.Format("Exception occured while executing OBNORAGetAffiliateRoster service operation: {0}", bex.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(message, bex);
        // Business failures from the roster manager reach the client as status 400 with code
        // PersonifyError.
        throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
      }
      catch (RuntimeException exception)
      {
        //While executing rule, a general exception occurred.
        var errorMessage = String.Format("Runtime exception occured while executing OBNORAGetAffiliateRoster service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", exception);
      }
      catch (Exception exception)
      {
        var errorMessage = String.Format("Runtime exception occured while executing OBNORAGetAffiliateRoster service operation: {0}", exception.Message);
        _loggerRequestResponseServiceOperations.ErrorException(errorMessage, exception);
        // Exceptions not matched by the two specific catches are converted here, after being
        // logged at error level.
        throw ExceptionManager.CreateDataServiceException(exception);
      }
      finally
      {
        // The name entry stored at the start is cleared on every exit path from this operation.
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
      }
    }
    #endregion
  }
}
