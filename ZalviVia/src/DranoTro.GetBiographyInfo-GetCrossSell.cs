/*
 * Exposes seven POST service operations on a WCF Data Services host. Each one runs the same
 * pipeline and differs only in its operation name and the input type it deserializes. A call
 * records its name in the per-request HttpContext items and checks the API version. It then
 * fetches an operation manager from the factory by that name, reads and logs the raw body, and
 * deserializes it according to the request content type. Next it runs the manager with a fresh
 * state provider, serializes the result, saves the state and returns the text with the elapsed
 * seconds. Failures are logged and rethrown as DataServiceException, and the name entry is removed
 * whether the call returns or throws.
 */
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.Web;

using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.Common.Helpers;
using System.ServiceModel.Web;
using Personify.DataServices.Common.Exceptions;
using System.Diagnostics;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Bound to POST on the GetBiographyInfo URI with a bare body style, so the request content
        /// reaches the operation without a wrapper element. SingleResult marks the returned string
        /// as one result rather than a collection.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetBiographyInfo", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetBiographyInfo(string GetBiographyInfoInput)
        {
            // Set only after processing and serialization both succeed. Every exit path either
            // returns through the helper or throws, so this initial empty value is never returned.
            string response = string.Empty;

            try
            {
                // Started before any other work, so the reported time covers the version check,
                // factory lookup, body read, deserialization, processing, serialization and state
                // save.
                var SWatch = new Stopwatch();
                SWatch.Start();

                // Stores the operation name under the shared key for the rest of this request. The
                // finally block removes it whether the call returns or throws, so the entry lasts
                // only as long as the operation runs.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBiographyInfo";

                _logger.Debug("{0}In 'GetBiographyInfo' Service Operation{0}=============================", Environment.NewLine);
                // Runs before the body is read. If it throws, the request is neither logged nor
                // deserialized, and the catch blocks below turn the failure into a
                // DataServiceException.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetBiographyInfo");                    
                // The manager is looked up by the same literal name used for the items entry, the
                // version check and the log text. Renaming the operation means changing all of
                // these strings together.
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBiographyInfo");
                _logger.Trace("Reading request content..");
                // The body is taken from the current WCF request message and kept as text, so it
                // can be logged before any parsing.
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                // Logging comes before deserialization, so a body that cannot be parsed still
                // appears in the request log.
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                // The format used to parse the body is chosen from the request's Content-Type
                // header. The result is typed as GetBiographyInfoInput for the manager.
                var bEntity = Input.ToBusinessEntity<GetBiographyInfoInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state provider is created for each call. The manager works against it, and
                // it is saved only after the manager and the serializer have both finished.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetBiographyInfo.DoProcess()..and serialize the response");
                // DoProcess receives the state provider and the deserialized entity, and its
                // result is serialized straight into the response string in the format
                // GetOutputFormat returns.
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetBiographyInfo.DoProcess()..Trying to save to session (if any)..");
                // Reached only when processing and serialization both succeed. If either throws,
                // control jumps to a catch block and the state held by this provider is not saved.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // ElapsedMilliseconds is a whole number, and dividing by 1000D makes the division
                // floating point. For example, 1250 ms becomes 1.25 seconds, where integer
                // division by 1000 would give 1.
                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                // A business failure is logged at debug level. The client gets status 400 with
                // error code PersonifyError and only the exception's short message.
                string message = string.Format("Exception occured while executing GetBiographyInfo service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                // The original exception is kept as the inner exception, and US-EN is passed as
                // the language of the message.
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                // A RuntimeException is logged at error level. Unlike the business case, the
                // client message carries the formatted prefix as well as the exception text.
                string message = string.Format("Runtime exception occured while executing GetBiographyInfo service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                // Catch clauses are tried in order, so this one only sees exceptions that are
                // neither BusinessException nor RuntimeException.
                string message = string.Format("Runtime exception occured while executing GetBiographyInfo service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // The status code and error text for this case come from ExceptionManager rather
                // than being fixed in this method.
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                // Runs after the return value is computed or after a catch has thrown. It clears
                // the operation name so later code in the same request does not read it.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Follows the same pipeline as GetBiographyInfo, keyed by the name GetBoughtThisBoughtThat
        /// and reading its body as GetBoughtThisBoughtThatInput.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "GetBoughtThisBoughtThat", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetBoughtThisBoughtThat(string GetBoughtThisBoughtThatInput)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                // The key is a shared member, so every operation in this class writes to the same
                // entry, and a request holds one operation name at a time.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetBoughtThisBoughtThat";

                _logger.Debug("{0}In 'GetBoughtThisBoughtThat' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetBoughtThisBoughtThat");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetBoughtThisBoughtThat");
                _logger.Trace("Reading request content..");
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                // Input and output formats are resolved separately. The Content-Type header drives
                // parsing here, while GetOutputFormat decides the serialization below.
                var bEntity = Input.ToBusinessEntity<GetBoughtThisBoughtThatInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetBoughtThisBoughtThat.DoProcess()..and serialize the response");
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetBoughtThisBoughtThat.DoProcess()..Trying to save to session (if any)..");
                // A failure inside Save is also caught below, so the client receives an error even
                // though DoProcess has already completed.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The elapsed figure is read when the argument is evaluated. It includes the Save
                // above but not the work done inside ReturnResponseForServiceOperations itself.
                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetBoughtThisBoughtThat service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                // A business failure is reported as 400. The log entry names the operation, while
                // the client sees only the short message.
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetBoughtThisBoughtThat service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                string message = string.Format("Runtime exception occured while executing GetBoughtThisBoughtThat service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Bound to POST GetCacheStatus. The body is deserialized as GetCacheStatusInput and handed
        /// to the manager registered under the same name.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "GetCacheStatus", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCacheStatus(string GetCacheStatusInput)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCacheStatus";

                // Debug and trace lines mark each stage, so the last trace message logged before a
                // failure shows which step threw.
                _logger.Debug("{0}In 'GetCacheStatus' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCacheStatus");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCacheStatus");
                _logger.Trace("Reading request content..");
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                var bEntity = Input.ToBusinessEntity<GetCacheStatusInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // The provider is created and saved within this call and is not kept in any field
                // between requests.
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCacheStatus.DoProcess()..and serialize the response");
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCacheStatus.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetCacheStatus service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCacheStatus service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                // The message built here is only logged. The exception returned by
                // ExceptionManager is built from the original exception alone.
                string message = string.Format("Runtime exception occured while executing GetCacheStatus service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Bound to POST GetCheckedoutOrderSummary, with the body read as OrderAndLineNumbers. The
        /// type name differs from the operation name, so the factory key and the deserialization
        /// type have to be kept in step by hand.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCheckedoutOrderSummary", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCheckedoutOrderSummary(string OrderAndLineNumbers)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCheckedoutOrderSummary";

                _logger.Debug("{0}In 'GetCheckedoutOrderSummary' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCheckedoutOrderSummary");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCheckedoutOrderSummary");
                _logger.Trace("Reading request content..");
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                // This is the only place in the method where OrderAndLineNumbers appears.
                // DoProcess receives the entity through the manager interface without knowing its
                // static type here.
                var bEntity = Input.ToBusinessEntity<OrderAndLineNumbers>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCheckedoutOrderSummary.DoProcess()..and serialize the response");
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCheckedoutOrderSummary.DoProcess()..Trying to save to session (if any)..");
                // Runs after serialization, so a serialization error leaves the state unsaved just
                // as a processing error does.
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetCheckedoutOrderSummary service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCheckedoutOrderSummary service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // The two specific catch blocks both use status 400. They differ in error code,
                // log level and whether the prefix reaches the client.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCheckedoutOrderSummary service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Serves POST GetCommitteeDefaults by deserializing GetCommitteeDefaultsInput. The flow
        /// and error mapping match the other operations in this class.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "GetCommitteeDefaults", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCommitteeDefaults(string GetCommitteeDefaultsInput)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCommitteeDefaults";

                _logger.Debug("{0}In 'GetCommitteeDefaults' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCommitteeDefaults");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCommitteeDefaults");
                _logger.Trace("Reading request content..");
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                var bEntity = Input.ToBusinessEntity<GetCommitteeDefaultsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCommitteeDefaults.DoProcess()..and serialize the response");
                // The serialized text, not the result object, is what reaches
                // ReturnResponseForServiceOperations. Output format changes therefore belong in
                // Serialize or GetOutputFormat.
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCommitteeDefaults.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetCommitteeDefaults service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                // The short message alone is what the client sees for a business failure. The
                // fuller text with the operation name stays in the debug log.
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCommitteeDefaults service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCommitteeDefaults service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Serves POST GetCommRoster, deserializing the body as CommitteeRosterInput before passing
        /// it to the GetCommRoster manager.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetCommRoster", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetCommRoster(string CommitteeRosterInput)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCommRoster";

                _logger.Debug("{0}In 'GetCommRoster' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCommRoster");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCommRoster");
                _logger.Trace("Reading request content..");
                // The message is read as text once. The same string is both logged and
                // deserialized, so both see identical content.
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                var bEntity = Input.ToBusinessEntity<CommitteeRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCommRoster.DoProcess()..and serialize the response");
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCommRoster.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Divides the elapsed milliseconds by 1000D. For example, 80 ms is reported as
                // 0.08 seconds rather than truncated to zero.
                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetCommRoster service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCommRoster service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // Because the formatted message is passed here, the client's error text repeats
                // the operation name along with the exception's own message.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCommRoster service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
        /// <summary>
        /// Serves POST GetCrossSell, whose body is deserialized as GetProductsByIDInput. Any change
        /// to that type changes what this operation accepts.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "GetCrossSell", BodyStyle = WebMessageBodyStyle.Bare)]
        public string GetCrossSell(string GetProductsByIDInput)
        {
            string response = string.Empty;

            try
            {
                var SWatch = new Stopwatch();
                SWatch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetCrossSell";

                _logger.Debug("{0}In 'GetCrossSell' Service Operation{0}=============================", Environment.NewLine);
                // Checked under the name GetCrossSell, the same string used for the factory lookup
                // on the next line.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetCrossSell");                    
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetCrossSell");
                _logger.Trace("Reading request content..");
                string Input = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();                
                
                LogServiceOperationRequest(Input);
                
                _logger.Trace("Trying to deserialize the entity sent..");                
                var bEntity = Input.ToBusinessEntity<GetProductsByIDInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                IBocStateProvider stateManager = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute GetCrossSell.DoProcess()..and serialize the response");
                // DoProcess and Serialize share one statement, so an exception from either lands
                // in the same catch blocks with no way to tell them apart from the control flow.
                response = serviceOp.DoProcess(stateManager, bEntity).Serialize(GetOutputFormat());
                _logger.Trace("Executed GetCrossSell.DoProcess()..Trying to save to session (if any)..");
                stateManager.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, SWatch.ElapsedMilliseconds / 1000D);
            }
            catch (BusinessException exception)
            {
                string message = string.Format("Exception occured while executing GetCrossSell service operation: {0}", exception.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, exception);
                // Returns 400 with PersonifyError and keeps the BusinessException as the inner
                // exception.
                throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
            }
            catch (RuntimeException exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCrossSell service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
            }
            catch (Exception exception)
            {
                string message = string.Format("Runtime exception occured while executing GetCrossSell service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                // Other exceptions are handed to ExceptionManager, which chooses the status and
                // text sent to the client.
                throw ExceptionManager.CreateDataServiceException(exception);
            }

            finally
            {
                // As in the other operations here, this removal runs even when a catch block has
                // thrown, so the key never outlives the call.
                System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        
    }
}
