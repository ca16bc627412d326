/*
 * Exposes seven POST service operations that all run the same pipeline. Each one tags the current
 * ASP.NET request with its operation name, runs the API floor-version check, gets an operation
 * manager from PersonifyServiceOperationFactory by that name, and reads and logs the raw request
 * body. It then deserializes the body into a typed input, runs DoProcess against a new state
 * manager, serializes the result, saves state and returns the text together with the elapsed
 * seconds. Failures become DataServiceException in three tiers: business, runtime and anything
 * else. The operations differ only in name and input type, so a change to the pipeline has to be
 * repeated in every method.
 */
using System;
using System.Data.Services;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Web;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.DataServices.Serialization;
using Personify.Logging;
using Utils = Personify.DataServices.Common.Helpers.Utils;

namespace ZalviVia
{
   public partial class DranoTro : DataService<PersonifyEntitiesBase>
   {
      #region DATA_MEMBERS
      /// <summary>
      /// Bound to a bare POST body at the GetDonationsListing route, returning a single string. The
      /// input object is built from the raw request message, and the Content-Type header decides
      /// how that message is parsed.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetDonationsListing", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetDonationsListing(string GetDonationsListingInput)
      {
         // Stays empty until the output of DoProcess is serialized. Every path out of the try
         // either returns after that assignment or throws, so the empty value is never returned.
         string	result	= string.Empty;

         try  {
                 // Timing starts before the version check and the factory lookup, so the reported
                 // duration covers everything up to and including oStateMgr.Save, but not
                 // ReturnResponseForServiceOperations itself.
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 // Stores the operation name in the per-request HttpContext.Items bag, where other
                 // code handling the same request can read it. The finally block removes it again,
                 // whether or not an exception was thrown.
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetDonationsListing";

                 _logger.Debug("{0}In 'GetDonationsListing' Service Operation{0}=============================", Environment.NewLine);

                 // Runs before the request body is read, so an exception here skips
                 // deserialization and DoProcess and goes straight to the catch blocks.
                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetDonationsListing",Utils.ServiceNameType.Select);
                 // The factory key is the same literal string used for the route and the Items
                 // entry. All three must match for the intended manager to be returned.
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetDonationsListing");

                 _logger.Trace("Reading request content..");
                 // Reads the whole request message as text from the WCF operation context. This
                 // text is what gets deserialized below.
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 // The body is logged before it is deserialized, so a body that fails to parse is
                 // still recorded before the exception path takes over.
                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // The source format comes from the request's Content-Type through
                 // GetSourceFormatting, while the response format comes separately from
                 // GetOutputFormat. The request and response formats are therefore chosen
                 // independently.
                 GetDonationsListingInput  oGetDonationsListingoInput = data.ToBusinessEntity<GetDonationsListingInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 // A new state manager is created for each call; it is handed to DoProcess and
                 // saved afterwards, and no other operation uses this instance.
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetDonationsListing.DoProcess()..and serialize the response");
                 // DoProcess and Serialize run in one expression. If either throws, result stays
                 // empty and the Save below is never reached.
                 result = oOpMgr.DoProcess(oStateMgr, oGetDonationsListingoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetDonationsListing.DoProcess()..Trying to save to session (if any)..");

                 // Save runs only after DoProcess and serialization both succeed, so this method
                 // never saves state for a failed operation.
                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 // ElapsedMilliseconds is a long, and dividing by 1000.0 yields a double in
                 // seconds. For example, 1234 ms becomes 1.234, whereas dividing by the integer
                 // 1000 would give 1.
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 // Business exceptions are caught first, before the broader handlers. The client
                 // is told only ShortMessage, which is also what the log message is built from.
                 string message = string.Format("Exception occured while executing GetDonationsListing service operation: {0}", exception.ShortMessage);
                 // Business failures are logged at debug level, while the two handlers below log
                 // at error level.
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 // Always HTTP 400 with error code PersonifyError, keeping the original exception
                 // as the inner exception. An exception thrown from a catch block is not handled
                 // by the sibling catch blocks, so this one goes straight to the caller.
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 // For runtime exceptions the full formatted text, including the operation name
                 // and the exception's Message, becomes the client-facing message.
                 string message = string.Format("Runtime exception occured while executing GetDonationsListing service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 // Also HTTP 400, but the error code PersonifyRuntimeError lets clients tell it
                 // apart from a business failure.
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 // Catches any exception that is neither a BusinessException nor a
                 // RuntimeException, wherever in the try it was raised.
                 string message = string.Format("Runtime exception occured while executing GetDonationsListing service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 // Unlike the two handlers above, the status code and message here are left to
                 // ExceptionManager.CreateDataServiceException.
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 // Runs on success and after every thrown exception, so the Items entry never
                 // outlives the call. Removing a key that is absent from the dictionary does
                 // nothing.
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// Runs the same pipeline as GetDonationsListing, bound to the GetFeaturedCategory route and
      /// deserializing into GetFeaturedCategoryInput.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetFeaturedCategory", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetFeaturedCategory(string GetFeaturedCategoryInput)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 // Uses the indexer rather than Add, so an entry left under the same key by
                 // earlier code on this request is overwritten instead of raising an exception.
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetFeaturedCategory";

                 _logger.Debug("{0}In 'GetFeaturedCategory' Service Operation{0}=============================", Environment.NewLine);

                 // Passes ServiceNameType.Select, the same value every operation here uses,
                 // together with its own operation name.
                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetFeaturedCategory",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetFeaturedCategory");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // The type argument fixes the shape the body must have. A body that does not fit
                 // surfaces as an exception and is handled by the catch blocks below.
                 GetFeaturedCategoryInput  oGetFeaturedCategoryoInput = data.ToBusinessEntity<GetFeaturedCategoryInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetFeaturedCategory.DoProcess()..and serialize the response");
                 // The serialized output is the string that ReturnResponseForServiceOperations
                 // later receives together with the elapsed seconds.
                 result = oOpMgr.DoProcess(oStateMgr, oGetFeaturedCategoryoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetFeaturedCategory.DoProcess()..Trying to save to session (if any)..");

                 // Saved only on the success path, as in every operation here. An exception from
                 // Save itself still reaches the catch blocks.
                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetFeaturedCategory service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 // The status 400 and the culture tag US-EN are fixed values shared by all the
                 // operations.
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetFeaturedCategory service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetFeaturedCategory service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 // Whatever DataServiceException the manager builds is thrown as is; the finally
                 // block still runs afterwards.
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// Bound to the GetDonationOrderSummary route. The body is deserialized into the
      /// OrderAndLineNumbers type, which shares its name with the parameter.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetDonationOrderSummary", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetDonationOrderSummary(string OrderAndLineNumbers)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetDonationOrderSummary";

                 _logger.Debug("{0}In 'GetDonationOrderSummary' Service Operation{0}=============================", Environment.NewLine);

                 // The check runs with this operation's own name, so its outcome can differ from
                 // one operation to another.
                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetDonationOrderSummary",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetDonationOrderSummary");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // Deserializes into OrderAndLineNumbers, and that object is what DoProcess
                 // receives.
                 OrderAndLineNumbers  oOrderAndLineNumberoInput = data.ToBusinessEntity<OrderAndLineNumbers>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetDonationOrderSummary.DoProcess()..and serialize the response");
                 // The manager fetched for GetDonationOrderSummary processes the deserialized
                 // order input with the fresh state manager.
                 result = oOpMgr.DoProcess(oStateMgr, oOrderAndLineNumberoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetDonationOrderSummary.DoProcess()..Trying to save to session (if any)..");

                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetDonationOrderSummary service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 // The business-error mapping matches the other operations; only the log text
                 // names this operation.
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDonationOrderSummary service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 // A runtime failure here yields the same PersonifyRuntimeError code as in every
                 // other operation.
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDonationOrderSummary service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// Bound to the GetDataImportMetadata route with GeneralBlankInput as its input type. Like
      /// the others, it still reads, logs and deserializes the full request body.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetDataImportMetadata", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetDataImportMetadata(string GeneralBlankInput)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetDataImportMetadata";

                 _logger.Debug("{0}In 'GetDataImportMetadata' Service Operation{0}=============================", Environment.NewLine);

                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetDataImportMetadata",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetDataImportMetadata");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // Deserializes into GeneralBlankInput using the format derived from Content-Type.
                 GeneralBlankInput  oGeneralBlankInputoInput = data.ToBusinessEntity<GeneralBlankInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetDataImportMetadata.DoProcess()..and serialize the response");
                 // DoProcess receives the GeneralBlankInput object along with the per-call state
                 // manager.
                 result = oOpMgr.DoProcess(oStateMgr, oGeneralBlankInputoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetDataImportMetadata.DoProcess()..Trying to save to session (if any)..");

                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 // Returns the serialized metadata with the time measured since the stopwatch
                 // started, in seconds.
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetDataImportMetadata service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDataImportMetadata service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDataImportMetadata service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// Bound to the GetDcdFileInfo route with GetDcdFileInfoInput as its input type; the list
      /// variant below mirrors it with its own input type.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetDcdFileInfo", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetDcdFileInfo(string GetDcdFileInfoInput)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetDcdFileInfo";

                 _logger.Debug("{0}In 'GetDcdFileInfo' Service Operation{0}=============================", Environment.NewLine);

                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetDcdFileInfo",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetDcdFileInfo");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // Deserializes into GetDcdFileInfoInput; the list operation uses a separate type,
                 // so the two accept differently shaped bodies.
                 GetDcdFileInfoInput  oGetDcdFileInfooInput = data.ToBusinessEntity<GetDcdFileInfoInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetDcdFileInfo.DoProcess()..and serialize the response");
                 // The result is serialized in whatever format GetOutputFormat selects for this
                 // request.
                 result = oOpMgr.DoProcess(oStateMgr, oGetDcdFileInfooInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetDcdFileInfo.DoProcess()..Trying to save to session (if any)..");

                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetDcdFileInfo service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDcdFileInfo service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDcdFileInfo service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// Bound to the GetDcdFileInfoList route with GetDcdFileInfoListInput as its input type; the
      /// steps are identical to GetDcdFileInfo.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetDcdFileInfoList", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetDcdFileInfoList(string GetDcdFileInfoListInput)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetDcdFileInfoList";

                 _logger.Debug("{0}In 'GetDcdFileInfoList' Service Operation{0}=============================", Environment.NewLine);

                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetDcdFileInfoList",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetDcdFileInfoList");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // Deserializes into GetDcdFileInfoListInput, the list variant's own type.
                 GetDcdFileInfoListInput  oGetDcdFileInfoListoInput = data.ToBusinessEntity<GetDcdFileInfoListInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetDcdFileInfoList.DoProcess()..and serialize the response");
                 result = oOpMgr.DoProcess(oStateMgr, oGetDcdFileInfoListoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetDcdFileInfoList.DoProcess()..Trying to save to session (if any)..");

                 // As elsewhere, this is only reached after serialization succeeds.
                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 // For example, a call that took 250 ms up to this point is reported as 0.25
                 // seconds.
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetDcdFileInfoList service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDcdFileInfoList service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetDcdFileInfoList service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }

      /// <summary>
      /// The route and factory key are GetExhibitorProductForMeeting, but the input type is
      /// GetExhibitorForMeetingProductInput. Searching for one spelling will not find the other.
      /// </summary>
      [WebInvoke(Method = "POST", UriTemplate = "GetExhibitorProductForMeeting", BodyStyle = WebMessageBodyStyle.Bare)]
      [SingleResult]
      public string GetExhibitorProductForMeeting(string GetExhibitorForMeetingProductInput)
      
      {
         string	result	= string.Empty;

         try  {
                 Stopwatch stopwatch = new Stopwatch();
                 stopwatch.Start();
                 System.Web.HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetExhibitorProductForMeeting";

                 _logger.Debug("{0}In 'GetExhibitorProductForMeeting' Service Operation{0}=============================", Environment.NewLine);

                 Utils.CheckAPIFloorVersion(ModelAssemblyName, "GetExhibitorProductForMeeting",Utils.ServiceNameType.Select);
                 var oOpMgr = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetExhibitorProductForMeeting");

                 _logger.Trace("Reading request content..");
                 var data = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

                 LogServiceOperationRequest(data);

                 _logger.Trace("Trying to deserialize the entity sent..");
                 // Uses the GetExhibitorForMeetingProductInput type, whose word order differs from
                 // the operation name.
                 GetExhibitorForMeetingProductInput  oGetExhibitorForMeetingProductoInput = data.ToBusinessEntity<GetExhibitorForMeetingProductInput>(GetSourceFormatting(System.Web.HttpContext.Current.Request.ContentType));

                 _logger.Trace("Deserialization done..Getting StateMgr ready..");
                 var oStateMgr = Personify.Persistence.BocStateFactory.GetNewInstance();

                 _logger.Trace("StateMgr is ready..Trying to execute GetExhibitorProductForMeeting.DoProcess()..and serialize the response");
                 // The manager is looked up by the operation name, not by the input type name, so
                 // the differing spellings do not affect dispatch.
                 result = oOpMgr.DoProcess(oStateMgr, oGetExhibitorForMeetingProductoInput).Serialize(GetOutputFormat());
                 _logger.Trace("Executed GetExhibitorProductForMeeting.DoProcess()..Trying to save to session (if any)..");

                 oStateMgr.Save();

                 _logger.Trace("Saved to session..returning the xml/json back to consumer");
                 return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds/1000.0);
              }
         catch (Personify.DataServices.Common.Exceptions.BusinessException exception)
              {
                 string message = string.Format("Exception occured while executing GetExhibitorProductForMeeting service operation: {0}", exception.ShortMessage);
                 _loggerRequestResponseServiceOperations.DebugException(message, exception);
                 throw new DataServiceException(400, "PersonifyError", exception.ShortMessage, "US-EN", exception);
              }
         catch (Personify.DataServices.Common.Exceptions.RuntimeException exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetExhibitorProductForMeeting service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 // As in every operation here, a RuntimeException yields 400 with the operation
                 // name inside the client-facing message.
                 throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", exception);
              }
         catch (Exception exception)
              {
                 string message = string.Format("Runtime exception occured while executing GetExhibitorProductForMeeting service operation: {0}", exception.Message);
                 _loggerRequestResponseServiceOperations.ErrorException(message, exception);
                 throw Personify.DataServices.Common.Exceptions.ExceptionManager.CreateDataServiceException(exception);
              }
         finally  {
                 // Clears the operation name on every exit path, as each method in the region
                 // does.
                 System.Web.HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey );
              }
      }
      #endregion
   }
}
