/*
 * Exposes seven POST service operations on the data service. Each reads the raw request body,
 * turns it into a typed input entity and hands it to an operation manager picked by a string key.
 * Every method keeps the same order: tag the current HTTP request with the operation name, run the
 * API floor version check and resolve the manager. It then reads and logs the body, deserializes
 * it by the request content type, creates a fresh state provider, runs DoProcess and serializes
 * its result, saves the state provider, and wraps the output with the elapsed seconds. Failures
 * are logged and rethrown as DataServiceException, and the operation-name tag is removed from the
 * request items in finally.
 */
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Personify.Persistence;
using System;
using System.Data.Services;
using System.Data.Services.Common;
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Linq;

namespace ZalviVia
{
    public partial class DranoTro : DataService<Personify.DataServices.EF.Model.Base.DataModel.PersonifyEntitiesBase>
    {
//DON'T MODIFY/DELETE ANY COMMENTS/CODE ABOVE THIS LINE

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//PayOrder - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "PayOrder", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String PayOrder(String PayOrderInput)
	{
		// Declared outside the try, but only the success path assigns and reads it; none of the
		// catch blocks use it.
		var output = String.Empty;

		try
		{
			// The stopwatch starts before the version check and the manager lookup. It is read
			// only when the return expression is evaluated, after stateMgr.Save(), so the reported
			// time covers every step from here through saving state.
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "PayOrder";
			_logger.Debug("{0}In 'PayOrder' Service Operation{0}=============================", Environment.NewLine);

			// Runs before any request content is read, so if this check throws, the body is
			// neither logged nor deserialized and the exception goes straight to the catch chain
			// below.
			Utils.CheckAPIFloorVersion(ModelAssemblyName, "PayOrder");

			// The string key passed here is the same literal stored in the request items above;
			// the factory decides which manager answers to it.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("PayOrder");

			_logger.Trace("Reading request content..");

			// The body is read from the WCF request message of the current operation context and
			// turned into a string once, so the same text serves both logging and deserialization.
			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			// Logged before deserialization, so a body that fails to parse is still recorded
			// before the exception is raised.
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			// The source format comes from the request's Content-Type header. The cast repeats the
			// generic type argument, so changing the input type means updating both places.
			Personify.DataServices.EF.Model.Base.DataModel.PayOrderInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.PayOrderInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.PayOrderInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			// A new state provider is created for each call and handed to DoProcess. It is built
			// after deserialization, so a malformed body fails before any state exists.
			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute PayOrder.DoProcess()..and serialize the response");
			
			// The result is serialized in the format from GetOutputFormat, which is chosen by a
			// separate call from the request content type, so a request may be read in one format
			// and answered in another.
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed PayOrder.DoProcess()..Trying to save to session (if any)..");

			// Save runs only after DoProcess and serialization both succeed; if either throws,
			// control jumps to a catch block and Save is skipped for this call.
			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			// ElapsedMilliseconds is cast to double before dividing, so 1534 ms becomes 1.534
			// seconds; without the cast, integer division would give 1.
			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing PayOrder service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// Business failures map to HTTP 400 with error code PersonifyError. The client sees
			// only the exception's ShortMessage, not the operation-prefixed msg that was logged.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing PayOrder service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// Runtime failures also map to 400 but under PersonifyRuntimeError, and here the
			// client receives the full formatted msg including the operation name.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing PayOrder service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// Any other exception is converted by ExceptionManager rather than built here. This
			// catch must stay last, because C# rejects a catch for a derived type placed after one
			// for its base.
			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//ProductStarRatingAddNew - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "ProductStarRatingAddNew", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String ProductStarRatingAddNew(String ProductStarRatingAddNewInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			// The timer is never stopped; its value is sampled while it is still running, when the
			// return statement builds the response.
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ProductStarRatingAddNew";
			_logger.Debug("{0}In 'ProductStarRatingAddNew' Service Operation{0}=============================", Environment.NewLine);

			// If the version check throws, the finally block still removes the request-items tag,
			// because the assignment above happened inside the try.
			Utils.CheckAPIFloorVersion(ModelAssemblyName, "ProductStarRatingAddNew");

			// The manager is resolved before the body is read, so an operation key the factory
			// cannot resolve fails before any request content is logged.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ProductStarRatingAddNew");

			_logger.Trace("Reading request content..");

			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingAddNewInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingAddNewInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingAddNewInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute ProductStarRatingAddNew.DoProcess()..and serialize the response");
			
			// The deserialized input goes to DoProcess unchanged together with the state provider;
			// the returned object's Serialize extension produces the output string.
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed ProductStarRatingAddNew.DoProcess()..Trying to save to session (if any)..");

			// Save happens before the response is wrapped. If Save throws, an output that was
			// already computed is discarded and the caller gets an error response instead.
			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing ProductStarRatingAddNew service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// The fourth argument is the message language tag, and the caught exception is kept as
			// the inner exception of the DataServiceException.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing ProductStarRatingAddNew service operation: {0}", ex.Message);

			// Logged at error level, while business exceptions above are logged only at debug.
			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing ProductStarRatingAddNew service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//ProductStarRatingReportAbuse - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "ProductStarRatingReportAbuse", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String ProductStarRatingReportAbuse(String ProductStarRatingReportAbuseInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ProductStarRatingReportAbuse";
			// The format string places a newline before and after the header text, so each
			// operation's log entries begin as a separate block.
			_logger.Debug("{0}In 'ProductStarRatingReportAbuse' Service Operation{0}=============================", Environment.NewLine);

			Utils.CheckAPIFloorVersion(ModelAssemblyName, "ProductStarRatingReportAbuse");

			// A manager is requested from the factory on every call; this method keeps no manager
			// in a field between requests.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ProductStarRatingReportAbuse");

			_logger.Trace("Reading request content..");

			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			// DoProcess receives this object without further conversion in this method, so its
			// type must be what the ProductStarRatingReportAbuse manager works with.
			Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingReportAbuseInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingReportAbuseInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.ProductStarRatingReportAbuseInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute ProductStarRatingReportAbuse.DoProcess()..and serialize the response");
			
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed ProductStarRatingReportAbuse.DoProcess()..Trying to save to session (if any)..");

			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			// The string returned by ReturnResponseForServiceOperations is what the consumer
			// receives, and the SingleResult attribute marks it as a single value.
			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// ShortMessage is forwarded as-is, so whatever text the business layer puts there
			// reaches the caller directly.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing ProductStarRatingReportAbuse service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// This catch also receives exceptions from the version check, the factory lookup,
			// request reading and Save, not only from DoProcess.
			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//ReverseReceipt - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "ReverseReceipt", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String ReverseReceipt(String ReverseReceiptInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "ReverseReceipt";
			_logger.Debug("{0}In 'ReverseReceipt' Service Operation{0}=============================", Environment.NewLine);

			Utils.CheckAPIFloorVersion(ModelAssemblyName, "ReverseReceipt");

			// Because the key is a plain string, a typo here compiles fine and only shows up at
			// run time, when the factory is asked for this name.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("ReverseReceipt");

			_logger.Trace("Reading request content..");

			// OperationContext.Current is set only while a WCF operation is executing, so this
			// line depends on the method being reached through the service pipeline.
			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			// HttpContext.Current is used here and in finally; it is available only when the
			// service runs with ASP.NET compatibility, so outside a hosted request these accesses
			// would fail.
			Personify.DataServices.EF.Model.Base.DataModel.ReverseReceiptInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.ReverseReceiptInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.ReverseReceiptInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute ReverseReceipt.DoProcess()..and serialize the response");
			
			// The state provider is passed into DoProcess rather than created by the manager,
			// which lets this method call Save on the same instance afterwards.
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed ReverseReceipt.DoProcess()..Trying to save to session (if any)..");

			// Save is not in the finally block, so no state is saved on any failure path.
			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing ReverseReceipt service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// A business failure is treated as a client error: the detailed msg goes only to the
			// log, while the response carries ShortMessage.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing ReverseReceipt service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing ReverseReceipt service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// CreateDataServiceException builds the exception that is thrown; this method sets no
			// status code or error code for this path.
			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//SaveCusSegmentControl - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "SaveCusSegmentControl", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String SaveCusSegmentControl(String SaveCusSegmentControlInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCusSegmentControl";
			_logger.Debug("{0}In 'SaveCusSegmentControl' Service Operation{0}=============================", Environment.NewLine);

			// The same literal operation name is used for the items tag, the version check and the
			// factory key. Renaming the operation means changing all three, plus the UriTemplate
			// and the log texts.
			Utils.CheckAPIFloorVersion(ModelAssemblyName, "SaveCusSegmentControl");

			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveCusSegmentControl");

			_logger.Trace("Reading request content..");

			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			Personify.DataServices.EF.Model.Base.DataModel.SaveCusSegmentControlInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.SaveCusSegmentControlInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.SaveCusSegmentControlInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			// Each stage writes a trace line before it starts, so the last trace written before an
			// error shows which step failed.
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute SaveCusSegmentControl.DoProcess()..and serialize the response");
			
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed SaveCusSegmentControl.DoProcess()..Trying to save to session (if any)..");

			// Save takes no arguments, so what gets saved is whatever DoProcess recorded in
			// stateMgr during this call.
			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			// For example, a call that takes 250 ms reports 0.25 seconds to
			// ReturnResponseForServiceOperations.
			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing SaveCusSegmentControl service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveCusSegmentControl service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// This catches the RuntimeException type from
			// Personify.DataServices.Common.Exceptions, written with its full name here.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveCusSegmentControl service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// The formatted msg is only logged on this path; the message the caller receives
			// depends on what ExceptionManager builds.
			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//SaveCustomerSubAuditInfo - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "SaveCustomerSubAuditInfo", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String SaveCustomerSubAuditInfo(String SaveCustomerSubAuditInfoInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveCustomerSubAuditInfo";
			_logger.Debug("{0}In 'SaveCustomerSubAuditInfo' Service Operation{0}=============================", Environment.NewLine);

			Utils.CheckAPIFloorVersion(ModelAssemblyName, "SaveCustomerSubAuditInfo");

			// The manager for SaveCustomerSubAuditInfo is looked up on every request, just like
			// the other operations in this class.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveCustomerSubAuditInfo");

			_logger.Trace("Reading request content..");

			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			// A body whose shape does not fit SaveCustomerSubAuditInfoInput makes ToBusinessEntity
			// fail here, before any state provider is created.
			Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerSubAuditInfoInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerSubAuditInfoInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerSubAuditInfoInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute SaveCustomerSubAuditInfo.DoProcess()..and serialize the response");
			
			// Serialization is part of the same statement as DoProcess, so a result that cannot be
			// serialized is reported through the same catch chain as a processing failure.
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed SaveCustomerSubAuditInfo.DoProcess()..Trying to save to session (if any)..");

			// Called after output is assigned, so a failure here still discards the serialized
			// output.
			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// The status is fixed at 400 regardless of which business rule failed; callers tell
			// the failures apart only by ShortMessage.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// Unlike the business path, the client-facing text here is msg and so includes the
			// operation name.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveCustomerSubAuditInfo service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    
    //DON'T REMOVE [SingleResult] BECAUSE THIS TELLS CONSUMER TO TREAT THE RETURNED VALUE AS STRING
			
    
	//SaveGuestCustomer - IServiceOperationManager.DoProcess()
	[WebInvoke(UriTemplate = "SaveGuestCustomer", Method = "POST", BodyStyle = WebMessageBodyStyle.Bare)]
	[SingleResult]
	public String SaveGuestCustomer(String SaveCustomerInput)
	{
		var output = String.Empty;

		try
		{
			Stopwatch timer = new Stopwatch();
			timer.Start();

			//Store Service Operation Name for further Processing in this context ie., thread
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "SaveGuestCustomer";
			_logger.Debug("{0}In 'SaveGuestCustomer' Service Operation{0}=============================", Environment.NewLine);

			Utils.CheckAPIFloorVersion(ModelAssemblyName, "SaveGuestCustomer");

			// The factory key is SaveGuestCustomer while the entity deserialized below is
			// SaveCustomerInput, so the manager registered under this key receives a
			// SaveCustomerInput.
			IServiceOperationManager opMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("SaveGuestCustomer");

			_logger.Trace("Reading request content..");

			string requestContent = (System.ServiceModel.OperationContext.Current.RequestContext.RequestMessage).ToReadableString();
			LogServiceOperationRequest(requestContent);
			_logger.Trace("Trying to deserialize the entity sent..");

			// The deserialized entity type is SaveCustomerInput, not a type named after
			// SaveGuestCustomer, so changing that shared input type affects this operation as
			// well.
			Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerInput inpObj = (Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerInput)(requestContent.ToBusinessEntity<Personify.DataServices.EF.Model.Base.DataModel.SaveCustomerInput>((GetSourceFormatting(HttpContext.Current.Request.ContentType))));
			_logger.Trace("Deserialization done..Getting StateMgr ready..");

			IBocStateProvider stateMgr = BocStateFactory.GetNewInstance();

			_logger.Trace("StateMgr is ready..Trying to execute SaveGuestCustomer.DoProcess()..and serialize the response");
			
			// DoProcess runs with the fresh state provider from the line above; nothing from an
			// earlier request is reused here.
			output = opMgr.DoProcess(stateMgr, inpObj).Serialize(GetOutputFormat());
			
			_logger.Trace("Executed SaveGuestCustomer.DoProcess()..Trying to save to session (if any)..");

			stateMgr.Save();
			
			_logger.Trace("Saved to session..returning the xml/json back to consumer");

			// Elapsed seconds are measured up to this point, so a slow Save is included in the
			// reported time.
			return (ReturnResponseForServiceOperations(output, ((double)timer.ElapsedMilliseconds)/1000));
		}
		catch (BusinessException ex)
		{
			var msg = string.Format("Exception occured while executing SaveGuestCustomer service operation: {0}", ex.ShortMessage);

			_loggerRequestResponseServiceOperations.DebugException(msg, ex); //log it as debug coz..it does not indicate the service operation is down!

			// Business failures are logged at debug level only, so they do not show at error
			// level.
			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyError", ex.ShortMessage, "US-EN", ex);
		}
		catch (Personify.DataServices.Common.Exceptions.RuntimeException ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveGuestCustomer service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			throw new DataServiceException((int)HttpStatusCode.BadRequest, "PersonifyRuntimeError", msg, "US-EN", ex);
		}
		catch (Exception ex)
		{
			var msg = string.Format("Runtime exception occured while executing SaveGuestCustomer service operation: {0}", ex.Message);

			_loggerRequestResponseServiceOperations.ErrorException(msg, ex);

			// As in the other operations, the finally block that follows removes the
			// operation-name tag whether this throw, the ones above, or the return ends the
			// method.
			throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(ex);
		}
		finally
		{
			//remove PersonifyServiceOperationNameKey from the collection 
			HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
		}
	}

    }
}
