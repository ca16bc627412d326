/*
 * Adds seven more POST service operations to DranoTro, and each follows one fixed sequence. It
 * records the operation name on the current HTTP request, checks the model assembly version and
 * resolves an operation manager by name. It then reads and logs the raw request text and
 * deserializes it according to the Content-Type. The manager runs with a new state provider, the
 * output is serialized, the state is saved, and the wrapped response is returned with the elapsed
 * seconds. MobileGetMeetingListing1 and MobileGetMeetingSessionList1 parse the same entity types
 * as MobileGetMeetingListing and MobileGetMeetingSessionList but resolve and record under their
 * own names. Every failure is logged, converted to a DataServiceException and rethrown, and a
 * finally block removes the operation name.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;

using System.Web;

using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Interfaces;

//Persistence
using Personify.Persistence;


using System.Data.Services.Client;

using System.Diagnostics;

//DataModel
using Personify.DataServices.EF.Model.Base.DataModel;



using Personify.Logging;

namespace ZalviVia
{
    /// <summary>
    /// DranoTro Services Class
    /// </summary>
    public partial class DranoTro : DataService< PersonifyEntitiesBase>
    {

        /// <summary> <para>Get MobileGetMeetingListing</para> </summary>
        /// <remarks> <para>Get MobileGetMeetingListing details</para> </remarks>
        /// <returns>MobileGetMeetingListingOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetMeetingListing")]
        [SingleResult]
        public string MobileGetMeetingListing(string MobileGetMeetingListingInput)
        {
           // Holds the serialized output, and is set only once DoProcess and Serialize have both
           // returned.
           string result = string.Empty;


           // Exists for its finally block; exceptions rethrown by the inner catches still pass
           // through it.
           try
           {
                // Declared without a value and assigned as the first statement of the inner try.
                // It is read only on the success path, after that assignment.
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // HttpContext.Items is scoped to one request, so concurrent calls do not see
                    // each other's operation name.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingListing";                

                    _logger.Debug("{0}In 'MobileGetMeetingListing' Service Operation{0}=============================", Environment.NewLine);

                    // Called before the factory lookup and before the body is read, so a failing
                    // check costs no parsing.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetMeetingListing");

                    // The string passed here selects the manager, and it matches the operation
                    // name used elsewhere in this method.
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingListing");
                    
                    _logger.Trace("Reading request content..");

                    // The input comes from the raw WCF request message, converted to text once and
                    // reused for logging and parsing.
                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // Logging first means a body that later fails to deserialize is still in the
                    // log.
                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // The Content-Type header decides which format GetSourceFormatting reports to
                    // the parser.
                    MobileGetMeetingListingInput input = requestContent.ToBusinessEntity<MobileGetMeetingListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // A fresh provider is created for this call only; DoProcess can record state
                    // in it, and Save persists that state afterwards.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingListing.DoProcess()..and serialize the response");

                    // If DoProcess or Serialize throws, control skips Save and the return and goes
                    // to the catch blocks.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetMeetingListing.DoProcess()..Trying to save to session (if any)..");

                    // Runs only after a response string exists, so failed operations persist no
                    // state.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // Milliseconds divided by 1000d gives fractional seconds, so 2300 ms is
                   // reported as 2.3.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    // The log line carries ShortMessage, and the full exception is passed to the
                    // logger alongside it.
                    businessEx = String.Format("Exception occured while executing MobileGetMeetingListing service operation: {0}", ex.ShortMessage);
                    // Logged at debug level, whereas runtime and unexpected failures are logged as
                    // errors.
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // The client gets status 400, code PersonifyError and ShortMessage alone, with
                    // the original exception as the inner exception and "US-EN" as the message
                    // language.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    // Unlike the business case, this prefixed text is also the message the client
                    // receives.
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetMeetingListing service operation: {0}", ex.Message);

                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    // Catches whatever is neither a BusinessException nor a RuntimeException. It
                    // must remain the last catch, because C# rejects a catch that follows one for
                    // a base type.
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetMeetingListing service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // For these cases, ExceptionManager builds the outgoing exception, including
                    // its status code.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Runs on every exit, so the operation name does not stay on the request after a
                // return or a rethrow.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary> <para>Get MobileGetMeetingListing1</para> </summary>
        /// <remarks> <para>Get MobileGetMeetingListing1 details</para> </remarks>
        /// <returns>MobileGetMeetingListingOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetMeetingListing1")]
        [SingleResult]
        public string MobileGetMeetingListing1(string MobileGetMeetingListingInput)
        {
           // Same steps as MobileGetMeetingListing; what differs is the name
           // "MobileGetMeetingListing1", used for the request item, the version check, the manager
           // lookup and the messages.
           string result = string.Empty;


           try
           {
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // Any code reading this item sees "MobileGetMeetingListing1", even though the
                    // input type is shared with MobileGetMeetingListing.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingListing1";                

                    _logger.Debug("{0}In 'MobileGetMeetingListing1' Service Operation{0}=============================", Environment.NewLine);

                    // The version check is made under this route's own name.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetMeetingListing1");

                    // The factory key is "MobileGetMeetingListing1", so this route resolves its
                    // manager separately from MobileGetMeetingListing.
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingListing1");
                    
                    _logger.Trace("Reading request content..");

                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // Parses into MobileGetMeetingListingInput, the same entity type as
                    // MobileGetMeetingListing, so both routes accept the same request shape.
                    MobileGetMeetingListingInput input = requestContent.ToBusinessEntity<MobileGetMeetingListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // Each call gets its own provider, so state is not shared with a concurrent
                    // call to the unnumbered route.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingListing1.DoProcess()..and serialize the response");

                    // Whatever manager the "MobileGetMeetingListing1" key resolved to processes
                    // the shared input type here.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetMeetingListing1.DoProcess()..Trying to save to session (if any)..");

                    // Persists state only after the output has been serialized.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // The reply passes through the same response helper as every other operation.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetMeetingListing1 service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // A business failure becomes a 400 with code PersonifyError and the short
                    // message.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    // The prefix names "MobileGetMeetingListing1", so logs and client messages
                    // identify which of the two routes failed.
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetMeetingListing1 service operation: {0}", ex.Message);

                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetMeetingListing1 service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // Remaining exception types are converted by ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Clears the name on success and on failure.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }



        /// <summary> <para>Get MobileGetMeetingSessionList</para> </summary>
        /// <remarks> <para>Get MobileGetMeetingSessionList details</para> </remarks>
        /// <returns>MobileGetMeetingSessionListOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetMeetingSessionList")]
        [SingleResult]
        public string MobileGetMeetingSessionList(string MobileGetMeetingSessionListInput)
        {
           // Holds the serialized result for MobileGetMeetingSessionList, and is left empty on
           // every failure path.
           string result = string.Empty;


           try
           {
                // Declared outside the inner try but assigned inside it, before any other work.
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // The item is set before the version check, so it is present for every later
                    // step, including failures.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingSessionList";                

                    _logger.Debug("{0}In 'MobileGetMeetingSessionList' Service Operation{0}=============================", Environment.NewLine);

                    // A throwing check sends control to the catches, and the factory is never
                    // called.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetMeetingSessionList");

                    // Resolves the manager registered under "MobileGetMeetingSessionList".
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingSessionList");
                    
                    _logger.Trace("Reading request content..");

                    // The raw request message is the only input source used by this method.
                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // The parsed MobileGetMeetingSessionListInput is what DoProcess receives.
                    MobileGetMeetingSessionListInput input = requestContent.ToBusinessEntity<MobileGetMeetingSessionListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // The provider lives only for this call; nothing here stores it elsewhere.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingSessionList.DoProcess()..and serialize the response");

                    // Processing and serialization form one expression, so a failure in either
                    // skips everything after it in the try.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetMeetingSessionList.DoProcess()..Trying to save to session (if any)..");

                    // Persists state after a successful serialization.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // For example, 800 ms elapsed is reported as 0.8 seconds.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetMeetingSessionList service operation: {0}", ex.ShortMessage);
                    // Business failures are recorded at debug level.
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // The client receives only the short message, with code PersonifyError.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetMeetingSessionList service operation: {0}", ex.Message);

                    // Runtime failures are logged as errors, together with the exception.
                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetMeetingSessionList service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // Unexpected exception types are left to ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Ensures the operation name is removed even when a catch rethrows.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary> <para>Get MobileGetMeetingSessionList1</para> </summary>
        /// <remarks> <para>Get MobileGetMeetingSessionList1 details</para> </remarks>
        /// <returns>MobileGetMeetingSessionListOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetMeetingSessionList1")]
        [SingleResult]
        public string MobileGetMeetingSessionList1(string MobileGetMeetingSessionListInput)
        {
           // Same as MobileGetMeetingSessionList except for the operation name
           // "MobileGetMeetingSessionList1".
           string result = string.Empty;


           try
           {
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // The item carries the numbered name, so it differs from the unnumbered route
                    // despite the shared input type.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetMeetingSessionList1";                

                    _logger.Debug("{0}In 'MobileGetMeetingSessionList1' Service Operation{0}=============================", Environment.NewLine);

                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetMeetingSessionList1");

                    // A separate key from MobileGetMeetingSessionList, so the factory resolves
                    // this route on its own.
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetMeetingSessionList1");
                    
                    _logger.Trace("Reading request content..");

                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // Parses into MobileGetMeetingSessionListInput, the same entity type as the
                    // unnumbered route.
                    MobileGetMeetingSessionListInput input = requestContent.ToBusinessEntity<MobileGetMeetingSessionListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetMeetingSessionList1.DoProcess()..and serialize the response");

                    // Serialization uses the same output format selection as every other
                    // operation.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetMeetingSessionList1.DoProcess()..Trying to save to session (if any)..");

                    // Skipped if processing or serialization threw.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // Elapsed time is passed in seconds as a double.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // The business failure reaches the client as status 400, code PersonifyError.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    // The message names "MobileGetMeetingSessionList1", which tells it apart from
                    // failures of the unnumbered route.
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", ex.Message);

                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetMeetingSessionList1 service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // All other exception types go through ExceptionManager.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Removes the operation name however the call ends.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }


        /// <summary> <para>Get MobileGetNotificationMessages</para> </summary>
        /// <remarks> <para>Get MobileGetNotificationMessages details</para> </remarks>
        /// <returns>MobileGetNotificationMessagesOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetNotificationMessages")]
        [SingleResult]
        public string MobileGetNotificationMessages(string MobileGetNotificationMessagesInput)
        {
           // Result string for MobileGetNotificationMessages, assigned only on success.
           string result = string.Empty;


           try
           {
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // The name is stored per request, before any step that can throw apart from
                    // the stopwatch setup.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetNotificationMessages";                

                    _logger.Debug("{0}In 'MobileGetNotificationMessages' Service Operation{0}=============================", Environment.NewLine);

                    // The version check is made with this operation's name.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetNotificationMessages");

                    // The manager is looked up under "MobileGetNotificationMessages".
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetNotificationMessages");
                    
                    _logger.Trace("Reading request content..");

                    // The message text is read once and kept for both logging and parsing.
                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // The request is logged before parsing, so malformed bodies are still
                    // recorded.
                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // Parsed into MobileGetNotificationMessagesInput using the format derived from
                    // Content-Type.
                    MobileGetNotificationMessagesInput input = requestContent.ToBusinessEntity<MobileGetNotificationMessagesInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // A new state provider is created for this call.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetNotificationMessages.DoProcess()..and serialize the response");

                    // The manager's result is serialized in the selected output format.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetNotificationMessages.DoProcess()..Trying to save to session (if any)..");

                    // State is saved only once a response exists.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // Elapsed milliseconds over 1000 gives the seconds value passed to the helper.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetNotificationMessages service operation: {0}", ex.ShortMessage);
                    // The exception object is handed to the logger along with the message.
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // Business failures become 400 PersonifyError carrying only the short message.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetNotificationMessages service operation: {0}", ex.Message);

                    // Runtime failures are logged as errors before the 400 PersonifyRuntimeError
                    // is thrown.
                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetNotificationMessages service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // ExceptionManager builds the exception for all other failures.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Runs whether the try returned or a catch rethrew.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary> <para>Get MobileGetParticipationInfo</para> </summary>
        /// <remarks> <para>Get MobileGetParticipationInfo details</para> </remarks>
        /// <returns>MobileGetParticipationInfoOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetParticipationInfo")]
        [SingleResult]
        public string MobileGetParticipationInfo(string MobileGetParticipationInfoInput)
        {
           // Result string for MobileGetParticipationInfo, set only when processing and
           // serialization both succeed.
           string result = string.Empty;


           try
           {
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // Stored in per-request items and removed again in the finally.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetParticipationInfo";                

                    _logger.Debug("{0}In 'MobileGetParticipationInfo' Service Operation{0}=============================", Environment.NewLine);

                    // If this check throws, nothing further in the try runs.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetParticipationInfo");

                    // The lookup key equals the operation name.
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetParticipationInfo");
                    
                    _logger.Trace("Reading request content..");

                    // The input is taken from the raw request message, not from a bound parameter
                    // value.
                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // The parsed MobileGetParticipationInfoInput is passed to DoProcess unchanged.
                    MobileGetParticipationInfoInput input = requestContent.ToBusinessEntity<MobileGetParticipationInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // The provider lasts only for this call, and Save below persists its state.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetParticipationInfo.DoProcess()..and serialize the response");

                    // A failure in either DoProcess or Serialize skips the save.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetParticipationInfo.DoProcess()..Trying to save to session (if any)..");

                    // Runs only after serialization succeeded.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // For example, 150 ms becomes 0.15 seconds.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetParticipationInfo service operation: {0}", ex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // The client sees status 400, code PersonifyError and the short message.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    // This prefixed text is both logged and sent to the client.
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetParticipationInfo service operation: {0}", ex.Message);

                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetParticipationInfo service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // Any exception not matched by the typed catches is converted here.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Removes the operation name on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }

        /// <summary> <para>Get MobileGetProductDetail</para> </summary>
        /// <remarks> <para>Get MobileGetProductDetail details</para> </remarks>
        /// <returns>MobileGetProductDetailOutput</returns>
        /// <exception cref="DataServiceException"></exception>       
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "MobileGetProductDetail")]
        [SingleResult]
        public string MobileGetProductDetail(string MobileGetProductDetailInput)
        {
           // Result string for MobileGetProductDetail, which stays empty if any step fails.
           string result = string.Empty;


           try
           {
                Stopwatch stopwatch;


                try
                {
                    stopwatch = new Stopwatch();
                    stopwatch.Start();    

                    // Tags the request with "MobileGetProductDetail" before any checks run.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetProductDetail";                

                    _logger.Debug("{0}In 'MobileGetProductDetail' Service Operation{0}=============================", Environment.NewLine);

                    // The version check runs before the factory lookup and before parsing.
                    Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetProductDetail");

                    // The manager is resolved under the same name as the request item.
                    IServiceOperationManager sOpsMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetProductDetail");
                    
                    _logger.Trace("Reading request content..");

                    // The request message is read once as text.
                    string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                    // The raw text is logged before parsing.
                    LogServiceOperationRequest(requestContent);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // MobileGetProductDetailInput is built using the format derived from the
                    // request's Content-Type.
                    MobileGetProductDetailInput input = requestContent.ToBusinessEntity<MobileGetProductDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                    _logger.Trace("Deserialization done..Getting StateMgr ready..");

                    // A fresh provider is created per call and handed to DoProcess.
                    IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

                    _logger.Trace("StateMgr is ready..Trying to execute MobileGetProductDetail.DoProcess()..and serialize the response");

                    // The output is serialized in the format reported by GetOutputFormat.
                    result =  sOpsMgr.DoProcess(stateMgr, input).Serialize(GetOutputFormat());

                    _logger.Trace("Executed MobileGetProductDetail.DoProcess()..Trying to save to session (if any)..");

                    // State is persisted only after a successful serialization.
                    stateMgr.Save();

                    _logger.Trace("Saved to session..returning the xml/json back to consumer");


                   // The reply and the elapsed seconds go to the shared response helper.
                   return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000d);

                }

                catch (BusinessException ex)
                {
                    string businessEx;
                    businessEx = String.Format("Exception occured while executing MobileGetProductDetail service operation: {0}", ex.ShortMessage);
                    // Business failures are logged at debug level together with the exception.
                    _loggerRequestResponseServiceOperations.DebugException(businessEx, ex);


                    // The client receives 400 PersonifyError with only the short message.
                    throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
                }
                catch (RuntimeException ex)
                {
                    String businessEx= String.Format("Runtime exception occured while executing MobileGetProductDetail service operation: {0}", ex.Message);

                    // Runtime failures are logged as errors before the 400 PersonifyRuntimeError
                    // is thrown.
                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);


                    // Throw a regular Data Service Exception
                    throw new DataServiceException(400, "PersonifyRuntimeError", businessEx, "US-EN", ex);
                }
                catch (Exception ex)
                {
                    String businessEx = String.Format("Runtime exception occured while executing MobileGetProductDetail service operation: {0}", ex.Message);


                    _loggerRequestResponseServiceOperations.ErrorException(businessEx, ex);

                    // ExceptionManager converts every other exception type.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Clears the operation name whether the call returned or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);

            }
        }
   }

}
