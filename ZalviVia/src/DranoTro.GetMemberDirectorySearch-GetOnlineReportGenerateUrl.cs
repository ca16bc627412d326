/*
 * Exposes seven HTTP POST service operations on the partial DranoTro data service. Each one runs
 * the same pipeline with its own input type and operation name. A call starts a stopwatch, tags
 * the per-request HttpContext item store with the operation name, runs a version check, resolves a
 * service-operation manager by name, reads and logs the raw request text, and deserializes it into
 * the input entity according to the request content type. That entity goes with a fresh state
 * manager to DoProcess; the result is serialized, the state manager is saved, and the text plus
 * elapsed seconds go to ReturnResponseForServiceOperations. Failures are logged and rethrown as
 * DataServiceException, and the operation-name item is removed in every case.
 */
using System;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Web;

using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.EF.Model.Base;

namespace ZalviVia
{
    public partial class DranoTro : DataService<PersonifyEntitiesBase>
    {
        /// <summary>
        /// Bare body style means the request body is not wrapped in an element named after the
        /// operation, and the UriTemplate makes the operation name the route segment. SingleResult
        /// marks the service operation as returning one value rather than a set.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberDirectorySearch", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberDirectorySearch(string GetMemberDirectorySearchInput)
        {
            // Everything from timing onward sits inside the try. A failure in the version check,
            // the factory lookup, deserialization, processing or saving reaches the catch clauses
            // below, and the finally still clears the context item.
            try
            {
                // The stopwatch starts before any other work, so the elapsed time handed back at
                // the end covers the whole pipeline, including the version check and
                // deserialization.
                var sw = new Stopwatch();

                sw.Start();

                // HttpContext.Current.Items lives for one request, so the name stored under
                // PersonifyServiceOperationNameKey is visible to other code handling the same
                // request. The finally block removes it on success and on failure alike.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberDirectorySearch";
                // The format string puts Environment.NewLine before and after the heading text, so
                // each operation starts its own block in the debug log.
                _logger.Debug("{0}In 'GetMemberDirectorySearch' Service Operation{0}=============================", Environment.NewLine);

                // The version check runs before the request is read. If it throws, no request
                // content is parsed and the exception goes to whichever catch clause matches its
                // type.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectorySearch");

                // The manager is resolved from the same literal operation name that the context
                // item and the version check use. Renaming the operation means changing every copy
                // of that literal in this method and in the UriTemplate together, or the route,
                // the logs and the lookup fall out of step.
                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetMemberDirectorySearch");
                _logger.Trace("Reading request content..");

                // The body is taken from the raw WCF request message as text rather than from a
                // typed binding, so the same text can be logged first and then deserialized.
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logging happens before deserialization, so the raw request reaches the logger
                // even when the text then fails to deserialize.
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // GetSourceFormatting chooses the source format from the request Content-Type
                // header, so the same input shape can be posted in any format that helper
                // recognizes. A deserialization failure is caught by the clauses below.
                GetMemberDirectorySearchInput entity = requestContent.ToBusinessEntity<GetMemberDirectorySearchInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // A new state manager is obtained for this call and is the only state object
                // passed to DoProcess. It is saved only after processing and serialization both
                // succeed.
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectorySearch.DoProcess()..and serialize the response");

			    // DoProcess receives the state manager and the deserialized entity. Only the
			    // Serialize method of its result is used here.
			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                // Serialization to the output format happens before Save. An object that cannot be
                // serialized therefore leaves the state unsaved and surfaces as an exception
                // instead of a response.
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMemberDirectorySearch.DoProcess()..Trying to save to session (if any)..");
                // Save is skipped whenever any earlier step throws, because control jumps straight
                // to a catch clause.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Elapsed milliseconds are divided by 1000.0, a double, to give seconds with a
                // fraction, so 1250 ms becomes 1.25. Dividing by the integer 1000 would use long
                // division and truncate that to 1.
                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                // Business failures are logged at debug level, with the exception's ShortMessage
                // appended to text that names the operation.
                var errMsg = string.Format("Exception occured while executing GetMemberDirectorySearch service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                // The caller gets status 400 with error code PersonifyError and only ShortMessage
                // as the text, not the prefixed errMsg; the original exception is kept as the
                // inner exception. Throwing a DataServiceException lets the data service runtime
                // turn it into an error response with that status code.
                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                // Runtime failures are logged at error level and use Message rather than
                // ShortMessage.
                var errMsg = string.Format("Runtime exception occured while executing GetMemberDirectorySearch service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                // Unlike the business case, the message sent back here is the full errMsg, so the
                // caller sees both the operation name and the error text, under code
                // PersonifyRuntimeError with status 400.
                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                // The general Exception clause must stay last. In C#, a catch for a base type
                // placed before a catch for a derived type makes the later clause unreachable,
                // which is a compile error.
                var errMsg = string.Format("Runtime exception occured while executing GetMemberDirectorySearch service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                // Other exceptions are converted by ExceptionManager.CreateDataServiceException
                // rather than built here, so their status code and error code come from that
                // helper.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     // The finally runs after a return and after each rethrow, so the
                     // operation-name item does not outlive the call even when a catch clause
                     // throws.
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as GetMemberDirectorySearch, but every literal name and the deserialized
        /// type refer to GetMemberDirectoryStructure. The manager resolved below handles a
        /// different operation, while timing and error handling stay identical.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberDirectoryStructure", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberDirectoryStructure(string GetMemberDirectoryStructureInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                // The value stored here has to match the literal passed to the version check and
                // the factory lookup below, so that logs and lookups agree on which operation ran.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberDirectoryStructure";
                _logger.Debug("{0}In 'GetMemberDirectoryStructure' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberDirectoryStructure");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetMemberDirectoryStructure");
                _logger.Trace("Reading request content..");

                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // GetMemberDirectoryStructureInput is the target type. A body shaped for another
                // operation is still deserialized against this type, and any resulting failure is
                // caught below.
                GetMemberDirectoryStructureInput entity = requestContent.ToBusinessEntity<GetMemberDirectoryStructureInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberDirectoryStructure.DoProcess()..and serialize the response");

			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMemberDirectoryStructure.DoProcess()..Trying to save to session (if any)..");
                // The state manager is saved only once the response text exists.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetMemberDirectoryStructure service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                // As in every business-failure clause in this class, status 400 carries only the
                // short message, with the original exception attached as inner.
                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMemberDirectoryStructure service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMemberDirectoryStructure service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Repeats the shared pipeline for GetMembershipOrderPreview, with
        /// GetMembershipOrderPreviewInput as the entity type and the same three-level exception
        /// mapping.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMembershipOrderPreview", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMembershipOrderPreview(string GetMembershipOrderPreviewInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMembershipOrderPreview";
                _logger.Debug("{0}In 'GetMembershipOrderPreview' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMembershipOrderPreview");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetMembershipOrderPreview");
                _logger.Trace("Reading request content..");

                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetMembershipOrderPreviewInput entity = requestContent.ToBusinessEntity<GetMembershipOrderPreviewInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                // The state manager comes from the factory on each call and is saved after
                // serialization below, never before DoProcess returns.
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMembershipOrderPreview.DoProcess()..and serialize the response");

			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMembershipOrderPreview.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // Example: a call that takes 80 ms reports 80 / 1000.0 = 0.08 seconds.
                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetMembershipOrderPreview service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMembershipOrderPreview service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                // The runtime-failure text includes the operation name, so a client can tell from
                // the message alone which operation failed.
                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMembershipOrderPreview service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Shared pipeline for GetMemberSubProducts. The route, the context item, the version-check
        /// name, the factory key and the log texts all repeat the same literal.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMemberSubProducts", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMemberSubProducts(string GetMemberSubProductsInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberSubProducts";
                _logger.Debug("{0}In 'GetMemberSubProducts' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMemberSubProducts");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetMemberSubProducts");
                _logger.Trace("Reading request content..");

                // The raw message text is the single source for both the log entry and the entity,
                // so what is logged is exactly what gets deserialized.
                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                GetMemberSubProductsInput entity = requestContent.ToBusinessEntity<GetMemberSubProductsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMemberSubProducts.DoProcess()..and serialize the response");

			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMemberSubProducts.DoProcess()..Trying to save to session (if any)..");
                // Control reaches this point only if DoProcess and Serialize both returned
                // normally.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetMemberSubProducts service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMemberSubProducts service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                // Status 400 and code PersonifyRuntimeError are fixed here, whatever the runtime
                // failure was.
                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMemberSubProducts service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Runs the shared pipeline for GetMetadata with the general GeneralBlankInput type instead
        /// of an operation-specific one. The request body is still read, logged and deserialized
        /// like any other.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetMetadata", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetMetadata(string GeneralBlankInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMetadata";
                _logger.Debug("{0}In 'GetMetadata' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetMetadata");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetMetadata");
                _logger.Trace("Reading request content..");

                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The content type still selects the source format even for this general input
                // type, so a body whose format does not match the header fails here.
                GeneralBlankInput entity = requestContent.ToBusinessEntity<GeneralBlankInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetMetadata.DoProcess()..and serialize the response");

			    // DoProcess receives the GeneralBlankInput entity; what it returns depends
			    // entirely on the manager resolved for GetMetadata.
			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetMetadata.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetMetadata service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMetadata service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetMetadata service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                // Same conversion as the other operations, so unexpected failures in GetMetadata
                // are reported in the same shape as everywhere else in this class.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Shared pipeline for GetNavigationBar. Its entity type is NavigationBarInput, whose name,
        /// unlike most input types here, is not the operation name plus Input.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetNavigationBar", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetNavigationBar(string NavigationBarInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetNavigationBar";
                _logger.Debug("{0}In 'GetNavigationBar' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetNavigationBar");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetNavigationBar");
                _logger.Trace("Reading request content..");

                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // Deserialization target is NavigationBarInput; the format again follows the
                // request Content-Type.
                NavigationBarInput entity = requestContent.ToBusinessEntity<NavigationBarInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetNavigationBar.DoProcess()..and serialize the response");

			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetNavigationBar.DoProcess()..Trying to save to session (if any)..");
                // The state is saved after the navigation result has been serialized, matching the
                // order used by every other operation.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetNavigationBar service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetNavigationBar service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetNavigationBar service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                // Any exception that is neither a BusinessException nor a RuntimeException ends up
                // here and is converted by the shared helper.
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// The last operation follows the same pipeline, with GetOnlineReportGenerateUrlInput as
        /// the entity type. Whatever DoProcess returns is serialized with GetOutputFormat like the
        /// rest.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "GetOnlineReportGenerateUrl", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string GetOnlineReportGenerateUrl(string GetOnlineReportGenerateUrlInput)
        {
            try
            {
                var sw = new Stopwatch();

                sw.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetOnlineReportGenerateUrl";
                _logger.Debug("{0}In 'GetOnlineReportGenerateUrl' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetOnlineReportGenerateUrl");

                IServiceOperationManager serviceOp = PersonifyServiceOperationFactory
                                                       .GetServiceOpManagerInstance("GetOnlineReportGenerateUrl");
                _logger.Trace("Reading request content..");

                string requestContent = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestContent);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The input entity is built from the raw text using the source format picked from
                // the request Content-Type.
                GetOnlineReportGenerateUrlInput entity = requestContent.ToBusinessEntity<GetOnlineReportGenerateUrlInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");
                var stateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute GetOnlineReportGenerateUrl.DoProcess()..and serialize the response");

			    var retObject = serviceOp.DoProcess(stateMgr, entity);
                string response = retObject.Serialize(GetOutputFormat());

                _logger.Trace("Executed GetOnlineReportGenerateUrl.DoProcess()..Trying to save to session (if any)..");
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The returned string is whatever ReturnResponseForServiceOperations produces from
                // the serialized text and the elapsed seconds.
                return ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException exOp)
            {
                var errMsg = string.Format("Exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", exOp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(errMsg, exOp);

                // The short message from the business failure is the only text the caller
                // receives, with status 400 and code PersonifyError.
                throw new DataServiceException(400, "PersonifyError", exOp.ShortMessage, "US-EN", exOp);
            }
            catch (RuntimeException exR)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", exR.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, exR);

                throw new DataServiceException(400, "PersonifyRuntimeError", errMsg, "US-EN", exR);
            }
            catch (Exception ex)
            {
                var errMsg = string.Format("Runtime exception occured while executing GetOnlineReportGenerateUrl service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(errMsg, ex);

                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                     // Removing the key here leaves the request's item store without an operation
                     // name once this method finishes, whether it returned or threw.
                     HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
