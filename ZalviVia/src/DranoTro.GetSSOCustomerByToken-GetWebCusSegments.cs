/*
 * Exposes seven POST service operations on a WCF Data Services class, and each runs the same
 * pipeline. It records the operation name in HttpContext.Current.Items, checks the API floor
 * version and fetches a manager from PersonifyServiceOperationFactory by name. It then reads and
 * logs the raw request message, deserializes it into a typed input entity by content type, and
 * runs DoProcess with a fresh state manager. The result is serialized with GetOutputFormat(),
 * state is saved, and the text is returned through ReturnResponseForServiceOperations with the
 * elapsed seconds. Failures are logged and rethrown as DataServiceException, and the Items entry
 * is removed in finally on every path.
 */
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.Logging;
using Personify.Persistence;
using System;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Personify.DataServices.Serialization;
namespace ZalviVia
{
	public partial class DranoTro : DataService<Personify.DataServices.EF.Model.Base.DataModel.PersonifyEntitiesBase>
	{	
		/// <summary>
		/// Maps POST GetSSOCustomerByToken to this method; with Bare body style the message is not
		/// wrapped, and the operation builds a GetSSOCustomerByTokenInput entity from the raw
		/// request message.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetSSOCustomerByToken", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetSSOCustomerByToken (string GetSSOCustomerByTokenInput)
		{
			// Starts empty and is overwritten only on the success path; none of the catch blocks
			// read it.
			string response = string.Empty;

			try
			{
				// The timer starts before any other work, so the reported duration covers the
				// version check, factory lookup, deserialization, processing, serialization and
				// Save.
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                // Stores the current operation name for this request so code deeper in the call
                // chain can read it; the finally block removes it again.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetSSOCustomerByToken";
				_logger.Debug("{0}In 'GetSSOCustomerByToken' Service Operation{0}=============================", Environment.NewLine);
				// The version check runs before the request is read or logged, so if it throws,
				// the catch blocks report the failure and no request text is logged.
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetSSOCustomerByToken", Utils.ServiceNameType.RegularAPIService);
							
				// The factory key is a literal that has to stay in step with the same name used
				// for the Items entry, the logs and the error messages in this method, since each
				// is written out separately.
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetSSOCustomerByToken");
								
				_logger.Trace("Reading request content..");
                // The body comes from the current WCF request message turned into text, so it may
                // be XML or JSON; this one string is both logged and deserialized.
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				// GetSourceFormatting turns the request Content-Type into a source format, and the
				// type argument fixes the entity shape expected; if this throws, no state manager
				// is created.
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<GetSSOCustomerByTokenInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				// A new state manager is created for every call, so nothing passes between
				// requests through this instance.
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetSSOCustomerByToken.DoProcess()..and serialize the response");
				// The output format comes from GetOutputFormat(), chosen separately from the
				// request's content type that governed deserialization.
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetSSOCustomerByToken.DoProcess()..Trying to save to session (if any)..");
				// Save comes after DoProcess and Serialize, so if either of them throws, Save is
				// skipped.
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// ElapsedMilliseconds is a long, and dividing by 1000.0 gives a double in seconds:
				// 1234 ms becomes 1.234, where integer division by 1000 would give 1.
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                // Business failures are logged at Debug level and reach the client as status 400
                // with error code "PersonifyError" and only the ShortMessage text.
                String businessErrorMessage = String.Format("Exception occured while executing GetSSOCustomerByToken service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetSSOCustomerByToken service operation: {0}", e.Message);				
				// Runtime failures are logged at Error level, and the client gets status 400 with
				// code "PersonifyRuntimeError" and the prefixed message that includes e.Message.
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetSSOCustomerByToken service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				// For any other exception, the status and error code are decided by
				// ExceptionManager.CreateDataServiceException, not by this method.
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                // Runs on success and on every rethrow, so the operation name never stays in Items
                // after this method exits.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetStoredProcedureDataJSON, which deserializes into StoredProcedureRequest,
		/// the same input type as GetStoredProcedureDataXML; in this code the two differ only in
		/// the name strings passed to the factory, logs and Items.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetStoredProcedureDataJSON", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetStoredProcedureDataJSON (string StoredProcedureRequest)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetStoredProcedureDataJSON";
				_logger.Debug("{0}In 'GetStoredProcedureDataJSON' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetStoredProcedureDataJSON", Utils.ServiceNameType.RegularAPIService);
							
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetStoredProcedureDataJSON");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				// A body that does not fit the StoredProcedureRequest shape fails here, before
				// BocStateFactory is called, and the error is handled by the catch blocks below.
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<StoredProcedureRequest>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetStoredProcedureDataJSON.DoProcess()..and serialize the response");
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetStoredProcedureDataJSON.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetStoredProcedureDataJSON service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				// The client sees only ShortMessage, while the full exception is attached as the
				// inner exception and "US-EN" is passed as the message language tag.
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetStoredProcedureDataJSON service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetStoredProcedureDataJSON service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetStoredProcedureDataXML; apart from the name strings this wrapper matches
		/// GetStoredProcedureDataJSON, so the response format is again chosen by GetOutputFormat()
		/// and not by this operation's name.
		/// </summary>
		[SingleResultAttribute]
		[WebInvoke(Method = "POST", UriTemplate = "GetStoredProcedureDataXML", BodyStyle = WebMessageBodyStyle.Bare)]
			public string GetStoredProcedureDataXML (string StoredProcedureRequest)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetStoredProcedureDataXML";
				_logger.Debug("{0}In 'GetStoredProcedureDataXML' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetStoredProcedureDataXML", Utils.ServiceNameType.RegularAPIService);
							
				// The manager is obtained before the body is read, so if the factory throws, the
				// request is never logged.
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetStoredProcedureDataXML");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<StoredProcedureRequest>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetStoredProcedureDataXML.DoProcess()..and serialize the response");
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetStoredProcedureDataXML.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				// Dividing by 1000.0 converts to fractional seconds: for example, 250 ms is
				// reported as 0.25.
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetStoredProcedureDataXML service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetStoredProcedureDataXML service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetStoredProcedureDataXML service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetSubgroupRoster, which deserializes the body into SubgroupRosterInput and
		/// keeps the same read, process, serialize and save order.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetSubgroupRoster", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetSubgroupRoster (string SubgroupRosterInput)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                // HttpContext.Items is scoped to one HTTP request, so concurrent calls to
                // different operations each see their own name under
                // PersonifyServiceOperationNameKey.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetSubgroupRoster";
				_logger.Debug("{0}In 'GetSubgroupRoster' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetSubgroupRoster", Utils.ServiceNameType.RegularAPIService);
							
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetSubgroupRoster");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				// The request is logged before deserialization, so a body that cannot be parsed is
				// still recorded before the failure is thrown.
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<SubgroupRosterInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetSubgroupRoster.DoProcess()..and serialize the response");
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetSubgroupRoster.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetSubgroupRoster service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetSubgroupRoster service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetSubgroupRoster service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetTributeCardInfo, which deserializes the body into OrderAndLineNumbers; the
		/// rest of the flow matches the other operations.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetTributeCardInfo", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetTributeCardInfo (string OrderAndLineNumbers)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetTributeCardInfo";
				_logger.Debug("{0}In 'GetTributeCardInfo' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetTributeCardInfo", Utils.ServiceNameType.RegularAPIService);
							
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetTributeCardInfo");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<OrderAndLineNumbers>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetTributeCardInfo.DoProcess()..and serialize the response");
				// The state manager passed to DoProcess is the same instance saved on the next
				// line, so any state the manager records there is what Save receives.
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetTributeCardInfo.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetTributeCardInfo service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetTributeCardInfo service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetTributeCardInfo service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				// Exceptions that are neither BusinessException nor RuntimeException are logged
				// with the same runtime wording, but ExceptionManager converts them, so their
				// status is not fixed at 400 here.
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetUpSell, which deserializes into GetProductsByIDInput while the manager is
		/// looked up under the name GetUpSell.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetUpSell", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetUpSell (string GetProductsByIDInput)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                // Because the name is set first, the version check, factory lookup and processing
                // all run while it is present in Items.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetUpSell";
				_logger.Debug("{0}In 'GetUpSell' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetUpSell", Utils.ServiceNameType.RegularAPIService);
							
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetUpSell");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<GetProductsByIDInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetUpSell.DoProcess()..and serialize the response");
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetUpSell.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetUpSell service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				// The arguments are status code, error code, message, message language tag and
				// inner exception; the client-facing text is ShortMessage, not the longer logged
				// string.
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetUpSell service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetUpSell service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
        
		/// <summary>
		/// Maps POST GetWebCusSegments, which deserializes into WebCusSegControlsInput and follows
		/// the same pipeline as the operations above.
		/// </summary>
		[WebInvoke(Method = "POST", UriTemplate = "GetWebCusSegments", BodyStyle = WebMessageBodyStyle.Bare)]
		[SingleResultAttribute]
			public string GetWebCusSegments (string WebCusSegControlsInput)
		{
			string response = string.Empty;

			try
			{
				Stopwatch codeTimer = new Stopwatch();
					
				codeTimer.Start();
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetWebCusSegments";
				_logger.Debug("{0}In 'GetWebCusSegments' Service Operation{0}=============================", Environment.NewLine);
				Utils.CheckAPIFloorVersion(this. ModelAssemblyName, "GetWebCusSegments", Utils.ServiceNameType.RegularAPIService);
							
				IServiceOperationManager serviceOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetWebCusSegments");
								
				_logger.Trace("Reading request content..");
                string xmlOrJsonFromConsumer = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
				this.LogServiceOperationRequest(xmlOrJsonFromConsumer);				
				
				_logger.Trace("Trying to deserialize the entity sent..");
				var inputEntity = xmlOrJsonFromConsumer.ToBusinessEntity<WebCusSegControlsInput>(GetSourceFormatting(HttpContext.Current.Request.ContentType));
				_logger.Trace("Deserialization done..Getting StateMgr ready..");
				
				var stateMgr = BocStateFactory.GetNewInstance();
				_logger.Trace("StateMgr is ready..Trying to execute GetWebCusSegments.DoProcess()..and serialize the response");
				// Serialize is called on whatever DoProcess returns, and the resulting text goes
				// with the timing to ReturnResponseForServiceOperations, whose return value is
				// what this operation gives back.
				response = serviceOpMgr.DoProcess(stateMgr, inputEntity).Serialize(GetOutputFormat());
				_logger.Trace("Executed GetWebCusSegments.DoProcess()..Trying to save to session (if any)..");
				stateMgr.Save();				
				_logger.Trace("Saved to session..returning the xml/json back to consumer");
				return ReturnResponseForServiceOperations(response,codeTimer.ElapsedMilliseconds/1000.0);
			}
			catch (BusinessException businessError)
			{
                String businessErrorMessage = String.Format("Exception occured while executing GetWebCusSegments service operation: {0}", businessError.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(businessErrorMessage, businessError);
				throw new DataServiceException(400, "PersonifyError", businessError.ShortMessage, "US-EN", businessError);
			}
			catch (RuntimeException e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetWebCusSegments service operation: {0}", e.Message);				
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw new DataServiceException(400, "PersonifyRuntimeError", runtimeErrorMessage, "US-EN",e);
			}
			catch (Exception e)
			{
                String runtimeErrorMessage = String.Format("Runtime exception occured while executing GetWebCusSegments service operation: {0}", e.Message);
				_loggerRequestResponseServiceOperations.ErrorException(runtimeErrorMessage, e);
				throw ExceptionManager.CreateDataServiceException(e);
			}
            finally 
            {
                // Because this sits in finally, the entry is cleared even when a catch block
                // rethrows, before the exception leaves the method.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
		}
	}
    
}
