/*
 * Exposes seven POST service operations on the data service, and each one runs the same fixed
 * pipeline. It records the operation name in the per-request items, checks the API floor version
 * and picks a manager by operation name. It then reads and logs the raw request body, parses it
 * into the operation's input entity, runs the manager against a state object, serializes the
 * result and saves the state. The literal operation name is all that ties a method to its manager,
 * its version check and its log lines. Failures are turned into data service exceptions in three
 * tiers, and the per-request name entry is removed on every path.
 */
using Personify.DataServices.Common;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.MSEC.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Diagnostics;
using Personify.DataServices.Common.Exceptions;
using System.Web.Routing;
using DQ = System.Data.Services;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroMSEC : DQ.DataService<PersonifyEntitiesMSEC>
    {
        #region Service Operations

            /// <summary>
            /// Handles POST GetShoppingCartOrder with a bare body style, so the message body is the
            /// payload itself rather than a wrapper element. The single-result attribute marks the
            /// returned string as one value. The request entity is rebuilt from the raw message
            /// text further down, and the caller gets whatever ReturnResponseForServiceOperations
            /// makes of the serialized result.
            /// </summary>
            [WebInvoke(Method = "POST", UriTemplate = "GetShoppingCartOrder", BodyStyle = WebMessageBodyStyle.Bare)]
    [DQ.SingleResult]
            public string GetShoppingCartOrder(String GetShoppingCartOrderInput)
         {
              // Starts empty and is filled only once the manager's result has been serialized; on
              // any failure the method throws rather than returning it.
              string serializedResult = string.Empty;
              // Every step from the timer to the final return sits inside this try. A failure in
              // any of them lands in one of the three catch blocks, and the finally block still
              // clears the operation name.
              try
              {
                  // Timing starts before the version check and parsing, so the reported duration
                  // covers the whole pipeline and not only DoProcess.
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  // Stores the operation name under the shared operation-name key in the
                  // per-request item bag, where other code handling this request can read it; the
                  // finally block removes it again.
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetShoppingCartOrder";
                  // Both {0} placeholders take the newline, so the banner sits on its own lines in
                  // the debug log.
                  _logger.Debug("{0}In 'GetShoppingCartOrder' Service Operation{0}=============================", Environment.NewLine);
                  // The version check runs before the manager is looked up or the body is read, so
                  // if it throws, nothing else runs and the catch blocks handle it. The factory
                  // lookup that follows is keyed by the same literal, so renaming the operation
                  // means changing both strings.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetShoppingCartOrder", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetShoppingCartOrderManager, UploadShoppingCartOrderManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetShoppingCartOrder");

                  _logger.Trace("Reading request content..");
                  // Reads the raw body from the current WCF operation context as text; this text
                  // is what gets logged and parsed below.
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  // The body is logged before parsing, so a payload that later fails to parse is
                  // still on record.
                  LogServiceOperationRequest(content);

                  // The parse format comes from the request's Content-Type header through
                  // GetSourceFormatting. It is decided separately from the response format, and
                  // the target type is the operation's input entity.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<GetShoppingCartOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  // The state object fetched here is passed to DoProcess and then saved, so it
                  // carries the manager's work through to the session sync that follows.
                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  // DoProcess and Serialize are chained, so the result is serialized at once in
                  // the format from GetOutputFormat rather than in the format of the request.
                  _logger.Trace("StateMgr is ready..Trying to execute GetShoppingCartOrder.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // Save comes only after serialization succeeds. If DoProcess or Serialize
                  // throws, control jumps to a catch block and Save is never reached.
                  _logger.Trace("Executed GetShoppingCartOrder.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  // ElapsedMilliseconds is a long, and dividing it by 1000.0 turns it into a
                  // double in seconds; for example, 1534 ms becomes 1.534. It is read when the
                  // return statement runs, so the figure includes the time spent in Save.
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetShoppingCartOrder service operation: {0}", bex.ShortMessage);
                  // Business exceptions are logged at debug level, unlike the two catches below,
                  // which log at error level.
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // The client gets status 400 with the business error code and only the short
                  // message, and the full exception is kept as the inner exception. The "US-EN"
                  // argument fills the message-language parameter.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  // The composed text here uses the exception's full Message, not a short form.
                  string errorMessage = string.Format("Runtime exception occured while executing GetShoppingCartOrder service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  // Unlike the business case, the text sent back is the full composed message,
                  // still with status 400 but under the runtime error code.
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  // This catch takes whatever the two above did not. It must stay last, because C#
                  // rejects a catch for a base type placed ahead of a catch for a type derived
                  // from it.
                  string errorMessage = string.Format("Runtime exception occured while executing GetShoppingCartOrder service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  // Any other exception is converted by
                  // ExceptionManager.CreateDataServiceException, so that call decides its status
                  // and code.
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Runs on success and on every error path, so the operation name set at the start is
              // gone once this call returns or throws.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetSSOCustomerByToken with the same pipeline as GetShoppingCartOrder. Only
        /// the operation name and the input entity type, GetSSOCustomerByTokenInput, differ.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetSSOCustomerByToken", BodyStyle = WebMessageBodyStyle.Bare)]
    [DQ.SingleResult]
            public string GetSSOCustomerByToken(String GetSSOCustomerByTokenInput)
         {
              // Assigned only on the success path, as in the other operations.
              string serializedResult = string.Empty;
              try
              {
                  // Each call gets its own stopwatch, so concurrent requests do not share a timer.
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  // Every operation writes to the same key, so the per-request bag holds one
                  // operation name at a time.
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetSSOCustomerByToken";
                  _logger.Debug("{0}In 'GetSSOCustomerByToken' Service Operation{0}=============================", Environment.NewLine);
                  // The version check, the factory lookup and the log lines all have to use the
                  // literal GetSSOCustomerByToken for the manager to match this operation.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetSSOCustomerByToken", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetSSOCustomerByTokenManager, UploadSSOCustomerByTokenManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetSSOCustomerByToken");

                  _logger.Trace("Reading request content..");
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  // The body is logged in full before parsing, exactly as it arrived.
                  LogServiceOperationRequest(content);

                  // The body is parsed into GetSSOCustomerByTokenInput, using the format given by
                  // the Content-Type header.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<GetSSOCustomerByTokenInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  _logger.Trace("StateMgr is ready..Trying to execute GetSSOCustomerByToken.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // Reached only when DoProcess and serialization have both succeeded, so the save
                  // after it runs in that case alone.
                  _logger.Trace("Executed GetSSOCustomerByToken.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetSSOCustomerByToken service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // Business and runtime failures both use status 400, and the error code string
                  // is what tells them apart for the client.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetSSOCustomerByToken service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetSSOCustomerByToken service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  // Status and error code for unexpected exceptions come from ExceptionManager,
                  // not from this method.
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Clears the operation name whether the call returned or threw.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetStoredProcedureDataJSON. Its input type, StoredProcedureRequest, is
        /// shared with GetStoredProcedureDataXML, and the manager is chosen by this operation's own
        /// name.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetStoredProcedureDataJSON", BodyStyle = WebMessageBodyStyle.Bare)]
    [DQ.SingleResult]
            public string GetStoredProcedureDataJSON(String StoredProcedureRequest)
         {
              string serializedResult = string.Empty;
              try
              {
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetStoredProcedureDataJSON";
                  _logger.Debug("{0}In 'GetStoredProcedureDataJSON' Service Operation{0}=============================", Environment.NewLine);
                  // The name checked here has to match the factory key on the next statement for
                  // the right manager to be found.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetStoredProcedureDataJSON", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetStoredProcedureDataJSONManager, UploadStoredProcedureDataJSONManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetStoredProcedureDataJSON");

                  _logger.Trace("Reading request content..");
                  // The raw text comes from the WCF request message of the current operation
                  // context, which is set while this operation runs.
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  LogServiceOperationRequest(content);

                  // The body format is still taken from the Content-Type header, whatever suffix
                  // the operation name carries.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<StoredProcedureRequest>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  // As in the other operations, the response format comes from GetOutputFormat,
                  // and the operation name only selects the manager.
                  _logger.Trace("StateMgr is ready..Trying to execute GetStoredProcedureDataJSON.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // Save follows a successful serialization, and failures skip it.
                  _logger.Trace("Executed GetStoredProcedureDataJSON.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetStoredProcedureDataJSON service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // The short message, not the composed log text, is what the client sees for a
                  // business failure.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetStoredProcedureDataJSON service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetStoredProcedureDataJSON service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Removal runs on both success and failure paths.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetStoredProcedureDataXML. It differs from the JSON variant only in the
        /// name used for the version check, the manager lookup and the log lines.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetStoredProcedureDataXML", BodyStyle = WebMessageBodyStyle.Bare)]
    [DQ.SingleResult]
            public string GetStoredProcedureDataXML(String StoredProcedureRequest)
         {
              string serializedResult = string.Empty;
              try
              {
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetStoredProcedureDataXML";
                  _logger.Debug("{0}In 'GetStoredProcedureDataXML' Service Operation{0}=============================", Environment.NewLine);
                  // The version check runs before the body is even read, so a failure here leaves
                  // nothing logged for the request body.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetStoredProcedureDataXML", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetStoredProcedureDataXMLManager, UploadStoredProcedureDataXMLManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetStoredProcedureDataXML");

                  _logger.Trace("Reading request content..");
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  LogServiceOperationRequest(content);

                  // Parsing depends on the Content-Type header, not on the XML in the operation
                  // name.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<StoredProcedureRequest>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  // The response format again comes from GetOutputFormat and not from the
                  // operation name.
                  _logger.Trace("StateMgr is ready..Trying to execute GetStoredProcedureDataXML.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // If DoProcess or Serialize had thrown, this line and the save after it would be
                  // skipped.
                  _logger.Trace("Executed GetStoredProcedureDataXML.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetStoredProcedureDataXML service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetStoredProcedureDataXML service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  // The runtime error code goes with the full composed message and the original
                  // exception as the inner exception.
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetStoredProcedureDataXML service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Clears the per-request operation name set at the start.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetSubgroupRoster with a SubgroupRosterInput body. The two attributes are
        /// listed in the other order here, which does not change how they apply.
        /// </summary>
        [DQ.SingleResult]
            [WebInvoke(Method = "POST", UriTemplate = "GetSubgroupRoster", BodyStyle = WebMessageBodyStyle.Bare)]
            public string GetSubgroupRoster(String SubgroupRosterInput)
         {
              string serializedResult = string.Empty;
              try
              {
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  // Overwrites any operation name already stored for this request.
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetSubgroupRoster";
                  _logger.Debug("{0}In 'GetSubgroupRoster' Service Operation{0}=============================", Environment.NewLine);
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetSubgroupRoster", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetSubgroupRosterManager, UploadSubgroupRosterManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetSubgroupRoster");

                  _logger.Trace("Reading request content..");
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  // The raw body is logged before it is turned into SubgroupRosterInput.
                  LogServiceOperationRequest(content);

                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<SubgroupRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  // The manager fetched for GetSubgroupRoster processes the parsed input against
                  // the state object, and the result is serialized in the same statement.
                  _logger.Trace("StateMgr is ready..Trying to execute GetSubgroupRoster.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  _logger.Trace("Executed GetSubgroupRoster.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  // By this point the state has been saved, and only the timing-wrapped return is
                  // left.
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetSubgroupRoster service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // A business failure becomes status 400 carrying only its short message.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetSubgroupRoster service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetSubgroupRoster service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  // Any other exception is handed to ExceptionManager to build the data service
                  // exception.
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Clears the operation name on every exit path.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetTributeCardInfo and reads an OrderAndLineNumbers entity from the body.
        /// </summary>
        [DQ.SingleResult]
            [WebInvoke(Method = "POST", UriTemplate = "GetTributeCardInfo", BodyStyle = WebMessageBodyStyle.Bare)]
            public string GetTributeCardInfo(String OrderAndLineNumbers)
         {
              string serializedResult = string.Empty;
              try
              {
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetTributeCardInfo";
                  _logger.Debug("{0}In 'GetTributeCardInfo' Service Operation{0}=============================", Environment.NewLine);
                  // The floor-version check for GetTributeCardInfo comes first, so the operation
                  // is refused before any body parsing.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetTributeCardInfo", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetTributeCardInfoManager, UploadTributeCardInfoManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetTributeCardInfo");

                  _logger.Trace("Reading request content..");
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  LogServiceOperationRequest(content);

                  // The body is parsed into OrderAndLineNumbers in the format given by the
                  // Content-Type header.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<OrderAndLineNumbers>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  _logger.Trace("StateMgr is ready..Trying to execute GetTributeCardInfo.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // The state is synced only after the result has been serialized.
                  _logger.Trace("Executed GetTributeCardInfo.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  // The duration passed on is in seconds, derived from the stopwatch started at
                  // the top.
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetTributeCardInfo service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // Business failures return status 400 with the short message and the business
                  // error code.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetTributeCardInfo service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetTributeCardInfo service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  // Anything other than business or runtime exceptions is converted by
                  // ExceptionManager.
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Removes the operation name whether the call returned or threw.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }


        /// <summary>
        /// Handles POST GetUpSell. The body is parsed as GetProductsByIDInput while the manager is
        /// looked up under GetUpSell, so the input type and the operation name are chosen
        /// independently.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetUpSell", BodyStyle = WebMessageBodyStyle.Bare)]
    [DQ.SingleResult]
            public string GetUpSell(String GetProductsByIDInput)
         {
              string serializedResult = string.Empty;
              try
              {
                  Stopwatch stopWatch = new Stopwatch();
                  stopWatch.Start();
                  HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetUpSell";
                  _logger.Debug("{0}In 'GetUpSell' Service Operation{0}=============================", Environment.NewLine);
                  // The version check and the factory key both use GetUpSell, not the name of the
                  // input type.
                  Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetUpSell", Utils.ServiceNameType.Public);

                  ///Get the appropriate manager object using the service op name
                  ///e.g. -> GetUpSellManager, UploadUpSellManager etc
                  var manager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetUpSell");

                  _logger.Trace("Reading request content..");
                  string content = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                  // The raw body is logged before any parsing, so malformed input is recorded too.
                  LogServiceOperationRequest(content);

                  // The parse target is GetProductsByIDInput, in the format given by the
                  // Content-Type header.
                  _logger.Trace("Trying to deserialize the entity sent..");
                  //convert request content (string xml/json) to the input entity object
                  var request = content.ToBusinessEntity<GetProductsByIDInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                  _logger.Trace("Deserialization done..Getting StateMgr ready..");
                  //temporary static for the client code setting.
                  var context = BocStateFactory.GetNewInstance();

                  // The GetUpSell manager runs against the state object, and its result is
                  // serialized in the response format from GetOutputFormat.
                  _logger.Trace("StateMgr is ready..Trying to execute GetUpSell.DoProcess()..and serialize the response");
                  //process and serialize
                  serializedResult = manager.DoProcess(context, request)
                                                    .Serialize(GetOutputFormat());
                  // Save is reached only on success, so a failed call does not sync state.
                  _logger.Trace("Executed GetUpSell.DoProcess()..Trying to save to session (if any)..");

                  //sync data, if "any" to sessionstate to be used on the consumer side
                  context.Save();
                  _logger.Trace("Saved to session..returning the xml/json back to consumer");

                  //return the serialized data
                  return ReturnResponseForServiceOperations(serializedResult, stopWatch.ElapsedMilliseconds / 1000.0);
              }//try
              #region catch
              catch (BusinessException bex)
              {
                  //process this error message and get an SSV for it
                  string errorMessage = string.Format("Exception occured while executing GetUpSell service operation: {0}", bex.ShortMessage);
                  _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                  // The client sees status 400, the business error code and the short message.
                  throw new DQ.DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
              }
              catch (RuntimeException rex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetUpSell service operation: {0}", rex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                  // Runtime failures send back the full composed message under the runtime error
                  // code.
                  throw new DQ.DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
              }
              catch (Exception ex)
              {
                  string errorMessage = string.Format("Runtime exception occured while executing GetUpSell service operation: {0}", ex.Message);
                  _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                  throw ExceptionManager.CreateDataServiceException(ex);
              }//catch
              #endregion
              finally
              {
              // Clears the operation name set at the start, on success and on failure.
              HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
              }
          }
        #endregion
    }
}
