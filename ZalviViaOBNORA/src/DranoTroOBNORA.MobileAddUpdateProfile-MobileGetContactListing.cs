/*
 * Exposes seven POST service operations on the partial data service class, and each one hands a
 * single request to a business operation that the factory selects by name. Every method runs the
 * same steps in order. It tags the current HTTP request with the operation name, checks the API
 * floor version, gets the operation manager and reads and logs the raw request body. It then
 * deserializes the body into that operation's own input type, runs DoProcess against a new state
 * provider, serializes the result, saves the state and returns the wrapped response with its
 * elapsed time. Failures become DataServiceException instances in three tiers, and the finally
 * block removes the request tag on every exit.
 */
using System;
using System.Data.Services;
using Personify.Logging;
using System.Web;
using Personify.DataServices.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.Persistence;
using System.Diagnostics;
using Personify.DataServices.EF.Model.OBNORA.DataModel;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        #region ServiceOperation
        /// <summary>
        /// Exposed as HTTP POST at a URI segment equal to the method name. With the Bare body style
        /// the request body is not wrapped in an element named after the operation, so the message
        /// read below holds just the serialized input entity.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "MobileAddUpdateProfile", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileAddUpdateProfile(string MobileFullProfile)
        {
            // Assigned only from the serialized DoProcess output inside try. None of the catch
            // blocks return it, because each one throws.
            string result = string.Empty;
            try
            {
                // Started before any work, so the reported time covers the version check, lookup,
                // deserialization, processing and saving. It is declared inside try, so the catch
                // blocks have no timing to report.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Tags the current HTTP request with the operation name for the length of this
                // call. The finally block removes the entry on every exit path, so a failed call
                // does not leave the name behind in Items.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileAddUpdateProfile";
                _logger.Debug("{0}In 'MobileAddUpdateProfile' Service Operation{0}=============================", Environment.NewLine);
                // Runs before the request body is read, so a failing version check stops the call
                // before any deserialization or processing. Its exception goes to whichever catch
                // clause matches its type.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileAddUpdateProfile", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                // The factory is keyed by a string. This literal, the Items tag and the
                // version-check name must all be renamed together when a new operation is made by
                // copying a method.
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileAddUpdateProfile");
                _logger.Trace("Reading request content..");
                // Reads the whole incoming WCF message as text. This one string is both logged and
                // deserialized.
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logged before deserialization, so a payload that fails to parse is still
                // recorded before the exception is raised.
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The target type is fixed for each operation. The wire format is chosen from the
                // request Content-Type header through GetSourceFormatting.
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileFullProfile>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state provider is created for each call. It is passed into DoProcess, and
                // the same instance is saved afterwards.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileAddUpdateProfile.DoProcess()..and serialize the response");
                // Processing and serialization are chained. The output format comes from its own
                // call, separate from the one used to read the request.
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileAddUpdateProfile.DoProcess()..Trying to save to session (if any)..");
                // Save runs only after DoProcess and Serialize both succeed. If either one throws,
                // control jumps to a catch clause and this method never saves what was collected
                // in stateManager.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Elapsed time is passed in seconds, and the double cast matters.
                // ElapsedMilliseconds is a long, so 1530 / 1000 in integer arithmetic would give
                // 1, while 1530.0 / 1000 gives 1.53.
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                // Business failures report only ShortMessage, both in the log text and as the
                // message sent to the client.
                var message = string.Format("Exception occured while executing MobileAddUpdateProfile service operation: {0}", bse.ShortMessage);
                // Logged with DebugException, while the two other tiers use ErrorException, so
                // business rejections appear only at debug level.
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // Mapped to status 400 with error code PersonifyError, and the original exception
                // is kept as the inner exception.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                // Runtime failures also map to status 400, but they are logged at error level.
                var message = string.Format("Runtime exception occured while executing MobileAddUpdateProfile service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                // The code is PersonifyRuntimeError, and the client text is the full formatted
                // message, which includes the operation name.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                // The general Exception clause must come last, because C# rejects a catch clause
                // placed after one for a base type. Any exception that is neither a
                // BusinessException nor a RuntimeException lands here.
                string message = string.Format("Runtime exception occured while executing MobileAddUpdateProfile service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // Unlike the two tiers above, this tier leaves the status and error code to
                // ExceptionManager.CreateDataServiceException.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs after the return value is computed or after a catch clause throws, so the
                // Items entry is cleared whether the call succeeds or fails.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        /// <summary>
        /// Uses the same POST and Bare body setup as above, at the MobileApplyPaymentAndSaveOrder
        /// URI.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "MobileApplyPaymentAndSaveOrder", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileApplyPaymentAndSaveOrder(string MobileApplyPaymentAndSaveOrderInput)
        {
            string result = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileApplyPaymentAndSaveOrder";
                _logger.Debug("{0}In 'MobileApplyPaymentAndSaveOrder' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileApplyPaymentAndSaveOrder", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                // Each request looks the manager up again here, because no instance is kept in a
                // field of this class.
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileApplyPaymentAndSaveOrder");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // Only the generic argument differs from the first method. A body that does not
                // fit MobileApplyPaymentAndSaveOrderInput fails at this line, before DoProcess is
                // ever called.
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileApplyPaymentAndSaveOrderInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileApplyPaymentAndSaveOrder.DoProcess()..and serialize the response");
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileApplyPaymentAndSaveOrder.DoProcess()..Trying to save to session (if any)..");
                // Saving comes after serialization but before ReturnResponseForServiceOperations.
                // A response that serializes but then fails in the wrapping step below has
                // therefore already had its state saved.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", bse.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // Callers see bse.ShortMessage exactly as it is, without the operation name that
                // the logged message carries.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                // Here the client text is the same formatted message that was logged, so it names
                // the operation.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileApplyPaymentAndSaveOrder service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // ExceptionManager decides the resulting status for unclassified failures, since
                // nothing in this method sets it.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation tag for this request even when one of the catch clauses
                // above has thrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        [WebInvoke(Method = "POST", UriTemplate = "MobileDeleteAddress", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileDeleteAddress(string MobileDeleteAddressInput)
        {
            string result = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // HttpContext Items is scoped to the current HTTP request, so this tag is not
                // shared with other requests running at the same time.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileDeleteAddress";
                _logger.Debug("{0}In 'MobileDeleteAddress' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileDeleteAddress", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteAddress");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // The raw text is logged as received, before any type checking against
                // MobileDeleteAddressInput.
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileDeleteAddressInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteAddress.DoProcess()..and serialize the response");
                // If DoProcess returns a result that cannot be serialized in the requested output
                // format, the failure is raised here and the save on the next line is skipped.
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileDeleteAddress.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileDeleteAddress service operation: {0}", bse.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // Status 400 with code PersonifyError, the same mapping as for every business
                // failure in this file.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileDeleteAddress service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // Exceptions from the version check, the factory lookup and request reading that
                // are not of the two specific types also end up here.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removal happens after the catch clauses run, so the tag is still present while
                // the failure is being logged.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        [WebInvoke(Method = "POST", UriTemplate = "MobileDeleteCommunication", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileDeleteCommunication(string MobileDeleteCommunicationInput)
        {
            string result = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileDeleteCommunication";
                _logger.Debug("{0}In 'MobileDeleteCommunication' Service Operation{0}=============================", Environment.NewLine);
                // If the version check throws a BusinessException or a RuntimeException, it is
                // reported with status 400 like any processing failure. Other exception types go
                // to ExceptionManager.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileDeleteCommunication", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileDeleteCommunication");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileDeleteCommunicationInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileDeleteCommunication.DoProcess()..and serialize the response");
                // DoProcess takes the state provider first and the typed entity second, the same
                // argument order used by every method here.
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileDeleteCommunication.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileDeleteCommunication service operation: {0}", bse.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // The inner exception bse goes along with the DataServiceException, so the
                // original details stay attached for the hosting service.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileDeleteCommunication service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileDeleteCommunication service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Applies on every exit path of MobileDeleteCommunication, including the
                // exceptions thrown from the catch blocks.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetAutheBusinessURL", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileGetAutheBusinessURL(string MobileGetAutheBusinessURLInput)
        {
            string result = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetAutheBusinessURL";
                _logger.Debug("{0}In 'MobileGetAutheBusinessURL' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetAutheBusinessURL", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetAutheBusinessURL");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type MobileGetAutheBusinessURLInput must match what the factory's
                // manager for this name expects in DoProcess.
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetAutheBusinessURLInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetAutheBusinessURL.DoProcess()..and serialize the response");
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileGetAutheBusinessURL.DoProcess()..Trying to save to session (if any)..");
                // Reached only when processing and serialization both succeeded, so the saved
                // state always belongs to a response that was built.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileGetAutheBusinessURL service operation: {0}", bse.ShortMessage);
                // Logged through _loggerRequestResponseServiceOperations, not through _logger,
                // which handles only the progress trace messages above.
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileGetAutheBusinessURL service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // The thrown value is whatever CreateDataServiceException builds from ex, with no
                // status chosen here.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the tag set at the start of MobileGetAutheBusinessURL.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetContactItemDetail", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileGetContactItemDetail(string MobileGetContactItemDetailInput)
        {
            string result = string.Empty;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetContactItemDetail";
                _logger.Debug("{0}In 'MobileGetContactItemDetail' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetContactItemDetail", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactItemDetail");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // The format comes from the current request's Content-Type, so two calls with the
                // same body but different headers can be parsed differently.
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetContactItemDetailInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactItemDetail.DoProcess()..and serialize the response");
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileGetContactItemDetail.DoProcess()..Trying to save to session (if any)..");
                // Persists the state only after the output string exists, and before the response
                // wrapping and timing step.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileGetContactItemDetail service operation: {0}", bse.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // The client gets status 400 and bse.ShortMessage, while the debug log records the
                // longer message with the operation name.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                // Logged at error level before the 400 response is thrown, so runtime failures are
                // recorded even though the client sees a client-error status.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileGetContactItemDetail service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs whether MobileGetContactItemDetail returned or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        [WebInvoke(Method = "POST", UriTemplate = "MobileGetContactListing", BodyStyle = WebMessageBodyStyle.Bare)]

        //// Service Operation can return either a IEnumerable or Single result
        //// To return single result use attribute SingleResult
        [System.Data.Services.SingleResult]
        public string MobileGetContactListing(string MobileGetContactListingInput)
        {
            string result = string.Empty;
            try
            {
                // As in the other methods, timing starts after the try block is entered, so only
                // the successful return reports a duration.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "MobileGetContactListing";
                _logger.Debug("{0}In 'MobileGetContactListing' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "MobileGetContactListing", Personify.DataServices.Common.Helpers.Utils.ServiceNameType.DataService);
                var serviceOpInput = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("MobileGetContactListing");
                _logger.Trace("Reading request content..");
                string requestContent =  OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
                _logger.Trace("Trying to deserialize the entity sent..");
                // A malformed body throws here and goes to whichever catch clause matches the
                // exception's type.
                var businessEntity = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.MobileGetContactListingInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute MobileGetContactListing.DoProcess()..and serialize the response");
                // Serialization happens inside the timed section, so a large listing result adds
                // its serialization cost to the reported time.
                result = serviceOpInput.DoProcess(stateManager, businessEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed MobileGetContactListing.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // For example, 250 elapsed milliseconds are passed as 250.0 / 1000 = 0.25 seconds.
                return ReturnResponseForServiceOperations(result, (double)sw.ElapsedMilliseconds / 1000);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException bse)
            {
                var message = string.Format("Exception occured while executing MobileGetContactListing service operation: {0}", bse.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, bse);
                // Status 400 with code PersonifyError and the short message only.
                throw new DataServiceException(400, "PersonifyError", bse.ShortMessage, "US-EN", bse);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rte)
            {
                var message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", rte.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rte);
                // The runtime tier's client message includes rte.Message inside the formatted
                // text.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rte);
            }
            catch (Exception ex)
            {
                string message = string.Format("Runtime exception occured while executing MobileGetContactListing service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                // Any remaining exception type is converted by ExceptionManager and rethrown as
                // that DataServiceException.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Removes the operation tag for MobileGetContactListing on every exit path.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion
    }

}
