/*
 * Exposes a WCF data service over the entity model, with custom operations that create, save and
 * delete business entities, store uploaded files on disk and pass a customer image to a handler
 * class. Create, Save and Delete each look for an override class named by a prefix plus the entity
 * name and invoke its method by reflection, falling back to a generic handler class, and pair it
 * with a fresh state provider from BocStateFactory. Request bodies are read from the raw WCF
 * message and deserialized according to the request content type, while results are serialized
 * according to $format or the content type. Serialized results leave through an HttpContext item
 * and a response header rather than through the return value. Each operation records its name in
 * HttpContext.Items for the length of the call, and business, runtime and other failures are
 * mapped to DataServiceException faults.
 */
using System;
using System.Collections.Generic;
using System.Data.Services;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.DataServices.EF.Model.Base.DataModel;
using Personify.Logging;
using Personify.Persistence;
using Personify.DataServices.Serialization;
using System.IO;
using System.Diagnostics;
using System.Web;
using System.Reflection;

namespace ZalviVia
{
	[ServiceBehaviorAttribute(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	[JSONPSupportBehavior]
    public partial class DranoTro : DataService< PersonifyEntitiesBase >
    {
        /// <summary>
        /// Key under which each operation stores its own name in HttpContext.Items on entry; every
        /// operation's finally block removes it, so the entry exists only while an operation runs.
        /// </summary>
        private const string PersonifyServiceOperationNameKey = "Personify.ServiceOperationName";
	    /// <summary>
	    /// Cache behind ModelAssemblyName; stays null until the property is first read.
	    /// </summary>
	    private string _ModelAssemblyName;

	    /// <summary>
	    /// Name of the assembly that defines the generic argument of the base DataService type,
	    /// that is, the entity model type; it is used to resolve entity types by name and is passed
	    /// to the handler classes.
	    /// </summary>
	    private string ModelAssemblyName
	    {
	        get
	        {
	            if (string.IsNullOrEmpty(_ModelAssemblyName))
	            {
	                // Resolved lazily by reflection on the first read and cached in the field for
	                // later reads on the same instance.
	                _ModelAssemblyName = GetType().BaseType.GetGenericArguments()[0].Module.Assembly.GetName().Name;
	            }

	            return _ModelAssemblyName;
	        }
	        
	    }

        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(DataServiceConfiguration config)
        {
            // The "*" wildcard applies to every name: all entity sets get full read and write
            // rights, and all service operations get read rights.
            config.SetEntitySetAccessRule("*", EntitySetRights.All);
            config.SetServiceOperationAccessRule("*", ServiceOperationRights.AllRead);
            // Caps the service at OData protocol version 2.
            config.DataServiceBehavior.MaxProtocolVersion = System.Data.Services.Common.DataServiceProtocolVersion.V2;
			// Puts exception details into error responses, alongside
			// IncludeExceptionDetailInFaults on the class attribute.
			config.UseVerboseErrors = true;
        }

        /// <summary>
        /// Chooses the response serialization format: an explicit $format query value wins,
        /// otherwise the request content type decides. For example $format=JSON lowercases to json
        /// and gives Json, $format=atom gives Xml, and with no $format a content type of
        /// application/json; charset=utf-8 gives Json.
        /// </summary>
        private SourceFormatEnum GetOutputFormat()
        {
            // A missing query value arrives as null and becomes empty, so one emptiness check
            // covers both absent and blank $format.
            string format = GetFormatFromUri() ?? string.Empty;

            if (string.IsNullOrEmpty(format)) // Return format based on the content type
            {
                return GetSourceFormatting(HttpContext.Current.Request.ContentType);
            }
            
            // Return format based on the "$format" key in the query string
            if (format.ToLower() == "json")
            {
                return SourceFormatEnum.Json;
            }
            
            return SourceFormatEnum.Xml;
        }

        private string GetFormatFromUri()
        {
            // Raw value, unvalidated; any value other than json in any casing is treated as Xml by
            // the caller.
            return HttpContext.Current.Request.QueryString["$format"];
        }

        private SourceFormatEnum GetSourceFormatting(string ContentType)
        {
            // Lowercased substring test, so parameters after the media type such as a charset
            // still match; a null or empty content type, or any other type, falls through to Xml.
            if(! string.IsNullOrEmpty(ContentType) && ContentType.ToLower().Contains("application/json"))
            {
                return SourceFormatEnum.Json;
            }

            return SourceFormatEnum.Xml;
        }

		/// <summary>
		/// Hands the serialized body to the rest of the request pipeline: the content is stored
		/// under response_content in the request-scoped Items, and the Response-Handled header
		/// marks the response as already produced.
		/// </summary>
		private void AddResponseHeaders(string Content)
		{
			HttpContext.Current.Items["response_content"] = Content;
			HttpContext.Current.Response.Headers.Add("Response-Handled", "true");
		}

        /// <summary>
        /// Publishes an entity result through AddResponseHeaders and traces a filtered copy of it
        /// when trace is enabled on the entity logger. The returned string is always empty, since
        /// the content travels in the request items instead.
        /// </summary>
        private string ReturnResponseForEntities(string Content)
        {
            AddResponseHeaders(Content);

            if (_loggerRequestResponseEntities.IsTraceEnabled)
            {
				_loggerRequestResponseEntities.Trace("{0}Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterEntityResponse(Content));
            }

            return string.Empty;
        }

        /// <summary>
        /// Same as ReturnResponseForEntities but on the service-operation logger and with the
        /// elapsed time in the trace; in the format string, argument 1 is the filtered content and
        /// argument 2 the seconds.
        /// </summary>
        private string ReturnResponseForServiceOperations(string Content, double secondsElapsed = 0)
        {
            AddResponseHeaders(Content);

            if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
            {
                _loggerRequestResponseServiceOperations.Trace("Took {2} s.{0}Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterServiceOperationResponse(Content), secondsElapsed);
            }

            return string.Empty;
        }

        /// <summary>
        /// Traces the request body on the entity logger, passed through the service-operation
        /// request filter; Save and Delete call it with the raw message text before deserializing.
        /// </summary>
        private void LogEntityServiceOperationRequest(string request)
        {
            if (_loggerRequestResponseEntities.IsTraceEnabled)
            {
                _loggerRequestResponseEntities.Trace("Request Message Content: {0}", new SOLogFilter().FilterServiceOperationRequest(request));
            }
        }

        /// <summary>
        /// Counterpart that traces the filtered request body on the service-operation logger
        /// instead of the entity logger.
        /// </summary>
        private void LogServiceOperationRequest(string request)
        {
            if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
            {
                _loggerRequestResponseServiceOperations.Trace("Request Message Content: {0}", new SOLogFilter().FilterServiceOperationRequest(request));
            }
        }

        #region Service Operations

        /// <summary>
        /// Builds a new entity of the named type and returns it serialized. An override class named
        /// __Create plus the entity name, e.g. __CreateCustomer for Customer, takes precedence over
        /// the generic CreateBusinessEntity class; both expose CreateNew, found by name and invoked
        /// by reflection. A non-empty exception list in the result aborts with a runtime fault.
        /// </summary>
        [WebGet(UriTemplate = "Create", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string Create(string EntityName)
        {
            string strSerialized = string.Empty;
                   

            try
            {
                // Marks this request as running Create; the finally block removes the entry again.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Create";

                _logger.Debug("{0}In 'Create' Service Operation{0}=============================", Environment.NewLine);
                // Version check run before any handler is chosen; whatever it throws is mapped by
                // the catch blocks below.
                Utils.CheckAPIFloorVersion(ModelAssemblyName, EntityName,Utils.ServiceNameType.Create);

                //if Business rule class has been overridden, eg., __Create<EntityName>, call its CreateNew method else CreateBusinessEntity.CreateNew
                object objCRUD;
                object objCustomCRUD; 
                MethodInfo methodCreateNew;

                // Override lookup by class name across loaded assemblies; the prefix and entity
                // name are concatenated verbatim.
                if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Create" + EntityName))
                {
                    objCustomCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Create" + EntityName);
                    methodCreateNew = objCustomCRUD.GetType().GetMethod("CreateNew");

                    _logger.Trace("Trying to execute (overridden CreateBusinessEntity) __Create" + EntityName + ".CreateNew()..");

                    // The override receives only the state provider; after a clean result this
                    // method itself commits the state with smgr.Save.
                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    CreateEntityReturnType strEntity = (CreateEntityReturnType)methodCreateNew.Invoke(objCustomCRUD, new object[] { smgr });
                    
                    // Any entry in the exceptions list becomes a RuntimeException, which the catch
                    // below turns into a 400 PersonifyRuntimeError fault.
                    if (strEntity.Exceptions.Count > 0)
                    {
                        throw new RuntimeException(null, strEntity.Exceptions);
                    }

                    _logger.Trace("Executed __Create" + EntityName + ".CreateNew() successfully..Trying to write to session state..");
                    smgr.Save();

                    _logger.Trace("Saved to session state..trying to serialize the entity to XML..");
                    // Output format follows $format first, then the request content type.
                    strSerialized = strEntity.Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning entity back to consumer");

                }
                else
                {
                    _logger.Trace("Trying to create get hold of CreateBusinessEntity.CreateNew..");
                    objCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("CreateBusinessEntity");
                    MethodInfo methodCreateNewBe = objCRUD.GetType().GetMethod("CreateNew");

                    _logger.Trace("Getting State Mgr ready..");
                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("State Mgr. is ready..Trying to execute CreateBusinessEntity.CreateNew()..");
                    // The generic handler receives the state provider, the entity name and the
                    // model assembly name; unlike the override branch, no smgr.Save call follows
                    // in this method.
                    CreateEntityReturnType strEntity = (CreateEntityReturnType)methodCreateNewBe.Invoke(objCRUD, new object[] { smgr, EntityName, ModelAssemblyName });
                    _logger.Trace("Executed successfully..checking for exceptions in the result..");

                    if (strEntity.Exceptions.Count > 0)
                    {
                        throw new RuntimeException(null, strEntity.Exceptions);
                    }
                    _logger.Trace("No Exceptions found..trying to serialize the entity to XML..");
                    strSerialized = strEntity.Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning entity back to consumer");
                }
                // Returns an empty string; the serialized entity reaches the response through
                // AddResponseHeaders.
                return ReturnResponseForEntities(strSerialized);

            }
            catch (BusinessException be)
            {
                // Business errors are logged at debug level and return 400 with the exception's
                // short message as the fault text.
                string message = string.Format("Exception occured while creating {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.DebugException(message, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                // Runtime errors are logged at error level; the fault text is this generic message
                // naming the entity, with the original exception attached as the inner exception.
                string message = string.Format("Runtime Exception occured while creating {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.ErrorException(message, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
            }
            catch (Exception ex)
            {
                // Everything else is converted by ExceptionManager, including
                // TargetInvocationException, which reflection wraps around any exception thrown
                // inside an invoked handler method.
                throw  ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the operation name never outlives the
                // call.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
            
        }

		/// <summary>
		/// Persists an entity posted in the request body and returns the resulting entity
		/// serialized. The body is read from the raw WCF message, traced, and deserialized into the
		/// type named by EntityName within the model assembly. An override class __Save plus the
		/// entity name wins over the generic SaveBusinessEntity class; both results go through the
		/// same validation and exception checks.
		/// </summary>
		[SingleResult, WebInvoke(Method = "POST", UriTemplate = "Save", BodyStyle = WebMessageBodyStyle.Bare)]
		public string Save(string EntityName)
		{
            string strSerialized = string.Empty;
            
            try
			{
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Save";

                _logger.Debug("{0}In 'Save' Service Operation{0}=============================", Environment.NewLine);

                //if Business rule class has been overridden, eg., __Save<EntityName>, call its Save method, else SaveBusinessEntity.Save
                object objSerialized;
                object objCRUD;
                string strXml;
                MethodInfo methodSave;

                if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Save" + EntityName))
                {

                    objCRUD =  PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Save" + EntityName);
                    methodSave = objCRUD.GetType().GetMethod("Save");

                    // Reads the whole request message as text; this is the entity payload in JSON
                    // or XML.
                    strXml = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogEntityServiceOperationRequest(strXml);

                    _logger.Trace("Trying to deserialize the entity sent..");
                    // Input format comes from the content type only, while output format may be
                    // overridden by $format, so a JSON post with $format=xml is answered in XML.
                    objSerialized = strXml.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName),
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization completed..Instantiating State Mgr..");

                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("State Mgr is ready..Trying to execute (overridden SaveBusinessEntity) __Save" + EntityName + ".Save() using the StateMgr..");
                    // Override handlers receive only the state provider and the posted entity.
                    SaveEntityReturnType strEntity = (SaveEntityReturnType)methodSave.Invoke(objCRUD, new object[] { smgr, objSerialized });
                    
                    _logger.Trace("Executed __Save" + EntityName + ".Save()..Checking for exceptions/validation issues..");
                    // Validation issues are checked before errors, so a result carrying both
                    // becomes a BusinessException and a 400 PersonifyError fault.
                    if (strEntity.HasValidationIssues)
                    {
                        throw ExceptionManager.CreateBusinessException(strEntity);
                    }

                    // Every SaveEntityReturnType derives from CreateEntityReturnType. Otherwise you get an InvalidCastException.
                    if (strEntity.HasException || ((CreateEntityReturnType)strEntity).Exceptions.Count > 0)
                    {
                        throw new RuntimeException(strEntity);
                    }
					
                    _logger.Trace("No exceptions/validation issues..Trying to save to session state..");
                    // State is committed only after both checks pass; a failed save leaves the
                    // state provider unsaved.
                    smgr.Save();

                    _logger.Trace("Saved to session state..trying to serialize the entity to XML...");
                    strSerialized = ((CreateEntityReturnType)strEntity).Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning the result back..");

                }
                else
                {
                    objCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("SaveBusinessEntity");
                    methodSave = objCRUD.GetType().GetMethod("Save");

                    strXml = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogEntityServiceOperationRequest(strXml);

                    _logger.Trace("Trying to deserialize the entity sent..");
                    objSerialized = strXml.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Deserialization completed..getting the state manager ready..");

                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("State mgr instantiated..Extracting EntityGUID from the entity fetched from state..");
                    
                    // The generic path works against the server-side copy kept in state by Create;
                    // its key is the EntityGUID property of the posted entity, and an empty value
                    // stops the save with the explanatory message below.
                    string strEntityGuid = ReflectionHelper.GetBusinessEntityPropertyValue((BusinessEntity)objSerialized, "EntityGUID");
                    if (string.IsNullOrEmpty(strEntityGuid))
                    {
                        throw new RuntimeException("Could not save entity.  Reason: EntityGUID is empty.  Suggestion: You cannot save a read-only/entity-view entity.  If it is read-write entity, it needs to be instantiated by calling 'Create' Service Operation prior to calling 'Save' Service Operation.");
                    }

                    _logger.Trace("EntityGUID is available..fetching it from State Manager");
                    // A GUID unknown to the state provider yields null and stops the save before
                    // the handler runs.
                    object objEntityFromStateMgr = smgr.Get(strEntityGuid);
                    
                    if (objEntityFromStateMgr == null)
                    {
                        throw new RuntimeException("Could not save (no data retrieved from session state)");
                    }
                        
                    _logger.Trace("Fetching from state mgr. succeeded..Trying to execute SaveBusinessEntity.Save()..");
                    // Arguments are the state provider, posted entity, stored copy, model assembly
                    // name and Utils.ComputedAddModOperFromHttpRequest; per the trace text the
                    // handler writes session state itself, so no smgr.Save follows in this branch.
                    SaveEntityReturnType strEntity = (SaveEntityReturnType)methodSave.Invoke(objCRUD, new object[] { smgr, objSerialized, objEntityFromStateMgr, ModelAssemblyName, Utils.ComputedAddModOperFromHttpRequest });
                    _logger.Trace("Executed SaveBusinessEntity.Save() (along with writing to session)..Checking for exceptions/validation issues..");

                    if (strEntity.HasValidationIssues)
                    {
                        throw ExceptionManager.CreateBusinessException(strEntity);
                    }

                    // Every SaveEntityReturnType derives from CreateEntityReturnType. Otherwise you get an InvalidCastException.
                    if (strEntity.HasException || ((CreateEntityReturnType)strEntity).Exceptions.Count > 0)
                    {
                        throw new RuntimeException(strEntity);
                    }

                    _logger.Trace("No exceptions/validation issues..trying to serialize the entity to XML...");
                    strSerialized = ((CreateEntityReturnType)strEntity).Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning the result back..");
                }

                // Empty return; the serialized entity was already stored for the response by
                // AddResponseHeaders.
                return ReturnResponseForEntities(strSerialized);

			}
            catch (BusinessException be)
            {
                // Same fault mapping as Create: business errors give 400 PersonifyError with the
                // short message.
                string message = string.Format("Exception occured while saving {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.DebugException(message, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be); 
            }
            catch (RuntimeException re)
            {
                // Runtime errors give 400 PersonifyRuntimeError with a message naming the entity.
                string message = string.Format("Runtime Exception occured while saving {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.ErrorException(message, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
            }
            catch (Exception ex)
            {
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name whether the save succeeded or threw.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

		}

        /// <summary>
        /// Removes the entity posted in the body and returns the handler's resulting entity
        /// serialized. Dispatch, deserialization and result checks follow the same pattern as Save,
        /// with __Delete plus the entity name as the override class and DeleteBusinessEntity as the
        /// fallback, each exposing a Delete method invoked by reflection.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "Delete", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string Delete(string EntityName)
		{
            
            string strSerialized = string.Empty;

            try
            {
                // Marks this request as running Delete until the finally block clears it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Delete";

                _logger.Debug("{0}In 'Delete' Service Operation{0}=============================", Environment.NewLine);
                Utils.CheckAPIFloorVersion(ModelAssemblyName, EntityName, Utils.ServiceNameType.Create);

                //if Business rule class has been overridden, eg., __Delete<EntityName>, call its Delete method, else DeleteBusinessEntity.Delete
                object objSerialized;
                object objCRUD;
                string strXml;
                MethodInfo methodDelete;

                if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Delete" + EntityName))
                {

                    objCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Delete" + EntityName);
                    methodDelete = objCRUD.GetType().GetMethod("Delete");

                    strXml = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogEntityServiceOperationRequest(strXml);

                    _logger.Trace("Trying to deserialize the entity sent..");

                    // Input format is chosen from the content type, as in Save.
                    objSerialized = strXml.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName),
                        GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Done with deserialization..Getting State Mgr ready..");

                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("State Mgr is ready..Trying to execute (overridden DeleteBusinessEntity) __Delete" + EntityName + ".Delete()..");
                    // The override receives the state provider and posted entity and returns the
                    // same SaveEntityReturnType as Save handlers.
                    SaveEntityReturnType strEntity = (SaveEntityReturnType)methodDelete.Invoke(objCRUD, new object[] { smgr, objSerialized });

                    _logger.Trace("Executed __Delete" + EntityName + ".Delete()..Checking for exceptions/validation issues..");
                    // Validation issues take precedence over runtime errors here too.
                    if (strEntity.HasValidationIssues)
                    {
                        throw ExceptionManager.CreateBusinessException(strEntity);
                    }

                    // Every SaveEntityReturnType derives from CreateEntityReturnType. Otherwise you get an InvalidCastException.
                    if (strEntity.HasException || ((CreateEntityReturnType)strEntity).Exceptions.Count > 0)
                    {
                        throw new RuntimeException(strEntity);
                    }

                    _logger.Trace("No exceptions/validation issues..Trying to save to session state..");
                    // Commits state only after the result passed both checks.
                    smgr.Save();

                    _logger.Trace("Saved to session state...trying to serialize the entity to XML...");
                    strSerialized = ((CreateEntityReturnType)strEntity).Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning the result back..");

                }
                else
                {
                    objCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("DeleteBusinessEntity");
                    methodDelete = objCRUD.GetType().GetMethod("Delete");

                    strXml = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();
                    LogEntityServiceOperationRequest(strXml);

                    _logger.Trace("Trying to deserialize the entity sent..");
                    objSerialized = strXml.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));
                    _logger.Trace("Done with deserialization..Getting State Mgr ready..");

                    IBocStateProvider smgr = BocStateFactory.GetNewInstance();
                    _logger.Trace("State Mgr is ready..trying to fetch the entity from state mgr...");
                    // The stored copy is looked up by the EntityGUID read from the posted entity;
                    // a null lookup aborts with a runtime fault.
                    string strEntityGuid = ReflectionHelper.GetBusinessEntityPropertyValue((BusinessEntity)objSerialized, "EntityGUID");
                    object objEntityFromStateMgr = smgr.Get(strEntityGuid);

                     if (objEntityFromStateMgr == null)
                     {
                         throw new RuntimeException("Could not Delete (no data retrieved from session state)");
                     }

                    _logger.Trace("Trying to execute DeleteBusinessEntity.Delete()..");
                    // Same arguments as the generic Save apart from the add/modify operation
                    // value; per the trace text the handler writes session state itself.
                    SaveEntityReturnType strEntity = (SaveEntityReturnType)methodDelete.Invoke(objCRUD, new object[] { smgr, objSerialized, objEntityFromStateMgr, ModelAssemblyName });
                    
                    _logger.Trace("Executed DeleteBusinessEntity.Delete() (along with writing to session)..Checking for exceptions/validation issues..");
                    if (strEntity.HasValidationIssues)
                    {
                        throw ExceptionManager.CreateBusinessException(strEntity);
                    }

                    // Every SaveEntityReturnType derives from CreateEntityReturnType. Otherwise you get an InvalidCastException.
                    if (strEntity.HasException || ((CreateEntityReturnType)strEntity).Exceptions.Count > 0)
                    {
                        throw new RuntimeException(strEntity);
                    }

                    _logger.Trace("No exceptions/validation issues..trying to serialize the entity to XML...");
                    strSerialized = ((CreateEntityReturnType)strEntity).Businessentity.Serialize(GetOutputFormat());
                    _logger.Trace("Done with serialization..returning the result back..");
                }

                // Empty return; the content is delivered through the request items.
                return ReturnResponseForEntities(strSerialized);

            }
            catch (BusinessException be)
            {
                // Business errors give 400 PersonifyError with the short message.
                string message = string.Format("Exception occured while deleting {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.DebugException(message, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be); 
            }
            catch (RuntimeException re)
            {
                // Runtime errors give 400 PersonifyRuntimeError with a message naming the entity.
                string message = string.Format("Runtime Exception occured while deleting {0} Entity", EntityName);
                _loggerRequestResponseServiceOperations.ErrorException(message, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
            }
            catch (Exception ex)
            {
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

		}

        /// <summary>
        /// Writes the raw request body to a new directory under the configured upload path and
        /// returns a key naming the stored file. The {fileName} template binds the path segment to
        /// fileName, which GetUploadFilePath checks before anything is written.
        /// </summary>
        [WebInvoke(Method = "POST", UriTemplate = "{fileName}", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
        public string FileUpload(string fileName)
        {
            // Set before the outer try so that its finally block always removes it.
            HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "FileUpload";
            string result = null;

            try
            {
                Stopwatch stopwatch;

                try
                {
                    // Times the whole upload for the response trace.
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // A missing or empty configured path aborts before anything touches the disk.
                    if(string.IsNullOrEmpty(Utils.GetDataServicesFileUploadPath()))
                    {
                        throw new RuntimeException("Upload operation cancelled. File Upload Path needs to be configured.");
                    }

					// Dashes are stripped from the unique key, and the key becomes a fresh
					// subdirectory per upload, so two uploads with the same file name land in
					// different folders.
					string uniqueKey = Utils.GetUniqueKey().Replace("-", string.Empty);

					string uploadDirectory = Path.Combine(Utils.GetDataServicesFileUploadPath(), uniqueKey);

                    _logger.Debug("In FileUpload. File Name: {0}", fileName);

                    // Validated before the directory is created, so a rejected name leaves nothing
                    // on disk.
                    string uploadFilePath = GetUploadFilePath(uploadDirectory, fileName);

					_logger.Debug("File upload directory: " + uploadDirectory + "..try to create directory now..");
					// Creates the per-upload directory, including any missing parent directories.
					Directory.CreateDirectory(uploadDirectory);

                    // The entire message body is stored byte for byte; no multipart parsing takes
                    // place.
                    File.WriteAllBytes(uploadFilePath, OperationContext.Current.RequestContext.RequestMessage.ToByteArray());

					// Example: key ab12cd and file name report.pdf give ab12cd_report.pdf.
					result = uniqueKey + "_" + fileName;

                    // Elapsed milliseconds become seconds for the trace, e.g. 1500 ms gives 1.5.
                    return ReturnResponseForServiceOperations(result, stopwatch.ElapsedMilliseconds / 1000.0);
                }
                catch (BusinessException be)
                {
                    // Business errors give 400 PersonifyError with the short message.
                    string message = string.Format("Exception occured while executing FileUpload service operation: {0}", be.ShortMessage);
                    _loggerRequestResponseServiceOperations.DebugException(message, be);
                    throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
                }
                catch (RuntimeException re)
                {
                    string message = string.Format("Runtime exception occured while executing FileUpload service operation: {0}", re.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, re);
                    throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
                }
                catch (Exception ex)
                {
                    // An exception whose inner exception is a QuotaExceededException is reported
                    // as a business error saying the document is too large; any other exception is
                    // logged and converted by ExceptionManager.
                    QuotaExceededException innerException = ex.InnerException as QuotaExceededException;
                    string message = string.Empty;

                    if (innerException != null)
                    {
                        BusinessException be = ExceptionManager.CreateBusinessException(innerException.Message, "The document you are attempting to upload is too large.");
                        message = string.Format("Exception occured while executing FileUpload service operation: {0}", be.ShortMessage);
                        _loggerRequestResponseServiceOperations.DebugException(message, be);
                        throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);                        
                    }

                    message = string.Format("Runtime exception occured while executing FileUpload service operation: {0}", ex.Message);
                    _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                    throw ExceptionManager.CreateDataServiceException(ex);                   
                }
            }
            finally
            {
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }
        }

        private static string GetUploadFilePath(string uploadDirectory, string fileName)
        {
            // Null or empty names are rejected before any path work.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new RuntimeException("Upload operation cancelled. A file name has to be provided.");
            }

            string basePath = Path.GetFullPath(uploadDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.Combine returns fileName alone when it is rooted, so an absolute name is also
            // subject to the prefix test below.
            string filePath = Path.GetFullPath(Path.Combine(basePath, fileName));

            if (!filePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new RuntimeException("Upload operation cancelled. The file name is not valid.");
            }

            return filePath;
        }

        /// <summary>
        /// Accepts a form request carrying exactly one file plus masterCustomerId and subCustomerId
        /// parameters, and passes the file stream to the Upload method of the UploadCusImageMobile
        /// handler class. No override lookup is done here, and the text True is returned once the
        /// handler returns.
        /// </summary>
        [SingleResult, WebInvoke(Method = "Post", BodyStyle = WebMessageBodyStyle.Bare)]
        public string UploadCusImageMobile()
        {
            bool success = false;
            
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Set inside the try, after the stopwatch starts; the finally block removes it.
                HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UploadCusImageMobile";

                HttpRequest request = HttpContext.Current.Request;

                // Zero files and two or more files both fail with the same message.
                if (request.Files.Count != 1)
                {
                    throw new RuntimeException("0 or more than 1 files specified");
                }

                int subCustomerId;
                // request.Params merges query string, form, cookie and server variables. A missing
                // or non-numeric subCustomerId leaves subCustomerId at 0 and the parsed flag
                // false.
                bool subCustomerIdParamParsed = int.TryParse(request.Params["subCustomerId"], out subCustomerId);
                string masterCustomerId = request.Params["masterCustomerId"];
                // Logged before validation, so a failed parse shows SubCustomerId 0 in this line.
                _logger.Debug("In UploadCusImageMobile. MasterCustomerId: {0}. SubCustomerId: {1}", masterCustomerId, subCustomerId);

                // Both values are required; a subCustomerId of 0 that parsed successfully is
                // accepted.
                if (String.IsNullOrEmpty(masterCustomerId) || !subCustomerIdParamParsed)
                {
                    throw new RuntimeException("Both MasterCustomerId and SubCustomerId parameters have to be provided");
                }

                object objCustomCRUD;
                MethodInfo method;

                objCustomCRUD = PersonifyServiceOperationFactory.GetServiceOpClassInstance("UploadCusImageMobile");
                method = objCustomCRUD.GetType().GetMethod("Upload");

                // The stream is passed unread; the handler consumes it.
                Stream stream = request.Files[0].InputStream; // There should be a single file

                object[] methodParams = {masterCustomerId, subCustomerId, stream, ModelAssemblyName};

                // The handler's return value is ignored; only an exception marks failure.
                method.Invoke(objCustomCRUD, methodParams);
                
                _logger.Debug("In UploadCusImageMobile. Image successfully uploaded");

                success = true;

                // success.ToString() yields "True", which becomes the response content.
                return ReturnResponseForServiceOperations(success.ToString(), stopwatch.ElapsedMilliseconds / 1000.0);
            }
            catch (BusinessException be)
            {
                // Business errors give 400 PersonifyError with the short message.
                string message = string.Format("Exception occured while executing UploadCusImageMobile service operation: {0}", be.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(message, be);
                throw new DataServiceException(400, "PersonifyError", be.ShortMessage, "US-EN", be);
            }
            catch (RuntimeException re)
            {
                string message = string.Format("Runtime exception occured while executing UploadCusImageMobile service operation: {0}", re.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, re);
                throw new DataServiceException(400, "PersonifyRuntimeError", message, "US-EN", re);
            }
            catch (Exception ex)
            {
                // Unlike Create, Save and Delete, this general handler logs the exception before
                // converting it.
                string message = string.Format("Runtime exception occured while executing UploadCusImageMobile service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(message, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
            finally
            {
                // Clears the operation name after success or failure.
                HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
            }

        }

        #endregion
        
    }
}
