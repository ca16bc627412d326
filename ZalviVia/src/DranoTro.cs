/*
 * Exposes web endpoints on a data service built over an entity model: file, calendar and
 * zipped-folder downloads, an upload of cart workflow data, and four model operations that each
 * hand a deserialized input to a manager. Each operation first stores its own name in the
 * request's HttpContext.Items under a shared key, and a finally block removes that key whether the
 * call returns or throws. The download and upload operations find a worker object through the
 * service-operation factory and call one of its methods by name through reflection. Each operation
 * maps failures the same way: business and runtime exceptions become 400 DataServiceException
 * responses, and any other exception is passed to ExceptionManager.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;
using Personify;
using Personify.DataServices.Common.Constants;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Personify.Persistence;
using System.ServiceModel.Web;
using System.Linq;

#endregion


namespace ZalviVia
{
    public partial class DranoTro : DataService<Personify.DataServices.EF.Model.Base.DataModel.PersonifyEntitiesBase>
    {
        #region Common Service Operations

        /// <summary>
        /// Resolves a file through the "DownloadFile" worker and streams it to the client as
        /// application/octet-stream. It returns the requested file name, or "File not found" when
        /// the worker gives back a null or empty path.
        /// </summary>
        [WebGet(UriTemplate = "downloadResourceType='{downloadResourceType}'&fileName='{fileName}'&additionalPathExtesion='{additionalPathExtension}'", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string FileDownload(string downloadResourceType, string fileName, string additionalPathExtension)
        {
            try
            {
                // The stopwatch only feeds the trace line below, which reports the elapsed time in
                // seconds.
                var sw = new Stopwatch();
                sw.Start();
                // Stores the operation name for the rest of this request; the finally block
                // removes the same key.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "FileDownload";
                // The worker is created by name, and its "Download" method is found by name. If
                // GetMethod finds nothing it returns null, and the Invoke call then throws, which
                // lands in the general catch.
                object FDClassInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadFile");
                var FDMethodInfo = FDClassInstance.GetType().GetMethod("Download");

                _logger.Debug("In FileDownload. DownloadResourceType: {0}, File Name: {1}, AdditionalPathExtension: {2}", downloadResourceType, fileName, additionalPathExtension);
                // The order of these values must match the parameter order of the worker's
                // Download method, because reflection binds them by position. ModelAssemblyName is
                // added after the three values that come from the URI.
                object[] parameters = { downloadResourceType, fileName, additionalPathExtension, ModelAssemblyName };
                // MethodInfo.Invoke wraps an exception thrown inside the worker in a
                // TargetInvocationException, so such failures reach the general Exception handler
                // and not the typed handlers.
                var strResult = (string)FDMethodInfo.Invoke(FDClassInstance, parameters);

                var mimeType = "application/octet-stream";
                // Sends the file found at the worker's returned path in the response, before this
                // method computes its own return value.
                Utils.SendFileToClient(strResult, mimeType);
                // The return value carries only a status text or the file name, never the file
                // content.
                var returnValue = string.IsNullOrEmpty(strResult) ? "File not found" : fileName;

                // Builds the trace entry only when trace logging is on, so the response filter is
                // not run otherwise. Seconds come from milliseconds divided by 1000.0, for example
                // 2500 ms is logged as 2.5.
                if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
                    _loggerRequestResponseServiceOperations.Trace("{0}Took {2} s. Serialized Response Content: {1}", System.Environment.NewLine, new SOLogFilter().FilterServiceOperationResponse(returnValue), sw.ElapsedMilliseconds / 1000.0);

                return returnValue;
            }
            catch (BusinessException businessException)
            {
                // A business exception is logged at debug level, and only its ShortMessage is sent
                // back to the caller.
                var message = string.Format("Exception occured while executing FileDownload service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                // Converts the business error into an HTTP 400 data service error, keeping the
                // original exception as the inner exception.
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                // Runtime exceptions are logged at error level, and the whole composed message,
                // including the operation name, goes to the caller.
                var message = string.Format("Runtime exception occured while executing FileDownload service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                // Every other exception is logged and then turned into a data service error by
                // ExceptionManager, which decides the status.
                var message = string.Format("Runtime exception occured while executing FileDownload service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Runs on success and on every rethrow, so the operation name never stays in Items
                // after this call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Builds calendar text for the given id through the "DownloadICSFile" worker and writes it
        /// straight to the HTTP response as a UTF-8 text attachment.
        /// </summary>
        [WebGet(UriTemplate = "icsid={icsid}", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string ICSFileDownload(string icsid)
        {
            try
            {
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ICSFileDownload";
                object ICSClassInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadICSFile");
                var icsMethodInfo = ICSClassInstance.GetType().GetMethod("GenerateICSFile");
                object[] parameters = { icsid };
                // The worker returns the whole calendar as one string, which becomes the body of
                // the attachment.
                var res = (string)icsMethodInfo.Invoke(ICSClassInstance, parameters);

                var httpContext = HttpContext.Current.ApplicationInstance;
                var httpResponse = httpContext.Response;
                // The content type and encoding are set first; Clear then drops anything already
                // buffered, so only the calendar text is sent.
                httpResponse.ContentType = "text/plain";
                httpResponse.ContentEncoding = System.Text.Encoding.UTF8;
                httpResponse.Clear();
                // The file name is the raw id with ".ics" added, so icsid 42 gives filename
                // "42.ics" in the Content-Disposition header.
                var disposition = string.Format("attachment; filename=\"{0}\"", icsid + ".ics");
                httpResponse.AddHeader("Content-Disposition", disposition);
                httpResponse.Output.Write(res);
                // CompleteRequest tells ASP.NET to skip the rest of the request pipeline once the
                // calendar text has been written.
                httpContext.CompleteRequest();
                // The empty string is only the operation's formal result; the response content is
                // the text written above.
                return "";
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing FileICSDownload service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing FileICSDownload service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing FileICSDownload service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        // Operation to download a folder
        // To access the operation use the following path
        // ~/DranoTro.svc/DownloadFolder

        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "DownloadFolder", BodyStyle = WebMessageBodyStyle.Bare)]
        public string DownloadFolder(string downloadFolderInput)
        {
            // Reads a DownloadFolderInput from the raw request body, builds a map of file names to
            // aliases, limits the compression level to 0–9, and streams the zip built by the
            // "DownloadZippedFolder" worker. The parameter is not read; the body is taken from the
            // request message.
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "DownloadFolder";
                var FolderClassInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("DownloadZippedFolder");
                var methodInfo = FolderClassInstance.GetType().GetMethod("Download");

                // The request's Content-Type decides how the body is deserialized.
                var contentType = HttpContext.Current.Request.ContentType;
                var inputSourceFormat = GetSourceFormatting(contentType);

                // The body is read from the current WCF request message as text, so one endpoint
                // serves every input format GetSourceFormatting recognises.
                string inputXML = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                var inputValues = inputXML.ToBusinessEntity<DownloadFolderInput>(inputSourceFormat);

                _logger.Debug("DownloadFolder. DownloadResourceType: {0}, Folder Name: {1}, CompressionLevel: {2}", inputValues.DownloadResourceType, inputValues.FolderName, inputValues.CompressionLevel);

                // The map goes from each file name to its alias and is passed to the worker as it
                // is.
                var downloadFileNames = new Dictionary<string, string>();

                // With no FileNames list the worker receives an empty map.
                if (inputValues.FileNames != null)
                {
                    _logger.Debug("Files to download:");
                    foreach (var downloadFileName in inputValues.FileNames)
                    {
                        _logger.Debug("File name:{0}; File alias: {1}",
                                     downloadFileName.FileName, downloadFileName.FileAlias);
                        // The indexer is used instead of Add, so a repeated file name does not
                        // throw; the last alias given for it wins. A null file name still throws
                        // when used as a key.
                        downloadFileNames[downloadFileName.FileName] = downloadFileName.FileAlias;
                    }
                }

                // Limits the level to the range 0–9, and a missing level counts as 0. For example,
                // 12 becomes 9, -3 becomes 0 and 5 stays 5.
                var compressionLevel = Math.Min(9,
                                                Math.Max(0,
                                                            inputValues.CompressionLevel.GetValueOrDefault()));

                // The comparison is against the nullable input, so a missing level (null vs 0) is
                // logged as a change, and so is any value outside 0–9.
                if (compressionLevel != inputValues.CompressionLevel)
                {
                    _logger.Debug("CompressionLevel automatically updated from {0} to {1}", inputValues.CompressionLevel, compressionLevel);
                }

                // Parameter: DownloadResourceType, DownloadFolderName, List of file names
                // returns the full physical path of the downloaded folder

                object[] parameters = { inputValues.DownloadResourceType, inputValues.FolderName, downloadFileNames, compressionLevel };
                // The worker builds the zip and returns its full physical path.
                var returnValue = (string)methodInfo.Invoke(FolderClassInstance, parameters);
                // Streams the zip found at that path to the client with the application/zip
                // content type.
                Utils.SendFileToClient(returnValue, "application/zip");

                if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
                    _loggerRequestResponseServiceOperations.Trace("{0}Took {2} s. Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterServiceOperationResponse(returnValue), sw.ElapsedMilliseconds / 1000.0);

                // The physical path itself is the operation's result, and it is also what the
                // trace line above filters and logs.
                return returnValue;
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing DownloadFolder service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing DownloadFolder service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing DownloadFolder service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Stores the raw request body as workflow data for one shopping cart item through the
        /// "AddUpdateCartWorkflowData" worker, and returns "True" wrapped by the shared response
        /// helper.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "shoppingCartItemId='{shoppingCartItemId}'", BodyStyle = WebMessageBodyStyle.Bare)]
        public string SaveCartWorkflowData(string shoppingCartItemId)
        {
            // Becomes true only after the worker's Upload call returns without throwing.
            var IsSuccessful = false;
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCartWorkflowData";

                long itemID=0;

                // The id must parse as a 64-bit integer: "123" gives 123, while "abc" or "" fails.
                if (!Int64.TryParse(shoppingCartItemId, out itemID))
                {
                    // This RuntimeException is thrown inside the try, so the RuntimeException
                    // handler below catches it and returns a 400 whose message includes this text.
                    throw new RuntimeException("Invalid value found for ShoppingCartItemId to SaveCartWorkflowData");
                }

                // The body is read as raw bytes, not as text, and these bytes are what the worker
                // receives.
                byte[] inputXMLData = OperationContext.Current.RequestContext.RequestMessage.ToByteArray();

                // A null or zero-length body is rejected before the worker is created.
                if (inputXMLData == null || (inputXMLData != null && inputXMLData.Length == 0))
                {
                    throw new RuntimeException("Invalid Input to SaveCartWorkflowData");
                }

                object addUpdateCartWorkflowDataClassInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("AddUpdateCartWorkflowData");

                // Positional arguments for Upload: two empty strings, then the parsed item id and
                // the body bytes. Their order must match that method's signature.
                object[] parameters = { "", "", itemID, inputXMLData };

                var methodInfo = addUpdateCartWorkflowDataClassInstance.GetType().GetMethod("Upload");
                // Upload's return value, if any, is discarded; only the absence of an exception
                // counts as success.
                methodInfo.Invoke(addUpdateCartWorkflowDataClassInstance, parameters);

                IsSuccessful = true;
                // bool.ToString gives "True" here, and the helper receives that text together with
                // the elapsed seconds.
                var returnValue = ReturnResponseForServiceOperations(IsSuccessful.ToString(), sw.ElapsedMilliseconds / 1000.0);
                return returnValue;
            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing SaveCartWorkflowData service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing SaveCartWorkflowData service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing SaveCartWorkflowData service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        #endregion Common Service Operations

        #region Model Service Operations

        /// <summary>
        /// Runs the "AddCommitteeMembers" manager, using the request body deserialized as
        /// AddCommitteeMembersInput. The string parameter is not read, because the body comes from
        /// the WCF request message. The steps run in a fixed order: version check, manager lookup,
        /// read and log the body, deserialize, run with a new state manager, save the state, and
        /// format the response.
        /// </summary>
        [SingleResult, WebInvoke(Method = "POST", UriTemplate = "AddCommitteeMembers", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddCommitteeMembers(string AddCommitteeMembersInput)
        {
            var response = string.Empty;
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddCommitteeMembers";
                _logger.Debug("{0}In 'AddCommitteeMembers' Service Operation{0}=============================", Environment.NewLine);

                // Checks the operation against the model assembly's API floor version before any
                // input is read, so a call that fails this check never reaches the manager.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddCommitteeMembers", Utils.ServiceNameType.SOAPIName);

                // The manager is looked up by operation name, so the string must match the name
                // the factory knows.
                IServiceOperationManager AddCommitteeMembersMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddCommitteeMembers");
                _logger.Trace("Reading request content..");

                // The body is read as text because both deserialization and request logging use
                // it.
                var inputXML = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                // Logs the raw request text through the shared request-logging helper.
                LogServiceOperationRequest(inputXML);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The input's format (for example XML or JSON) follows the request's Content-Type
                // header.
                var inputValues = inputXML.ToBusinessEntity<AddCommitteeMembersInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                // Each call gets a new state manager; DoProcess works with it, and Save is called
                // only afterwards.
                var newBOCStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute AddCommitteeMembers.DoProcess()..and serialize the response");
                // The manager's result is serialized in the format chosen by GetOutputFormat, so
                // the response format can differ from the request format.
                response = AddCommitteeMembersMgr.DoProcess(newBOCStateMgr, inputValues).Serialize(GetOutputFormat());
                _logger.Trace("Executed AddCommitteeMembers.DoProcess()..Trying to save to session (if any)..");

                // Save runs only when DoProcess returned normally; if processing throws, this
                // state is never saved.
                newBOCStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                // The response helper receives the serialized text and the elapsed time in
                // seconds.
                var returnValue = ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
                return returnValue;

            }
            catch (BusinessException businessException)
            {
                // Business exceptions from the version check, the deserialization or the manager
                // all end up here and become a 400 with their short message.
                var message = string.Format("Exception occured while executing AddCommitteeMembers service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                // A runtime error is logged at error level, and the composed message is sent in
                // the 400 response.
                var message = string.Format("Runtime exception occured while executing AddCommitteeMembers service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing AddCommitteeMembers service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Removes the operation name whether the call succeeded or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

        }

        /// <summary>
        /// Follows the same order of steps as AddCommitteeMembers, but uses the
        /// "AddCustomerCreditCard" manager and deserializes the body as CustomerCreditCardInput.
        /// The string parameter is not read.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "AddCustomerCreditCard", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddCustomerCreditCard(string CustomerCreditCardInput)
        {
            var response = string.Empty;
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddCustomerCreditCard";
                _logger.Debug("{0}In 'AddCustomerCreditCard' Service Operation{0}=============================", Environment.NewLine);

                // The version check uses this operation's own name, so each operation can have its
                // own floor version.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddCustomerCreditCard", Utils.ServiceNameType.SOAPIName);

                IServiceOperationManager AddCustomerCreditCardMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddCustomerCreditCard");
                _logger.Trace("Reading request content..");

                var inputXML = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(inputXML);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized as CustomerCreditCardInput, using the format given by
                // Content-Type.
                var inputValues = inputXML.ToBusinessEntity<CustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var newBOCStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute AddCustomerCreditCard.DoProcess()..and serialize the response");
                // The response is serialized before Save is called, so it reflects the result of
                // DoProcess and not the saved state.
                response = AddCustomerCreditCardMgr.DoProcess(newBOCStateMgr, inputValues).Serialize(GetOutputFormat());
                _logger.Trace("Executed AddCustomerCreditCard.DoProcess()..Trying to save to session (if any)..");

                // Save is reached only after DoProcess and serialization both succeed.
                newBOCStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                var returnValue = ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
                return returnValue;

            }
            catch (BusinessException businessException)
            {
                // Only ShortMessage goes to the client, while the log message uses this
                // operation's name.
                var message = string.Format("Exception occured while executing AddCustomerCreditCard service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing AddCustomerCreditCard service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing AddCustomerCreditCard service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Removes the operation-name key from Items.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

        }

        /// <summary>
        /// Follows the same order of steps as AddCommitteeMembers, using the
        /// "AddListOfProductsToCart" manager and an AddListOfProductsToCartInput read from the
        /// request body. The string parameter is not read.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "AddListOfProductsToCart", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddListOfProductsToCart(string AddListOfProductsToCartInput)
        {
            var response = string.Empty;
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddListOfProductsToCart";
                _logger.Debug("{0}In 'AddListOfProductsToCart' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddListOfProductsToCart", Utils.ServiceNameType.SOAPIName);

                IServiceOperationManager AddListOfProductsToCartMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddListOfProductsToCart");
                _logger.Trace("Reading request content..");

                var inputXML = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(inputXML);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The whole product list arrives as one AddListOfProductsToCartInput, and the
                // manager handles all of it in one DoProcess call.
                var inputValues = inputXML.ToBusinessEntity<AddListOfProductsToCartInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var newBOCStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute AddListOfProductsToCart.DoProcess()..and serialize the response");
                response = AddListOfProductsToCartMgr.DoProcess(newBOCStateMgr, inputValues).Serialize(GetOutputFormat());
                _logger.Trace("Executed AddListOfProductsToCart.DoProcess()..Trying to save to session (if any)..");

                // State changes made while adding the products are saved only once DoProcess has
                // returned.
                newBOCStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                var returnValue = ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
                return returnValue;

            }
            catch (BusinessException businessException)
            {
                // A business failure for any product in the list ends the whole call with a 400.
                var message = string.Format("Exception occured while executing AddListOfProductsToCart service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing AddListOfProductsToCart service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                var message = string.Format("Runtime exception occured while executing AddListOfProductsToCart service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

        }

        /// <summary>
        /// Follows the same order of steps as AddCommitteeMembers, using the
        /// "AddNewCardToCustomerSavedCreditCardsList" manager and a NewCustomerCreditCardInput read
        /// from the request body. The string parameter is not read.
        /// </summary>
        [SingleResult]
        [WebInvoke(Method = "POST", UriTemplate = "AddNewCardToCustomerSavedCreditCardsList", BodyStyle = WebMessageBodyStyle.Bare)]
        public string AddNewCardToCustomerSavedCreditCardsList(string NewCustomerCreditCardInput)
        {
            var response = string.Empty;
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddNewCardToCustomerSavedCreditCardsList";
                _logger.Debug("{0}In 'AddNewCardToCustomerSavedCreditCardsList' Service Operation{0}=============================", Environment.NewLine);

                Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddNewCardToCustomerSavedCreditCardsList", Utils.ServiceNameType.SOAPIName);

                IServiceOperationManager AddNewCardToCustomerSavedCreditCardsListMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddNewCardToCustomerSavedCreditCardsList");
                _logger.Trace("Reading request content..");

                var inputXML = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                LogServiceOperationRequest(inputXML);

                _logger.Trace("Trying to deserialize the entity sent..");
                // The body is deserialized as NewCustomerCreditCardInput and not as the
                // CustomerCreditCardInput that AddCustomerCreditCard uses.
                var inputValues = inputXML.ToBusinessEntity<NewCustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
                _logger.Trace("Deserialization done..Getting StateMgr ready..");

                var newBOCStateMgr = BocStateFactory.GetNewInstance();

                _logger.Trace("StateMgr is ready..Trying to execute AddNewCardToCustomerSavedCreditCardsList.DoProcess()..and serialize the response");
                response = AddNewCardToCustomerSavedCreditCardsListMgr.DoProcess(newBOCStateMgr, inputValues).Serialize(GetOutputFormat());
                _logger.Trace("Executed AddNewCardToCustomerSavedCreditCardsList.DoProcess()..Trying to save to session (if any)..");

                // Saves the new state manager after processing; it is skipped if DoProcess or
                // serialization throws.
                newBOCStateMgr.Save();
                _logger.Trace("Saved to session..returning the xml/json back to consumer");

                var returnValue = ReturnResponseForServiceOperations(response, sw.ElapsedMilliseconds / 1000.0);
                return returnValue;

            }
            catch (BusinessException businessException)
            {
                var message = string.Format("Exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", businessException.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, businessException);
                throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
            }
            catch (RuntimeException runtimeException)
            {
                var message = string.Format("Runtime exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", runtimeException.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, runtimeException);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", runtimeException);
            }
            catch (Exception exception)
            {
                // Unexpected failures are logged with the operation name and then converted by
                // ExceptionManager.
                var message = string.Format("Runtime exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", exception.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                throw ExceptionManager.CreateDataServiceException(exception);
            }
            finally
            {
                // Removes the operation name set at the start of the call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

        }
        #endregion Model Service Operations
    }
}
