/*
 * Exposes seven POST service operations on the OBNORA data service, and they all follow one
 * pipeline. Each records its operation name in the per-request HttpContext items and checks the
 * API floor version. It then gets an operation manager from the factory by name, reads and logs
 * the raw request message, and deserializes it into the operation's input type using the request
 * Content-Type. It runs the manager's DoProcess with a fresh state provider, serializes the
 * result, saves that state, and returns the response with the elapsed time in seconds. Failures
 * are logged and rethrown as DataServiceException, and the stored operation name is removed
 * whether the call succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.Data.Services.Providers;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;
using System.Security.Cryptography;
using System.Diagnostics;

using System.ServiceModel.Description;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;


using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Constants;
using Personify.DataServices.Serialization;

using Personify.Logging;
using Personify.Persistence;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {

        /// <summary>
        /// Handles the GetBestRateStructureForCustomer POST route; the operations below repeat this
        /// body with only the operation name and input type changed. The input object is built from
        /// the current WCF request message, and the serialized result string is passed through
        /// ReturnResponseForServiceOperations together with the elapsed time.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetBestRateStructureForCustomer", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetBestRateStructureForCustomer(String GetBestRateStructureForCustomerInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            // Everything from timing through saving state sits in one try, so any failure goes
            // through the same catch chain and the finally below, including one from the version
            // check or deserialization.
            try
            {
                // Timing starts before the version check, so the reported duration covers the
                // version check, deserialization, processing, serialization and state saving.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // HttpContext.Current.Items lives only for the current HTTP request; the finally
                // block removes this entry whether the method returns or throws, so it never
                // outlives this call.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBestRateStructureForCustomer";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetBestRateStructureForCustomer");

                // Runs before the request body is read; if it throws, nothing is deserialized or
                // processed and the catch blocks map the error.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetBestRateStructureForCustomer");

                // The manager is looked up by this operation name string, so the literal must
                // match the name the factory knows; the same literal is used for the items entry,
                // the log text and the version check.
                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBestRateStructureForCustomer");
            
            
                _logger.Trace("Reading request content..");
            
                // The raw body comes from the WCF OperationContext request message, and this one
                // text is both logged and deserialized, so the logged request is exactly what the
                // operation processes.
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // The source format for deserialization is derived from the request's Content-Type
                // header. The output format is chosen separately by GetOutputFormat, so the
                // response format need not follow the request.
                GetBestRateStructureForCustomerInput InObj = requestContent.ToBusinessEntity<GetBestRateStructureForCustomerInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                // A new state provider is created for each call, handed to DoProcess and saved
                // afterwards, so this object carries no state from one request to another.
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetBestRateStructureForCustomer.DoProcess().." + 
 "..and serialize the response");
            
                // Processing and serialization happen in one expression; if either throws, ERxml
                // stays empty, and the Save below is skipped because control jumps to the catch
                // blocks.
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetBestRateStructureForCustomer.DoProcess()..Trying to save to session (if any)..");
                // Save is reached only after DoProcess and serialization both succeed, so a failed
                // operation leaves its state unsaved.
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // ElapsedMilliseconds is a long, and dividing by 1000d makes the division floating
                // point: 2345 ms becomes 2.345 seconds, whereas integer division by 1000 would
                // give 2.
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                // A BusinessException is treated as an expected failure: it is logged only at
                // debug level, and the client receives just its ShortMessage.
                string Error = string.Format("Exception occured while executing GetBestRateStructureForCustomer service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                // Mapped to HTTP status 400 with error code "PersonifyError", keeping the caught
                // exception as the inner exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                // Unlike the business case, the client message here is the composed text that
                // includes the exception's Message, and the failure is logged at error level.
                string Error = string.Format("Runtime exception occured while executing GetBestRateStructureForCustomer service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                // Same 400 status, but with code "PersonifyRuntimeError", so callers can tell
                // runtime failures from business ones.
                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                // Catches everything else. It must stay after the two specific catches, because C#
                // rejects a catch clause that follows one for a base type of its exception.
                string Error = string.Format("Runtime exception occured while executing GetBestRateStructureForCustomer service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                // Building the DataServiceException, including its status code, is left to
                // ExceptionManager rather than fixed at 400 as in the two catches above.
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                // Runs after the return or after any rethrow, clearing the operation name set at
                // the start.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetBiographyInfo route with the same pipeline as
        /// GetBestRateStructureForCustomer, deserializing the body into GetBiographyInfoInput.
        /// Every "GetBiographyInfo" literal in it must agree, since the factory lookup, version
        /// check, items entry and logs all use it.
        /// </summary>
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetBiographyInfo", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetBiographyInfo(String GetBiographyInfoInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Set before any work so that code running during this request can read the
                // current operation name; cleared in finally.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBiographyInfo";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetBiographyInfo");

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetBiographyInfo");

                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBiographyInfo");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body must match the GetBiographyInfoInput shape in the format named by the
                // Content-Type; a mismatch throws here and is reported through the catch chain
                // before DoProcess runs.
                GetBiographyInfoInput InObj = requestContent.ToBusinessEntity<GetBiographyInfoInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetBiographyInfo.DoProcess().." + 
 "..and serialize the response");
            
                // DoProcess receives the fresh state provider and the deserialized input; its
                // result is serialized in the format chosen by GetOutputFormat.
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetBiographyInfo.DoProcess()..Trying to save to session (if any)..");
                // Persists whatever DoProcess recorded in the state provider, and only on the
                // success path.
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetBiographyInfo service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                // The client sees only the ShortMessage, while the full exception is kept as inner
                // exception.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetBiographyInfo service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetBiographyInfo service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                // Exceptions that are neither business nor runtime ones are converted by
                // ExceptionManager.
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetBoughtThisBoughtThat route, reading a GetBoughtThisBoughtThatInput from
        /// the request body; apart from names, its steps and error mapping match the operations
        /// above.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetBoughtThisBoughtThat", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetBoughtThisBoughtThat(String GetBoughtThisBoughtThatInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBoughtThisBoughtThat";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetBoughtThisBoughtThat");

                // The floor-version check is made against this service's model assembly before any
                // input is touched.
                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetBoughtThisBoughtThat");

                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBoughtThisBoughtThat");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialization uses the Content-Type of the current request, so an empty or
                // unrecognised Content-Type is handled however GetSourceFormatting decides.
                GetBoughtThisBoughtThatInput InObj = requestContent.ToBusinessEntity<GetBoughtThisBoughtThatInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetBoughtThisBoughtThat.DoProcess().." + 
 "..and serialize the response");
            
                // ERxml stays empty unless both processing and serialization succeed.
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetBoughtThisBoughtThat.DoProcess()..Trying to save to session (if any)..");
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Elapsed seconds are measured up to this point, after Save, so slow state saving
                // shows in the reported time.
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetBoughtThisBoughtThat service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetBoughtThisBoughtThat service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                // A RuntimeException from any step of the try, not only DoProcess, ends here with
                // code "PersonifyRuntimeError".
                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetBoughtThisBoughtThat service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetCacheStatus route with the shared pipeline, taking a GetCacheStatusInput
        /// from the body and running the manager the factory returns for "GetCacheStatus".
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetCacheStatus", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCacheStatus(String GetCacheStatusInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCacheStatus";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetCacheStatus");

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCacheStatus");

                // A manager is fetched per call from the factory by name rather than kept in a
                // field.
                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCacheStatus");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized into GetCacheStatusInput.
                GetCacheStatusInput InObj = requestContent.ToBusinessEntity<GetCacheStatusInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCacheStatus.DoProcess().." + 
 "..and serialize the response");
            
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetCacheStatus.DoProcess()..Trying to save to session (if any)..");
                // Save runs even when the operation reads state only; whether anything is written
                // is left to the state provider.
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetCacheStatus service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetCacheStatus service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetCacheStatus service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                // Clears the items entry even when one of the catch blocks has rethrown.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetCheckedoutOrderSummary route, whose input is the OrderAndLineNumbers
        /// model type rather than an ...Input class; otherwise it runs the same pipeline as the
        /// operations above.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetCheckedoutOrderSummary", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCheckedoutOrderSummary(String OrderAndLineNumbers)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCheckedoutOrderSummary";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetCheckedoutOrderSummary");

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCheckedoutOrderSummary");

                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCheckedoutOrderSummary");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // The input type is written with its full namespace; it is the OrderAndLineNumbers
                // type from the OBNORA data model imported above.
                Personify.DataServices.EF.Model.OBNORA.DataModel.OrderAndLineNumbers InObj = requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.OrderAndLineNumbers>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCheckedoutOrderSummary.DoProcess().." + 
 "..and serialize the response");
            
                // The manager for "GetCheckedoutOrderSummary" receives the OrderAndLineNumbers
                // object together with the fresh state provider.
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetCheckedoutOrderSummary.DoProcess()..Trying to save to session (if any)..");
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetCheckedoutOrderSummary service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                // Business failures are reported as status 400 with the short message only.
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetCheckedoutOrderSummary service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetCheckedoutOrderSummary service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetCommitteeDefaults route, deserializing the body into
        /// GetCommitteeDefaultsInput and returning the serialized result of the
        /// "GetCommitteeDefaults" manager.
        /// </summary>
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetCommitteeDefaults", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCommitteeDefaults(String GetCommitteeDefaultsInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCommitteeDefaults";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetCommitteeDefaults");

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCommitteeDefaults");

                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCommitteeDefaults");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // A malformed body fails here, after the request has already been logged, so the
                // rejected text is still recorded.
                GetCommitteeDefaultsInput InObj = requestContent.ToBusinessEntity<GetCommitteeDefaultsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCommitteeDefaults.DoProcess().." + 
 "..and serialize the response");
            
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetCommitteeDefaults.DoProcess()..Trying to save to session (if any)..");
                // Reached only after a successful DoProcess and serialization.
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetCommitteeDefaults service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetCommitteeDefaults service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetCommitteeDefaults service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                // Falls back to ExceptionManager for any exception type not matched above.
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Handles the GetCommRoster route. The route and factory key are "GetCommRoster", while
        /// the input type is CommitteeRosterInput, so renaming one does not rename the other.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = ServiceConstants.HTTP_POST, UriTemplate = "GetCommRoster", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCommRoster(String CommitteeRosterInput)
        {
            // set the output variable to empty in case an error occurs
            string ERxml = string.Empty;

            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCommRoster";

                _logger.Debug("{0}In '{1}' Service Operation{0}=============================", Environment.NewLine, "GetCommRoster");

                Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetCommRoster");

                // The key here is the route name "GetCommRoster", not the input type name.
                IServiceOperationManager SvcOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCommRoster");
            
            
                _logger.Trace("Reading request content..");
            
                var requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);
          
                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized into CommitteeRosterInput using the request
                // Content-Type.
                CommitteeRosterInput InObj = requestContent.ToBusinessEntity<CommitteeRosterInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));
            
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
            
                IBocStateProvider StateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetCommRoster.DoProcess().." + 
 "..and serialize the response");
            
                // Serialization uses GetOutputFormat, independent of the Content-Type used for the
                // input.
                ERxml = SvcOpManager.DoProcess(StateMgr, InObj).Serialize(this.GetOutputFormat());
           
                // SaveResult
                _logger.Trace("Executed GetCommRoster.DoProcess()..Trying to save to session (if any)..");
                StateMgr.Save();
            
                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                // Returns the serialized result together with the elapsed time, for example 0.412
                // for 412 ms.
                return ReturnResponseForServiceOperations(ERxml, stopwatch.ElapsedMilliseconds / 1000d);
         
            }
            #region Catch & Throw exceptions
            catch (BusinessException be)
            {
                string Error = string.Format("Exception occured while executing GetCommRoster service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(Error, be);

                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string Error = string.Format("Runtime exception occured while executing GetCommRoster service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, re);

                throw new DataServiceException(400, "PersonifyRuntimeError", Error, "US-EN", re);
            }
            catch (Exception ex)
            {
                string Error = string.Format("Runtime exception occured while executing GetCommRoster service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(Error, ex);
                throw ExceptionManager.CreateDataServiceException( ex);
            }
            #endregion
            finally
            {
                // Removes the operation name on every exit path, as in the other operations.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }

    
}
