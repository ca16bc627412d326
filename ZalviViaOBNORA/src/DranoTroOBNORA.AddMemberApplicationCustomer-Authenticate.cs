/*
 * Exposes seven POST service operations on the partial DranoTroOBNORA data service, and every one
 * runs the same pipeline. It records the operation name in the per-request HttpContext items,
 * checks the API floor version, fetches a service-operation manager by name, then reads and logs
 * the raw request message. The message is deserialized into an operation-specific input type, with
 * the format chosen from the request content type, and passed to DoProcess with a fresh state
 * manager. The result is serialized in the output format, the state manager is saved, and the
 * response is returned with the elapsed time in seconds. Business and Personify runtime exceptions
 * become HTTP 400 DataServiceExceptions with distinct error codes, other exceptions are converted
 * by ExceptionManager, and a finally block clears the operation-name item on every exit. The
 * operations differ only in their name string and input type, so a change to the pipeline has to
 * be repeated in each method.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel.Web;
using Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.Common.Factories;
using System.ServiceModel;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Serialization;
using System.Web;
using Personify.DataServices.Common.Helpers;
using Personify.Persistence;
using Personify.Logging;
using System.Data.Entity;
using System.ServiceModel.Activation;

namespace ZalviVia.OBNORA
{
    #region Service class

    public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
    {
        #region Service Operations

        /// <summary>
        /// Bare body style means neither the request body nor the returned string is wrapped in an
        /// element named after the operation. The URI template is the same literal that is used
        /// below for the items entry, the version check, the factory lookup and the log text.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddMemberApplicationCustomer", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddMemberApplicationCustomer(string AddMemberApplicationCustomerInput)
        {
            // Only assigned from the serialized DoProcess result. The success path always passes
            // through that assignment before returning, and every failure path throws instead of
            // returning this value.
            var serializedOutput = string.Empty;
            try
            {
                // The inner try maps exceptions to DataServiceException, while the outer try
                // exists only for its finally. That way the operation-name item is removed even
                // when a catch block rethrows.
                try
                {
                    // Started before the version check and deserialization, so the reported time
                    // covers the whole pipeline up to the response call, not only DoProcess.
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    // Puts the operation name into the per-request items dictionary, so code
                    // called later in this request can read which operation is running. The outer
                    // finally removes it again.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddMemberApplicationCustomer";
	                _logger.Debug("{0}In 'AddMemberApplicationCustomer' Service Operation{0}=============================", Environment.NewLine);

					// Called before the request is read, so anything it throws goes through the
					// same catch mapping as any other failure.
					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddMemberApplicationCustomer", Utils.ServiceNameType.OBNORA);
					// The manager is looked up by the operation-name string. Renaming the
					// operation means changing this literal together with the URI template and
					// every other occurrence in the method.
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddMemberApplicationCustomer");

					_logger.Trace("Reading request content..");
					// The body is taken from the current WCF request message rather than from the
					// string parameter. The same text is then logged and deserialized.
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					// The request Content-Type selects the source formatting, and the generic
					// argument fixes the type this operation's body is read into.
					var serviceInput = serviceOpInput.ToBusinessEntity<AddMemberApplicationCustomerInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					// A new state manager for each call. It is handed to DoProcess and saved
					// afterwards, and no other method here holds on to it.
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddMemberApplicationCustomer.DoProcess()..and serialize the response");
					// Processing and serialization share one expression. If either throws,
					// serializedOutput stays empty and the Save below is skipped.
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddMemberApplicationCustomer.DoProcess()..Trying to save to session (if any)..");
					// Save runs only after DoProcess and serialization have both succeeded. If
					// Save throws, the serialized text is dropped and the exception is handled by
					// the catch blocks.
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					// ElapsedMilliseconds is a long, but dividing by the double 1000.00 keeps the
					// fraction, so 1537 ms is passed as 1.537 seconds rather than 1.
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    // Business exceptions are logged at debug level, and only their ShortMessage
                    // goes into both the log text and the client message.
                    var errorMessage = string.Format("Exception occured while executing AddMemberApplicationCustomer service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    // Status 400 with error code PersonifyError. "US-EN" is passed as the message
                    // language tag, and the original exception becomes the inner exception.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationCustomer service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    // Unlike the business branch, the client receives the full formatted text,
                    // including the prefix and operation name, under the PersonifyRuntimeError
                    // code.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationCustomer service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    // Every other exception is logged at error level and converted by
                    // ExceptionManager, which decides the status code for these cases. This clause
                    // must stay last, because C# rejects a catch placed after one for its base
                    // type.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Runs after a catch block has thrown or after the return value is computed, so
                // the item never outlives this call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Same pipeline as above. The name AddMemberApplicationSignature is used for the URI, the
        /// items entry, the version check, the factory lookup and the log messages.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddMemberApplicationSignature", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddMemberApplicationSignature(string AddMemberApplicationSignatureInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddMemberApplicationSignature";
	                _logger.Debug("{0}In 'AddMemberApplicationSignature' Service Operation{0}=============================", Environment.NewLine);

					// The version check receives this operation's name and the OBNORA service
					// type, and runs before any input is read.
					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddMemberApplicationSignature", Utils.ServiceNameType.OBNORA);
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddMemberApplicationSignature");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					// Reads the body into AddMemberApplicationSignatureInput. An exception here
					// occurs before a state manager exists, so that path has nothing to save.
					var serviceInput = serviceOpInput.ToBusinessEntity<AddMemberApplicationSignatureInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddMemberApplicationSignature.DoProcess()..and serialize the response");
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddMemberApplicationSignature.DoProcess()..Trying to save to session (if any)..");
					// Saving after serialization means no response goes back to the client unless
					// this save completes.
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing AddMemberApplicationSignature service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    // Sends ShortMessage rather than errorMessage, so the prefix built above
                    // appears only in the log.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationSignature service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationSignature service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Third copy of the pipeline, for AddMemberApplicationUnion, with
        /// AddMemberApplicationUnionInput as the deserialized type.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddMemberApplicationUnion", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddMemberApplicationUnion(string AddMemberApplicationUnionInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    // Set before the version check and the factory call, so both already run with
                    // the operation name present in the request items.
                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddMemberApplicationUnion";
	                _logger.Debug("{0}In 'AddMemberApplicationUnion' Service Operation{0}=============================", Environment.NewLine);

					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddMemberApplicationUnion", Utils.ServiceNameType.OBNORA);
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddMemberApplicationUnion");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					// Logged before deserialization, so a body that cannot be converted has still
					// been passed to the request log.
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceInput = serviceOpInput.ToBusinessEntity<AddMemberApplicationUnionInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddMemberApplicationUnion.DoProcess()..and serialize the response");
					// GetOutputFormat takes no argument here, unlike GetSourceFormatting, which
					// depends on the request content type. Input and output formats are therefore
					// chosen separately.
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddMemberApplicationUnion.DoProcess()..Trying to save to session (if any)..");
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing AddMemberApplicationUnion service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationUnion service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    // Passes errorMessage rather than rex.Message, so the client text starts with
                    // the runtime-exception prefix and the operation name.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddMemberApplicationUnion service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// The operation name is AddNewCardToCustomerSavedCreditCardsList, but the parameter and
        /// input type are NewCustomerCreditCardInput. Name and type are therefore renamed
        /// independently.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddNewCardToCustomerSavedCreditCardsList", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddNewCardToCustomerSavedCreditCardsList(string NewCustomerCreditCardInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddNewCardToCustomerSavedCreditCardsList";
	                _logger.Debug("{0}In 'AddNewCardToCustomerSavedCreditCardsList' Service Operation{0}=============================", Environment.NewLine);

					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddNewCardToCustomerSavedCreditCardsList", Utils.ServiceNameType.OBNORA);
					// Looks up the manager by the full operation name, which must match the
					// literal used in the URI template and the items entry above.
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddNewCardToCustomerSavedCreditCardsList");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					// Only the generic type argument ties this operation to its input shape. The
					// string parameter plays no part in deserialization.
					var serviceInput = serviceOpInput.ToBusinessEntity<NewCustomerCreditCardInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddNewCardToCustomerSavedCreditCardsList.DoProcess()..and serialize the response");
					// DoProcess receives the new state manager and the deserialized card input,
					// and its return value is serialized directly without being kept.
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddNewCardToCustomerSavedCreditCardsList.DoProcess()..Trying to save to session (if any)..");
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    // Same 400 mapping with the PersonifyRuntimeError code as the other
                    // operations, so clients can tell runtime failures apart from PersonifyError
                    // business failures.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddNewCardToCustomerSavedCreditCardsList service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Pipeline copy for AddShoppingCartItemAndQuestionnaire, deserializing into
        /// AddShoppingCartItemAndQuestionnaireInput.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddShoppingCartItemAndQuestionnaire", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddShoppingCartItemAndQuestionnaire(string AddShoppingCartItemAndQuestionnaireInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddShoppingCartItemAndQuestionnaire";
	                _logger.Debug("{0}In 'AddShoppingCartItemAndQuestionnaire' Service Operation{0}=============================", Environment.NewLine);

					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddShoppingCartItemAndQuestionnaire", Utils.ServiceNameType.OBNORA);
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddShoppingCartItemAndQuestionnaire");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceInput = serviceOpInput.ToBusinessEntity<AddShoppingCartItemAndQuestionnaireInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					// The state manager is created only after deserialization has succeeded.
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddShoppingCartItemAndQuestionnaire.DoProcess()..and serialize the response");
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddShoppingCartItemAndQuestionnaire.DoProcess()..Trying to save to session (if any)..");
					// A failure here throws after serializedOutput has been assigned, but that
					// value is never returned.
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddShoppingCartItemAndQuestionnaire service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    // ExceptionManager builds the DataServiceException for anything that is
                    // neither a BusinessException nor a Personify RuntimeException.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Pipeline copy for AddUpdateSocialEngagementData, deserializing into
        /// AddUpdateSocialEngagementDataInput.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "AddUpdateSocialEngagementData", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string AddUpdateSocialEngagementData(string AddUpdateSocialEngagementDataInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "AddUpdateSocialEngagementData";
	                _logger.Debug("{0}In 'AddUpdateSocialEngagementData' Service Operation{0}=============================", Environment.NewLine);

					Utils.CheckAPIFloorVersion(ModelAssemblyName, "AddUpdateSocialEngagementData", Utils.ServiceNameType.OBNORA);
					// Obtained after the version check, so the factory is not consulted when that
					// check throws.
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("AddUpdateSocialEngagementData");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					var serviceInput = serviceOpInput.ToBusinessEntity<AddUpdateSocialEngagementDataInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute AddUpdateSocialEngagementData.DoProcess()..and serialize the response");
					// The one line that differs in behaviour between operations is which manager
					// runs DoProcess, and that is chosen by the name passed to the factory.
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed AddUpdateSocialEngagementData.DoProcess()..Trying to save to session (if any)..");
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing AddUpdateSocialEngagementData service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    // A business failure is reported with status 400 even though it is logged only
                    // at debug level.
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddUpdateSocialEngagementData service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing AddUpdateSocialEngagementData service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    // Also catches exceptions thrown by the factory, deserialization or Save,
                    // since the whole pipeline sits inside this try.
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        /// <summary>
        /// Authenticate runs the same pipeline with GeneralBlankInput as its input type. The body
        /// is still read, logged and deserialized as in the other operations.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "Authenticate", BodyStyle = WebMessageBodyStyle.Bare)]
        [SingleResult]
        public string Authenticate(string GeneralBlankInput)
        {
            var serializedOutput = string.Empty;
            try
            {
                try
                {
                    var stopWatch = new System.Diagnostics.Stopwatch();
                    stopWatch.Start();

                    HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Authenticate";
	                _logger.Debug("{0}In 'Authenticate' Service Operation{0}=============================", Environment.NewLine);

					// The version check runs for Authenticate as for every other operation, before
					// the request body is touched.
					Utils.CheckAPIFloorVersion(ModelAssemblyName, "Authenticate", Utils.ServiceNameType.OBNORA);
					var oServiceOpManager = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("Authenticate");

					_logger.Trace("Reading request content..");
					string serviceOpInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
					LogServiceOperationRequest(serviceOpInput);

					_logger.Trace("Trying to deserialize the entity sent..");
					// Deserializes into GeneralBlankInput, using the content-type-based formatting
					// shared by all operations here.
					var serviceInput = serviceOpInput.ToBusinessEntity<GeneralBlankInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization done..Getting StateMgr ready..");
					var stateMgr = BocStateFactory.GetNewInstance();

					_logger.Trace("StateMgr is ready..Trying to execute Authenticate.DoProcess()..and serialize the response");
					serializedOutput = oServiceOpManager.DoProcess(stateMgr, serviceInput).Serialize(GetOutputFormat());
		 
					_logger.Trace("Executed Authenticate.DoProcess()..Trying to save to session (if any)..");
					// The state manager is saved after Authenticate's DoProcess, just as in the
					// other operations.
					stateMgr.Save();
					_logger.Trace("Saved to session..returning the xml/json back to consumer");
					// Elapsed seconds are measured from the stopwatch start to this point, so the
					// ReturnResponseForServiceOperations call itself is not included.
					return ReturnResponseForServiceOperations(serializedOutput, (stopWatch.ElapsedMilliseconds / 1000.00));
                }
                catch (BusinessException bex)
                {
                    var errorMessage = string.Format("Exception occured while executing Authenticate service operation: {0}", bex.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(errorMessage, bex);
                    throw new DataServiceException(400, "PersonifyError", bex.ShortMessage, "US-EN", bex);
                }
                catch (Personify.DataServices.Common.Exceptions.RuntimeException rex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing Authenticate service operation: {0}", rex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, rex);
                    // The client gets the formatted message with the Authenticate prefix under the
                    // PersonifyRuntimeError code.
                    throw new DataServiceException(400, "PersonifyRuntimeError", errorMessage, "US-EN", rex);
                }
                catch (Exception ex)
                {
                    var errorMessage = string.Format("Runtime exception occured while executing Authenticate service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(errorMessage, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);
                }
            }
            finally
            {
                // Clears the operation name on every exit from Authenticate.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }
        #endregion
    }
    #endregion
}
