/*
 * Exposes seven POST service operations on a WCF Data Services host, and each one runs the same
 * pipeline. It checks the API floor version, then reads the raw request message and logs it. It
 * deserializes the message into an operation-specific input entity and runs the manager returned
 * by the factory against a fresh state manager. It then serializes the result, saves the state
 * manager, and hands the text and elapsed seconds to ReturnResponseForServiceOperations. Each call
 * keeps its operation name in the per-request HttpContext items until its finally block removes
 * it. Failures are logged and become DataServiceException faults: business and runtime errors get
 * status 400 with distinct error codes, and ExceptionManager converts anything else.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Linq;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.DataServices.EF.Model.Base.DataModel;
using System.Data.Objects;
using System.Data.Services.Providers;
using System.Web.Hosting;
using Personify.Persistence;
using System.Web.Security;
using System.Diagnostics;

namespace ZalviVia
{
    /// <summary>
    ///     Entry point for ZalviVia
    /// </summary>
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Exposed as a POST at the MobileGetShoppingCartSummary URI template with a bare body, so
        /// the payload is not wrapped in an element named after the parameter. SingleResult tells
        /// WCF Data Services that the operation yields one value rather than a collection.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetShoppingCartSummary", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetShoppingCartSummary(string MobileGetShoppingCartSummaryInput)
        {
            // The only return is inside the try and every catch throws, so the method either
            // returns text built from the serialized result or raises a fault.
            var responseToBeSent = string.Empty;
            // Used for the context entry, the log banner and the failure messages. The factory
            // lookup repeats it as a separate literal, so a rename must change both or the log
            // would name one operation while another runs.
            const string functionName = "MobileGetShoppingCartSummary";

            try
            {
                // Started inside the try, so the measured time covers the version check,
                // deserialization, the business operation, serialization and the save. It is read
                // as an argument before ReturnResponseForServiceOperations runs, so that call's
                // own work is not counted.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                // Environment.NewLine fills {0} at both ends, so the banner is a newline, then In
                // 'MobileGetShoppingCartSummary' Service Operation, then a newline and the row of
                // equals signs.
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                // Runs before the request is read, so a failing check throws straight into the
                // catch blocks without deserializing anything or creating a state manager.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetShoppingCartSummary");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                // The body comes from the current WCF operation context and is turned into one
                // string, which is used both for the request log and for deserialization.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                // The request's Content-Type header chooses the source format for deserialization.
                // Any exception here goes to the catch blocks before a state manager exists.
                var entityObject = requestContent.ToBusinessEntity<MobileGetShoppingCartSummaryInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileGetShoppingCartSummary.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MobileGetShoppingCartSummary.DoProcess()..Trying to save to session (if any)..");

                // Reached only after DoProcess and Serialize succeed, so an exception in either
                // one skips the save. If Save itself throws, the serialized response is dropped
                // and the caller gets a fault instead.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, so dividing by 1000d forces floating-point
                // division: 1530 ms becomes 1.53 seconds, where the integer 1000 would truncate it
                // to 1.
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                // Business errors put ShortMessage into the log text after the operation name.
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                // The constructor takes status code, error code, message, message language tag and
                // inner exception in that order. The client gets 400 with the business error code
                // and only ShortMessage, without the operation name.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                // Any other exception lands here, including a DataServiceException raised inside
                // the try, and ExceptionManager decides how the fault is built. This catch must
                // stay last, because C# rejects a catch clause placed after one that already
                // covers its type.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Bound to the MobileGetStaffList URI template, it runs the same steps as the operation
        /// above. Only the name literals and the input type argument differ.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetStaffList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileGetStaffList(string MobileGetStaffListInput)
        {
            var responseToBeSent = string.Empty;
            // The factory literal and the ToBusinessEntity type argument must describe the same
            // operation as this name, or the logs and the work done would disagree.
            const string functionName = "MobileGetStaffList";

            // The try spans every step from timing onward. Its finally removes the operation name
            // from the request items on every exit, whether the method returns or a catch throws.
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                // The name has just been stored in the per-request HttpContext items, so later
                // code in this request can read it until the finally block removes it. Concurrent
                // requests each have their own items and do not see this entry.
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetStaffList");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // The request is logged before deserialization, so the raw payload is recorded
                // even when turning it into an entity fails.
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                var entityObject = requestContent.ToBusinessEntity<MobileGetStaffListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                // The state manager is created new for each call and passed into DoProcess. The
                // same instance is saved below, after the response text already exists.
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetStaffList.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MobileGetStaffList.DoProcess()..Trying to save to session (if any)..");

                // If this throws, control skips the return and enters the catches, so the client
                // sees a fault even though the business operation already ran.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                // Runtime errors are logged at error level, unlike the debug level used for
                // business errors. A Message of Timeout yields Runtime exception occured while
                // executing MobileGetStaffList service operation: Timeout.
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                // The status is 400, as in the business case, but the error code differs, so
                // clients can tell the two apart by code. Here the message sent carries the
                // operation name.
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                // Uses the same wording as the runtime case, but the status and code of the fault
                // are not fixed here; ExceptionManager builds them.
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Bound to the MobileIsUserRegistered template as a bare POST, with the body deserialized
        /// into MobileIsUserRegisteredInput.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileIsUserRegistered", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileIsUserRegistered(string MobileIsUserRegisteredInput)
        {
            var responseToBeSent = string.Empty;
            const string functionName = "MobileIsUserRegistered";

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                // Passes ModelAssemblyName, this operation's name and the Data_Service type. It
                // runs before the factory lookup, so an operation stopped by this check never gets
                // a manager instance.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileIsUserRegistered");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                // OperationContext.Current is null outside a live WCF call, so this line depends
                // on being reached through the service endpoint.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                // The type argument is the only place this method names its input type, so a
                // change to the expected payload shape changes this line.
                var entityObject = requestContent.ToBusinessEntity<MobileIsUserRegisteredInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileIsUserRegistered.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MobileIsUserRegistered.DoProcess()..Trying to save to session (if any)..");

                // Save is called only on the success path; no catch and no finally saves, so a
                // failed call leaves any state the operation deposited unsaved.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                // The log line includes the operation name, but the fault message built below does
                // not.
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                // US-EN is passed unchanged as the message language tag of the fault.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                // Anything that is neither a business nor a runtime exception is wrapped by
                // ExceptionManager after being logged at error level.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// The meeting registrant search is exposed as a bare POST at the
        /// MobileSearchMeetingRegistrants template. The body is deserialized into
        /// MobileSearchMeetingRegistrantsInput.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileSearchMeetingRegistrants", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileSearchMeetingRegistrants(string MobileSearchMeetingRegistrantsInput)
        {
            var responseToBeSent = string.Empty;
            const string functionName = "MobileSearchMeetingRegistrants";

            try
            {
                // A new Stopwatch per call keeps timings independent between concurrent requests.
                // Only the return statement reads it, so a failed call reports no time.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileSearchMeetingRegistrants");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // The full request text is logged before deserialization, so criteria that later
                // fail to parse still appear in the request log as sent.
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                var entityObject = requestContent.ToBusinessEntity<MobileSearchMeetingRegistrantsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileSearchMeetingRegistrants.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MobileSearchMeetingRegistrants.DoProcess()..Trying to save to session (if any)..");

                // Comes after Serialize, so the saved state always belongs to a call whose
                // response text was produced.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // A search that takes 250 ms through the save reports 0.25 seconds.
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                // Unlike the business case, the client message here is the full prefixed text,
                // operation name and exception message included.
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Bound to the MobileValidateUserCredentials template. The input is deserialized into
        /// MobileValidateUserCredentialsInput, and the business operation's result is returned
        /// serialized in the configured output format.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MobileValidateUserCredentials", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MobileValidateUserCredentials(string MobileValidateUserCredentialsInput)
        {
            var responseToBeSent = string.Empty;
            const string functionName = "MobileValidateUserCredentials";

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                // The check happens before the body is read, so a refused call costs no
                // deserialization or state setup.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileValidateUserCredentials");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                // GetSourceFormatting reads the Content-Type of the current ASP.NET request, so
                // the same endpoint accepts whichever formats it maps.
                var entityObject = requestContent.ToBusinessEntity<MobileValidateUserCredentialsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MobileValidateUserCredentials.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MobileValidateUserCredentials.DoProcess()..Trying to save to session (if any)..");

                // This runs after the response text exists but before it is returned, so a save
                // failure replaces a finished response with a fault.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                // The client receives ShortMessage alone, with status 400 and the business error
                // code.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                // Exceptions of any other type reach this catch after the two specific ones, and
                // the fault is built by ExceptionManager.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// Bound to the MtgRegCustomerProductList template as a bare POST, it follows the same
        /// pipeline, with MtgRegCustomerProductListInput as the deserialized input.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MtgRegCustomerProductList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MtgRegCustomerProductList(string MtgRegCustomerProductListInput)
        {
            var responseToBeSent = string.Empty;
            // Reused in the banner, the context entry and all three failure messages of this
            // method.
            const string functionName = "MtgRegCustomerProductList";

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                // A failure here is logged and faulted by the catches below like any other step,
                // because the call sits inside the try.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MtgRegCustomerProductList");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                // Deserialization uses the string read above rather than rereading the message, so
                // the logged text and the parsed text are the same.
                var entityObject = requestContent.ToBusinessEntity<MtgRegCustomerProductListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MtgRegCustomerProductList.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MtgRegCustomerProductList.DoProcess()..Trying to save to session (if any)..");

                // The state manager is used only inside this try, so nothing outside this call
                // sees it unless Save writes it somewhere.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // With 2 ms elapsed the reported value is 0.002 seconds, since the division is
                // done in double.
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                // A runtime fault carries status 400, the runtime error code and the prefixed
                // message naming MtgRegCustomerProductList.
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// The session product list is exposed at the MtgRegCustomerSessionProductList template.
        /// Its body is deserialized into MtgRegCustomerSessionProductListInput before running the
        /// manager that the factory returns for that name.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "MtgRegCustomerSessionProductList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string MtgRegCustomerSessionProductList(string MtgRegCustomerSessionProductListInput)
        {
            var responseToBeSent = string.Empty;
            const string functionName = "MtgRegCustomerSessionProductList";

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Create this entry so that we can have something in application logs
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = functionName;
                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, functionName);

                // Like every operation here, it checks the version floor first, so a refused call
                // never reaches deserialization.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, functionName, Utils.ServiceNameType.Data_Service);

                // Get service operation manager instance for below server operation
                var serviceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MtgRegCustomerSessionProductList");

                // Read the request content

                // Get the raw xml content
                _logger.Trace("Reading request content..");

                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");

                // The Content-Type of the current request selects the source format, and any
                // deserialization exception leaves the try before the state manager is created.
                var entityObject = requestContent.ToBusinessEntity<MtgRegCustomerSessionProductListInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Get instance of state manager
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute MtgRegCustomerSessionProductList.DoProcess()..and serialize the response");

                // OK, now execute the actual BPO ;)
                var persistanceObject = serviceOpManager.DoProcess(stateMgr, entityObject);

                // Serialize response according to the WebContentTypeFormat configured
                responseToBeSent = persistanceObject.Serialize(GetOutputFormat());

                // Save transient objects deposited by service operations (if any).
                _logger.Trace("Executed MtgRegCustomerSessionProductList.DoProcess()..Trying to save to session (if any)..");

                // Skipped whenever DoProcess or Serialize throws, because the catches do not save.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(responseToBeSent, sw.ElapsedMilliseconds / 1000d);
            }
            #region Exception Handling
            catch (BusinessException be)
            {
                var methodFailMsg = $"Exception occured while executing {functionName} service operation: {be.ShortMessage}";
                _loggerRequestResponseServiceOperations.DebugException(methodFailMsg, be);
                // The fault is the same for every business error: status 400, the business error
                // code, ShortMessage and the US-EN tag, with the exception kept as inner
                // exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {re.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", methodFailMsg, "US-EN", re);
            }
            catch (Exception e)
            {
                var methodFailMsg = $"Runtime exception occured while executing {functionName} service operation: {e.Message}";
                _loggerRequestResponseServiceOperations.ErrorException(methodFailMsg, e);
                // As in the other operations, this is the final fallback, and the name entry in
                // the request items is still removed by the finally block afterward.
                throw ExceptionManager.CreateDataServiceException(e);
            }
            #endregion
            finally
            {
                // Remove the value of servie operation name from context
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
