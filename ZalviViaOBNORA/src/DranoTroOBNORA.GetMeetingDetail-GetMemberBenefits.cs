using System;
using System.Collections.Generic;
using System.Web;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Personify.DataServices.Serialization;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.OBNORA;
using DataModel = Personify.DataServices.EF.Model.OBNORA.DataModel;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Factories;
using Personify.Logging;
using Personify.Persistence;
using System.Diagnostics;
using System.Data.Services.Providers;
using System.ServiceModel.Channels;
using System.Xml.Linq;

namespace ZalviVia.OBNORA
{
    public partial class DranoTroOBNORA : DataService<DataModel.PersonifyEntitiesOBNORA>
    {

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingDetail", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingDetail(string GetMeetingDetailInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingDetail";

        _logger.Debug("{0}In 'GetMeetingDetail' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingDetail",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingDetail");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingDetailInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingDetailInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingDetail.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingDetail.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingDetail service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingDetail service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingDetail service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingNavigationBar", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingNavigationBar(string GetMeetingCalendarInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingNavigationBar";

        _logger.Debug("{0}In 'GetMeetingNavigationBar' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingNavigationBar",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingNavigationBar");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingCalendarInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingCalendarInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingNavigationBar.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingNavigationBar.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingNavigationBar service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingNavigationBar service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingNavigationBar service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingQuickInfo", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingQuickInfo(string GetMeetingQuickInfoInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingQuickInfo";

        _logger.Debug("{0}In 'GetMeetingQuickInfo' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingQuickInfo",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingQuickInfo");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingQuickInfoInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingQuickInfoInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingQuickInfo.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingQuickInfo.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingQuickInfo service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingQuickInfo service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingQuickInfo service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingSessionDates", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingSessionDates(string GetMeetingSessionDatesInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingSessionDates";

        _logger.Debug("{0}In 'GetMeetingSessionDates' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingSessionDates",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessionDates");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingSessionDatesInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingSessionDatesInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessionDates.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingSessionDates.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingSessionDates service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessionDates service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessionDates service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingSessions", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingSessions(string GetMeetingSessionsInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingSessions";

        _logger.Debug("{0}In 'GetMeetingSessions' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingSessions",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessions");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingSessionsInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingSessionsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessions.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingSessions.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingSessions service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessions service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessions service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMeetingSessionTracks", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMeetingSessionTracks(string GetMeetingSessionTracksInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMeetingSessionTracks";

        _logger.Debug("{0}In 'GetMeetingSessionTracks' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMeetingSessionTracks",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMeetingSessionTracks");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMeetingSessionTracksInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMeetingSessionTracksInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMeetingSessionTracks.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMeetingSessionTracks.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMeetingSessionTracks service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessionTracks service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMeetingSessionTracks service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

[WebInvoke(Method = "POST", UriTemplate = "GetMemberBenefits", BodyStyle = WebMessageBodyStyle.Bare)]
[SingleResult]
public string GetMemberBenefits(string GetMemberBenefitsInput)
{
    string outputFormattedResponse = string.Empty;

    try
    {
        //Create Stopwatch object
        Stopwatch stopwatch = new Stopwatch();
        //Start the stopwatch
        stopwatch.Start();
        //Store the ServiceOperation name in a cntext so that it can be accessed during exception handling
        HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "GetMemberBenefits";

        _logger.Debug("{0}In 'GetMemberBenefits' Service Operation{0}=============================", Environment.NewLine);
        //Create the Service Operation manager - this will do all the work
        Utils.CheckAPIFloorVersion(this.ModelAssemblyName, "GetMemberBenefits",Utils.ServiceNameType.Classic);
        IServiceOperationManager serviceOperation = PersonifyServiceOperationFactory.GetServiceOpManagerInstance("GetMemberBenefits");

        _logger.Trace("Reading request content..");
        //Indentify the incoming input
        string incomingInput = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

        //Log request
        LogServiceOperationRequest(incomingInput);
        
        _logger.Trace("Trying to deserialize the entity sent..");
        //Data is a Business Entity
        DataModel.GetMemberBenefitsInput businessEntity = incomingInput.ToBusinessEntity<DataModel.GetMemberBenefitsInput>(this.GetSourceFormatting(HttpContext.Current.Request.ContentType));

        _logger.Trace("Deserialization done..Getting StateMgr ready..");

        //Get BOC state provider instance
        IBocStateProvider stateManager = BocStateFactory.GetNewInstance();

        _logger.Trace("StateMgr is ready..Trying to execute GetMemberBenefits.DoProcess()..and serialize the response");
        
        //Execute the operation and get the result
        outputFormattedResponse = serviceOperation.DoProcess(stateManager, businessEntity).Serialize(this.GetOutputFormat());

        _logger.Trace("Executed GetMemberBenefits.DoProcess()..Trying to save to session (if any)..");

        //Cleanup resources
        stateManager.Save();
        
        _logger.Trace("Saved to session..returning the xml/json back to consumer");

        return ReturnResponseForServiceOperations(outputFormattedResponse, stopwatch.ElapsedMilliseconds / 1000.0);
    }
    catch (BusinessException be)
    {
        string msgLog = string.Format("Exception occured while executing GetMemberBenefits service operation: {0}", be.ShortMessage);
        _loggerRequestResponseServiceOperations.DebugException(msgLog, be);
        
        //This will give the error code for 'custom' errors as '400', which you may not want
        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
    }
    catch (RuntimeException rte)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMemberBenefits service operation: {0}", rte.Message);
        
        _loggerRequestResponseServiceOperations.ErrorException(msgLog, rte);

        throw new DataServiceException(400, "PersonifyRuntimeError", msgLog, "US-EN", rte);
    }
    catch (Exception ex)
    {
        string msgLog = string.Format("Runtime exception occured while executing GetMemberBenefits service operation: {0}", ex.Message);

        _loggerRequestResponseServiceOperations.ErrorException(msgLog, ex);

        throw ExceptionManager.CreateDataServiceException(ex);
    }
    finally
    {
        HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
    }
}

    }
}
