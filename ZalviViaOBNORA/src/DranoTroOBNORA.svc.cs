/*
 * Exposes HTTP operations on a WCF data service over the OBNORA entity model. Three operations
 * send downloadable content to the caller, one stores the raw request body as cart workflow data,
 * and four deserialize a posted input entity, run it through a business manager and return the
 * serialized result. Every operation writes its name into the current HTTP context's Items under
 * an operation-name key at the start and removes it in finally, so code it calls can read the
 * active operation only while that operation runs. Workers are fetched from a factory by a name
 * string. The download and upload workers are then called through reflection on a method looked up
 * by name, while the entity operations call DoProcess with a new state object and save that state
 * afterwards. Every operation maps failures the same way: business and runtime exceptions become
 * HTTP 400 errors, and anything else goes through a shared exception manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Services;
using System.Linq;
using System.ServiceModel.Web;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using System.ServiceModel;
using System.Reflection;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;
using Personify.DataServices.Serialization; 
using System.ServiceModel.Activation;
using Personify.DataServices.Common.Helpers;
using System.Transactions;
using System.Diagnostics;
using System.Web;
using Factories = Personify.DataServices.Common.Factories;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        /// <summary>
        /// GET operation whose query supplies a resource type, a file name and an extra path
        /// segment, each wrapped in single quotes. The worker's string result is handed to
        /// Utils.SendFileToClient as application/octet-stream, and the method returns either the
        /// requested file name or a not-found text.
        /// </summary>
        [WebGet(UriTemplate = "downloadResourceType='{downloadResourceType}'&fileName='{fileName}'&additionalPathExtesion='{additionalPathExtension}'", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string FileDownload(string downloadResourceType, string fileName, string additionalPathExtension)
        {
            // Declared outside the try so it exists before the worker is called; it ends up
            // holding whatever the reflected Download call returns.
            var fileContents = string.Empty;
            try
            {
                // Measures the whole operation for the trace line at the end; the elapsed time is
                // only read when tracing is enabled.
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Set before any worker runs so code reached during this call can tell which
                // operation is active; the finally block removes it again on both success and
                // failure.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "FileDownload";

                // The worker is resolved by name at runtime and Download is found by reflection.
                // If no public method of that name exists, GetMethod returns null and the Invoke
                // call fails with an exception that the last catch handles.
                object downloadObj = Factories.PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadFile");
                MethodInfo methodInfo = downloadObj.GetType().GetMethod("Download");

                _logger.Debug("In FileDownload. DownloadResourceType: {0}, File Name: {1}, AdditionalPathExtension: {2}", downloadResourceType, fileName, additionalPathExtension);
                // The order here, three request values followed by ModelAssemblyName, must match
                // the Download method's parameters exactly or Invoke throws.
                object[] inputParams = new object[] { downloadResourceType, fileName, additionalPathExtension, ModelAssemblyName };

                // Invoke wraps any exception thrown inside the worker in
                // TargetInvocationException, so such failures are handled by the final catch
                // clause rather than the business or runtime ones.
                fileContents = (string)methodInfo.Invoke(downloadObj, inputParams);

                //This flushes the file down to the browser.
                Utils.SendFileToClient(fileContents, "application/octet-stream");

                // The return value reports the outcome. Null or empty contents give the text "File
                // not found"; otherwise the requested name is returned, e.g. fileName "a.pdf" with
                // non-empty contents returns "a.pdf".
                var fileName1 = string.IsNullOrEmpty(fileContents) ? "File not found" : fileName;
                // Checked first so the response filter and the time arithmetic run only when the
                // trace will actually be written.
                if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
                {
                    // The placeholders are out of argument order: {0} is the newline, {1} the
                    // filtered response and {2} the seconds. Dividing by 1000.0 turns e.g. 1530 ms
                    // into 1.53 s.
                    _loggerRequestResponseServiceOperations.Trace("{0}Took {2} s. Serialized Response Content: {1}", 
                        Environment.NewLine,
                        new SOLogFilter().FilterServiceOperationResponse(fileName1),
                        watch.ElapsedMilliseconds / 1000.0);
                }

                return fileName1;
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                // Business failures are logged only at debug level, and only the exception's short
                // message is sent to the client.
                var message = string.Format("Exception occured while executing FileDownload service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                // Status 400 with the "PersonifyError" code lets the client tell business errors
                // apart from the "PersonifyRuntimeError" code used below.
                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                // Runtime failures are logged as errors and returned as 400 with the full
                // formatted message, which embeds the exception text.
                var message = string.Format("Runtime exception occured while executing FileDownload service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);
                
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                // Any other exception is converted by the shared exception manager instead of
                // being given a fixed 400 status.
                var message = string.Format("Runtime exception occured while executing FileDownload service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);
                
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);             
            }
            finally
            {
                // Runs on the return path and on every rethrow, clearing the name set at the top.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// GET operation taking an icsid. The worker builds text from that id, which is written
        /// straight into the HTTP response as a UTF-8 plain-text attachment named after the id with
        /// an .ics suffix.
        /// </summary>
        [SingleResult]
        [WebGet(UriTemplate = "icsid={icsid}", BodyStyle = WebMessageBodyStyle.Bare)]
        public string ICSFileDownload(string icsid)
        {
            // The operation's own return value stays empty on success; the content reaches the
            // caller through the raw response below.
            string returnValue = "";
            try
            {
                // Same operation-name bookkeeping as FileDownload. This operation has no stopwatch
                // and writes no trace line.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ICSFileDownload";

                // GenerateICSFile is looked up by reflection and receives the id as its only
                // argument, so the one-element array must match that signature.
                object downloadObj = Factories.PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadICSFile");
                MethodInfo methodInfo = downloadObj.GetType().GetMethod("GenerateICSFile");
                object[] inputParams = new object[] { icsid };
                var fileContents =  (string)methodInfo.Invoke(downloadObj, inputParams);
        
                //This flushes the file down to the browser.

                HttpApplication app = System.Web.HttpContext.Current.ApplicationInstance;
                // The response is taken from the current application instance and written to
                // directly, bypassing the data service's own serialization of the return value.
                var response = app.Response;
                response.ContentType = "text/plain";
                response.ContentEncoding = Encoding.UTF8;
                // Clear discards any output already buffered so that only the generated text
                // follows the attachment header.
                response.Clear();
                // Example: icsid 42 produces the header attachment; filename="42.ics", which tells
                // the browser to save the body as a file of that name.
                String header = String.Format("attachment; filename=\"{0}\"", icsid+".ics");
                response.AddHeader("Content-Disposition", header);

                response.Output.Write(fileContents);
                // CompleteRequest makes ASP.NET skip the remaining pipeline events and jump to
                // EndRequest once the text has been written.
                app.CompleteRequest();

                return returnValue;
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                // These handlers mirror FileDownload's, with messages that name the operation
                // FileICSDownload.
                var message = string.Format("Exception occured while executing FileICSDownload service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing FileICSDownload service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing FileICSDownload service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);

                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }


        /// <summary>
        /// POST operation whose body describes a resource type, a folder, an optional list of files
        /// with aliases and a compression level. The worker's string result is sent as
        /// application/zip and also returned.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "DownloadFolder", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string DownloadFolder(string downloadFolderInput)
        {
            // Unlike FileDownload, nothing is declared outside the try, since every value is used
            // only on the success path.
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Publishes the operation name for code reached during this call; the finally
                // block removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DownloadFolder";

                // The worker is found by the name "DownloadZippedFolder", but its method is looked
                // up as "Download", the same method name used by FileDownload's worker.
                var downloadObj = Factories.PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadZippedFolder");
                var methodInfo = downloadObj.GetType().GetMethod("Download");

                //create source formatting
                var contentType = HttpContext.Current.Request.ContentType;
                // The request's content type selects the format used to deserialize the body, so
                // the same operation accepts any format GetSourceFormatting recognises.
                SourceFormatEnum sourceFormat = GetSourceFormatting(contentType);

                //get contents of client request
                var requestString = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // The input is built from the raw message text, not from the method parameter.
                var downloadFolderParams = requestString.ToBusinessEntity<DownloadFolderInput>(sourceFormat);

                _logger.Debug("DownloadFolder. DownloadResourceType: {0}, Folder Name: {1}, CompressionLevel: {2}",
                    downloadFolderParams.DownloadResourceType, downloadFolderParams.FolderName, downloadFolderParams.CompressionLevel);

                //create the request dictionary
                Dictionary<string, string> dictFiles = new Dictionary<string, string>();
                // A null file list leaves the dictionary empty, and the worker still receives it.
                if (downloadFolderParams.FileNames != null)
                {
                    _logger.Debug("Files to download:");

                    // The dictionary is keyed by file name, so a repeated name keeps the alias of
                    // its last occurrence instead of throwing. A null file name makes the indexer
                    // throw ArgumentNullException.
                    foreach (var f in downloadFolderParams.FileNames)
                    {
                        _logger.Debug("File name:{0}; File alias: {1}", f.FileName, f.FileAlias);
                        dictFiles[f.FileName] = f.FileAlias;
                    }
                }

                //Compression level is an integer contained within [0, 9]
                int compressionLevel = Math.Min(9, Math.Max(0, downloadFolderParams.CompressionLevel ?? 0));
                // The clamp maps null to 0, 12 to 9, -3 to 0, and leaves 5 unchanged. The
                // comparison is against the nullable original, so a null level counts as changed
                // and logs an update from an empty value to 0, while 5 logs nothing.
                if (compressionLevel != downloadFolderParams.CompressionLevel)
                {
                    _logger.Debug("CompressionLevel automatically updated from {0} to {1}", downloadFolderParams.CompressionLevel, compressionLevel);    
                }

                //make the service call
                var methodInputParams = new object[] { downloadFolderParams.DownloadResourceType, downloadFolderParams.FolderName, dictFiles, compressionLevel };
                // Arguments go in the order resource type, folder name, file dictionary, clamped
                // level; they must line up with the worker's Download parameters.
                var downloadFilePath = (string)methodInfo.Invoke(downloadObj, methodInputParams);

                //This flushes the file down to the browser.
                Utils.SendFileToClient(downloadFilePath, "application/zip");

                // Same trace pattern as FileDownload, but it filters and logs the worker's result
                // string instead of a file name.
                if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
                {
                    _loggerRequestResponseServiceOperations.Trace("{0}Took {2} s. Serialized Response Content: {1}",
                        Environment.NewLine,
                        new SOLogFilter().FilterServiceOperationResponse(downloadFilePath),
                        watch.ElapsedMilliseconds / 1000.0);
                }

                // The same string handed to SendFileToClient is also the operation's return value.
                return downloadFilePath;
            
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                // These handlers map errors exactly as in FileDownload, with messages naming
                // DownloadFolder.
                var message = string.Format("Exception occured while executing DownloadFolder service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing DownloadFolder service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing DownloadFolder service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);

                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }



        /// <summary>
        /// POST operation that stores the raw request body as workflow data for one shopping cart
        /// item. The item id comes from the URL and must parse as a long. On success the text
        /// "True" is passed through ReturnResponseForServiceOperations.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "shoppingCartItemId='{shoppingCartItemId}'", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string SaveCartWorkflowData(string shoppingCartItemId)
        {
            // Becomes true only after Upload returns; every failure path throws instead of
            // returning false.
            bool returnValue = false;
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCartWorkflowData";

                long cartItemId;
                // Example: "123" parses, while "12a" or an empty string raises a runtime exception
                // here. Because it is thrown directly rather than through reflection, the runtime
                // catch below turns it into a 400.
                if (!long.TryParse(shoppingCartItemId, out cartItemId))
                {
                    throw new Personify.DataServices.Common.Exceptions.RuntimeException("Invalid value found for ShoppingCartItemId to SaveCartWorkflowData");
                }

                // The body is read as bytes rather than text. A null or zero-length result is
                // rejected before any worker is created.
                var wfData = OperationContext.Current.RequestContext.RequestMessage.ToByteArray();
                if (wfData == null || (wfData != null && wfData.Length == 0))
                {
                    throw new Personify.DataServices.Common.Exceptions.RuntimeException("Invalid Input to SaveCartWorkflowData");
                }

                object saveMgr = Factories.PersonifyServiceOperationFactory.GetServiceOpClassInstance("AddUpdateCartWorkflowData");
                // Two empty strings fill Upload's first two parameters, followed by the parsed id
                // and the body bytes; the order must match that method.
                object[] inputParams = new object[] { string.Empty, string.Empty, cartItemId, wfData };
                var methodInfo = saveMgr.GetType().GetMethod("Upload");
                // Upload's return value, if any, is ignored; reaching the next line means the save
                // completed without an exception.
                methodInfo.Invoke(saveMgr, inputParams);

                returnValue = true;
                // bool.ToString gives "True", which is handed on together with the elapsed
                // seconds.
                return ReturnResponseForServiceOperations(returnValue.ToString(), watch.ElapsedMilliseconds / 1000.0);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                // Business failures from validation or the worker are reported with their short
                // message and debug-level logging only.
                var message = string.Format("Exception occured while executing SaveCartWorkflowData service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing SaveCartWorkflowData service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing SaveCartWorkflowData service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);

                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);
            }
            finally
            {
                // Clears the operation name whichever path leaves the try.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }



        // AddCommitteeMembers
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "AddCommitteeMembers", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddCommitteeMembers(string AddCommitteeMembersInput)
        {
            // Entry point for the POST whose body is an AddCommitteeMembersInput. The same
            // sequence recurs in the three operations below it: floor-version check, manager
            // lookup, read and log the body, deserialize, process, save state, return.
            string businessObjectSerialized = string.Empty;
            
            try
            {
                // Timing starts before the version check, so the reported seconds include every
                // later step.
                Stopwatch watch = new Stopwatch();
                watch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddCommitteeMembers";

                _logger.Debug("{0}In 'AddCommitteeMembers' Service Operation{0}=============================", Environment.NewLine);

                // Runs before the manager is created or the body is read; if it throws, no work
                // has been done and the runtime or general handler reports the error.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddCommitteeMembers");

                // Unlike the download operations, the manager is fetched through
                // GetServiceOpManagerInstance and called directly, not through reflection.
                var manager = Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddCommitteeMembers");

                _logger.Trace("Reading request content..");

                // The body is read once as text; that same string is logged and then deserialized,
                // so the log shows exactly what was parsed.
                var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestMessage);
   
                _logger.Trace("Trying to deserialize the entity sent..");

                // The content type of the current HTTP request selects the deserialization format,
                // as in DownloadFolder.
                var entity = requestMessage.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.AddCommitteeMembersInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // A fresh state object is created per call and passed into DoProcess, so nothing
                // is carried over from earlier requests through it.
                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute AddCommitteeMembers.DoProcess()..and serialize the response");
                // The manager's result is serialized in the format returned by GetOutputFormat. If
                // DoProcess or Serialize throws, the Save below is skipped.
                businessObjectSerialized = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed AddCommitteeMembers.DoProcess()..Trying to save to session (if any)..");
                // Saving comes after serialization, so state is persisted only when a response is
                // ready to be returned.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // The serialized text and the elapsed seconds go to the shared response helper,
                // which produces the operation's result.
                return ReturnResponseForServiceOperations(businessObjectSerialized, watch.ElapsedMilliseconds / 1000.0);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                var message = string.Format("Exception occured while executing AddCommitteeMembers service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                // Only ShortMessage reaches the client here, while the full exception is kept in
                // the debug log.
                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing AddCommitteeMembers service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing AddCommitteeMembers service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);
                
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);             
            }
            finally
            {
             	// Removes the name set at the top regardless of the outcome.
             	HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        // AddCustomerCreditCard
        [WebInvoke(Method = "POST", UriTemplate = "AddCustomerCreditCard", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddCustomerCreditCard(string CustomerCreditCardInput)
        {
            // Same pipeline as AddCommitteeMembers, but the manager is resolved under
            // "AddCustomerCreditCard" and the body is deserialized as a CustomerCreditCardInput.
            string businessObjectSerialized = string.Empty;
            
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddCustomerCreditCard";

                _logger.Debug("{0}In 'AddCustomerCreditCard' Service Operation{0}=============================", Environment.NewLine);

                // The operation name passed here must match the one used for the manager lookup
                // and in the log messages.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddCustomerCreditCard");

                var manager = Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddCustomerCreditCard");

                _logger.Trace("Reading request content..");

                var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestMessage);
   
                _logger.Trace("Trying to deserialize the entity sent..");

                // The body is deserialized as a CustomerCreditCardInput; the method parameter is
                // not used for the input.
                var entity = requestMessage.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.CustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute AddCustomerCreditCard.DoProcess()..and serialize the response");
                // The credit card input goes through DoProcess with the new state object before
                // anything is saved.
                businessObjectSerialized = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed AddCustomerCreditCard.DoProcess()..Trying to save to session (if any)..");
                // Skipped when DoProcess or serialization throws, so no state is saved for a
                // failed call.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                return ReturnResponseForServiceOperations(businessObjectSerialized, watch.ElapsedMilliseconds / 1000.0);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                var message = string.Format("Exception occured while executing AddCustomerCreditCard service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                // Business errors go out as 400 with the short message; runtime and other errors
                // are logged at error level instead.
                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing AddCustomerCreditCard service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing AddCustomerCreditCard service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);
                
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);             
            }
            finally
            {
             	// Clears the operation name on every exit from the try.
             	HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline again, deserializing the body as an AddListOfProductsToCartInput and
        /// resolving its manager under "AddListOfProductsToCart".
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "AddListOfProductsToCart", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddListOfProductsToCart(string AddListOfProductsToCartInput)
        {
            string businessObjectSerialized = string.Empty;
            
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddListOfProductsToCart";

                _logger.Debug("{0}In 'AddListOfProductsToCart' Service Operation{0}=============================", Environment.NewLine);

                // Checked before the manager or the body is touched, as in the other entity
                // operations.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddListOfProductsToCart");

                var manager = Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddListOfProductsToCart");

                _logger.Trace("Reading request content..");

                var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                // Logs the raw request text before deserialization, so a body that fails to parse
                // is still recorded.
                LogServiceOperationRequest(requestMessage);
   
                _logger.Trace("Trying to deserialize the entity sent..");

                var entity = requestMessage.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.AddListOfProductsToCartInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute AddListOfProductsToCart.DoProcess()..and serialize the response");
                // The whole list input is processed in one DoProcess call and serialized as a
                // single result.
                businessObjectSerialized = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed AddListOfProductsToCart.DoProcess()..Trying to save to session (if any)..");
                // State is saved only after the list has been processed and serialized without
                // error.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                return ReturnResponseForServiceOperations(businessObjectSerialized, watch.ElapsedMilliseconds / 1000.0);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                var message = string.Format("Exception occured while executing AddListOfProductsToCart service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing AddListOfProductsToCart service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                // The runtime message sent to the client includes the operation name and the
                // exception text.
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing AddListOfProductsToCart service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);
                
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);             
            }
            finally
            {
             	// Runs after success and after every rethrow above.
             	HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        // AddMemberApplicationContact
        [WebInvoke(Method = "POST", UriTemplate = "AddMemberApplicationContact", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddMemberApplicationContact(string AddMemberApplicationContactInput)
        {
            // Last operation using the same pipeline; the body is deserialized as an
            // AddMemberApplicationContactInput and its manager is resolved under
            // "AddMemberApplicationContact".
            string businessObjectSerialized = string.Empty;
            
            try
            {
                Stopwatch watch = new Stopwatch();
                watch.Start();

                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddMemberApplicationContact";

                _logger.Debug("{0}In 'AddMemberApplicationContact' Service Operation{0}=============================", Environment.NewLine);

                // The version check is keyed by this operation's name and the model assembly name.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddMemberApplicationContact");

                var manager = Factories.PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddMemberApplicationContact");

                _logger.Trace("Reading request content..");

                var requestMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                LogServiceOperationRequest(requestMessage);
   
                _logger.Trace("Trying to deserialize the entity sent..");

                // The deserialization format follows the request content type, as in the
                // operations above.
                var entity = requestMessage.ToBusinessEntity<Personify.DataServices.EF.Model.OBNORA.DataModel.AddMemberApplicationContactInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var stateMgr = BocStateFactory.GetNewInstance();
                _logger.Trace("StateMgr is ready..Trying to execute AddMemberApplicationContact.DoProcess()..and serialize the response");
                // Processing and serialization happen in one expression, so a failure in either
                // leaves businessObjectSerialized empty and skips the save.
                businessObjectSerialized = manager.DoProcess(stateMgr, entity).Serialize(GetOutputFormat());

                _logger.Trace("Executed AddMemberApplicationContact.DoProcess()..Trying to save to session (if any)..");
                // Persists whatever DoProcess recorded in the state object for this call.
                stateMgr.Save();

                _logger.Trace("Saved to session..returning the xml/json back to consumer");
                
                // Returns through the same helper as the other entity operations, with the elapsed
                // seconds for logging.
                return ReturnResponseForServiceOperations(businessObjectSerialized, watch.ElapsedMilliseconds / 1000.0);
            }
            catch (Personify.DataServices.Common.Exceptions.BusinessException pExp)
            {
                var message = string.Format("Exception occured while executing AddMemberApplicationContact service operation: {0}", pExp.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, pExp);

                throw new DataServiceException(400, "PersonifyError", pExp.ShortMessage, "US-EN", pExp);
            }
            catch (Personify.DataServices.Common.Exceptions.RuntimeException rexp)
            {
                var message = string.Format("Runtime exception occured while executing AddMemberApplicationContact service operation: {0}", rexp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, rexp);

                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", rexp);
            }
            catch (Exception exp)
            {
                var message = string.Format("Runtime exception occured while executing AddMemberApplicationContact service operation: {0}", exp.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exp);
                
                // Exceptions other than business or runtime ones are left to the exception manager
                // to convert.
                throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exp);             
            }
            finally
            {
             	// Clears the operation name so it does not remain in the request's Items after
             	// this operation.
             	HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
    }
}
