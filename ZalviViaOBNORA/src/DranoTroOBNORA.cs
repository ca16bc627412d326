using System;
using System.Web;
using System.IO;
using System.Diagnostics;
using System.Data.Services;
using System.Data.Services.Common;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

using Personify.Logging;

using Personify.DataServices.Common.Factories;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Exceptions;
using Personify.DataServices.Common.Interfaces;

using Personify.Persistence;

using Personify.DataServices.Serialization;

using Personify.DataServices.EF.Model.OBNORA.DataModel;

using Personify.DataServices.Common.Constants;
using System.Data.Services.Providers;

using Personify.DataServices.Common;

namespace ZalviVia.OBNORA
{
	[ServiceBehavior(IncludeExceptionDetailInFaults = true), AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	[JSONPSupportBehavior]
	public partial class DranoTroOBNORA : DataService<PersonifyEntitiesOBNORA>
	{
		#region Constants
		const string PersonifyServiceOperationNameKey = "Personify.ServiceOperationName";
		#endregion
		#region Private Variables

		private string _ModelAssemblyName = null;
		#endregion

		private string ModelAssemblyName
		{
			get
			{
				if (string.IsNullOrEmpty(_ModelAssemblyName))
				{
					_ModelAssemblyName = this.GetType().BaseType.GetGenericArguments()[0].Module.Assembly.GetName().Name;
				}
				return _ModelAssemblyName;
			}
		}

		// This method is called only once to initialize service-wide policies.
		public static void InitializeService(DataServiceConfiguration config)
		{
			config.SetEntitySetAccessRule("*", EntitySetRights.All);
			config.SetServiceOperationAccessRule("*", ServiceOperationRights.AllRead);
			config.DataServiceBehavior.MaxProtocolVersion = DataServiceProtocolVersion.V2;
			config.UseVerboseErrors = true;
		}

		SourceFormatEnum GetOutputFormat()
		{
			//The request @URI could have $format in it (JSON format)
			string format = GetFormatFromUri() ?? string.Empty;
			if (string.IsNullOrEmpty(format))
			{
				//No format was found in the URI..retrieve it from the request's header content type
				return GetSourceFormatting(HttpContext.Current.Request.ContentType);
			}
			else
			{
				if (format.ToLower() == "json")
				{
					//Found "$format" in @URI..check if it is JSON
					return SourceFormatEnum.JSON;
				}
				else
				{
					//Found "$format" in @URI..but it is not JSON
					return SourceFormatEnum.XML;
				}
			}
		}

		//The URI could have "$format" in it
		string GetFormatFromUri()
		{
			//The request @URI could have $format in it (JSON format)
			return HttpContext.Current.Request.QueryString["$format"]; 
		}

		SourceFormatEnum GetSourceFormatting(string ContentType)
		{
			if (!string.IsNullOrEmpty(ContentType))
			{
				if (ContentType.ToLower().Contains("application/json"))
				{
					return SourceFormatEnum.JSON;													
					
				}
				else
				{
					return SourceFormatEnum.XML;
				}
			}
			else
			{
				return SourceFormatEnum.XML;			
			}
		}

		//The whole body is hidden in the WCF messaging layer, it is started before our service handling code kicks in and ends after our service handling code exits.
		//However, we realized that the response stream still can be accessed via HttpContext. This is actually a hack since we could not find a way to access the response sooner
		//or via static methods (the way how Response can be accessed via HttpContext) to get the response stream before exiting our service handling code. 
		void AddResponseHeaders(string Content)
		{
			HttpContext.Current.Items["response_content"] = Content;
			HttpContext.Current.Response.Headers.Add("Response-Handled", "true");
		}

		string ReturnResponseForEntities(string Content)
        {
			AddResponseHeaders(Content);

            if (_loggerRequestResponseEntities.IsTraceEnabled)
            {
                _loggerRequestResponseEntities.Trace("{0}Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterEntityResponse(Content));
            }
 
            return string.Empty;
        }

		string ReturnResponseForServiceOperations(string Content, double secondsElapsed=0)
		{
			AddResponseHeaders(Content);

			if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
			{
				_loggerRequestResponseServiceOperations.Trace("Took {2} s.{0}Serialized Response Content: {1}", Environment.NewLine, new SOLogFilter().FilterServiceOperationResponse(Content), secondsElapsed);
			}
 
			return string.Empty;
		}

		void LogEntityServiceOperationRequest(string request)    
        {
            if (_loggerRequestResponseEntities.IsTraceEnabled)
            {
                _loggerRequestResponseEntities.Trace("Request Message Content: {0}", new SOLogFilter().FilterServiceOperationRequest(request));
            }
        }

		void LogServiceOperationRequest(string request)
		{
			if (_loggerRequestResponseServiceOperations.IsTraceEnabled)
			{
				_loggerRequestResponseServiceOperations.Trace("Request Message Content: {0}", new SOLogFilter().FilterServiceOperationRequest(request));
			}
		}

		#region CRUD Service Ops

		/// <summary>
		/// Create service operation - This Service Operation will create an instance of a PersonifyEntitiesOBNORA.DataModel type sent in as a parameter.  Example: Create Company
		/// </summary>
		/// <param name="EntityName"></param>
		/// <returns></returns>
		[WebGet(UriTemplate = "Create", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string Create(string EntityName)
		{
			string SerializedEntity = string.Empty;

			try
			{								
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Create";

				_logger.Debug("{0}In 'Create' Service Operation{0}=============================", Environment.NewLine);

				Utils.CheckAPIFloorVersion(ModelAssemblyName, EntityName);

				if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Create" + EntityName))
				{
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Create" + EntityName);
					MethodInfo methodCreateNew = objInstance.GetType().GetMethod("CreateNew");

					_logger.Trace("Trying to execute (overridden CreateBusinessEntity) __Create" + EntityName + ".CreateNew()..");

					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					CreateEntityReturnType CreateBusinessEntityReturn = (CreateEntityReturnType)methodCreateNew.Invoke(objInstance, new object[] { bocStateManager });

					if (CreateBusinessEntityReturn.Exceptions.Count > 0)
					{
						throw new RuntimeException(null, CreateBusinessEntityReturn.Exceptions);
					}

					_logger.Trace("Executed __Create" + EntityName + ".CreateNew() successfully..Trying to write to session state..");

					bocStateManager.Save();

					_logger.Trace("Saved to session state..trying to serialize the entity to XML..");

					SerializedEntity = CreateBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning entity back to consumer");
				}
				else
				{
					_logger.Trace("Trying to create get hold of CreateBusinessEntity.CreateNew..");
					
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("CreateBusinessEntity");
					MethodInfo methodCreateNew = objInstance.GetType().GetMethod("CreateNew");

					_logger.Trace("Getting State Mgr ready..");

					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					_logger.Trace("State Mgr. is ready..Trying to execute CreateBusinessEntity.CreateNew()..");

					CreateEntityReturnType CreateBusinessEntityReturn = (CreateEntityReturnType)methodCreateNew.Invoke(objInstance, new object[] { bocStateManager, EntityName, ModelAssemblyName });

					_logger.Trace("Executed successfully..checking for exceptions in the result..");

					if (CreateBusinessEntityReturn.Exceptions.Count > 0)
					{
						throw new RuntimeException(null, CreateBusinessEntityReturn.Exceptions);
					}

					_logger.Trace("No Exceptions found..trying to serialize the entity to XML..");

					SerializedEntity = CreateBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning entity back to consumer");
				}

				return ReturnResponseForEntities(SerializedEntity);
			}
			catch (BusinessException ex)
			{
				// We don't want to handle BusinessException as WCF/DataService error causes problem with DSWS
				var msg = string.Format("Exception occured while creating {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.DebugException(msg, ex);
				throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
			}
			catch (RuntimeException ex)
			{
				var msg = string.Format("Runtime Exception occured while creating {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", ex);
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
		/// 'Save' Service Operation creates/updates an instance of a PersonifyEntitiesOBNORA.DataModel type sent in as a parameter.  Example: Save CompanyId or Save CompanyId and CompanyAddress
		/// </summary>
		/// <param name="EntityName"></param>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "Save", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string Save(string EntityName)
		{
			string SerializedEntity = string.Empty;

			try
			{				
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Save";
				_logger.Debug("{0}In 'Save' Service Operation{0}=============================", Environment.NewLine);

				//Search SaveBusinessEntity inheritors in the service layer
				if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Save" + EntityName))
				{
					//Overridden entry point found
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Save" + EntityName);
					MethodInfo methodSave = objInstance.GetType().GetMethod("Save");

					//Read the request message and load it into buffer for processing
					string requestRawMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

					LogEntityServiceOperationRequest(requestRawMessage);

					_logger.Trace("Trying to deserialize the entity sent..");

					//Deserialize the buffer into a strongly typed businses entity object
					object objBusinessEntity = requestRawMessage.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization completed..Instantiating State Mgr..");
					
					//Initialize the Business Object Container
					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					_logger.Trace("State Mgr is ready..Trying to execute (overridden SaveBusinessEntity) __Save" + EntityName + ".Save() using the StateMgr..");

					//Inject the strong typed object from the message buffer into the method and save the entity
					SaveEntityReturnType SaveBusinessEntityReturn = (SaveEntityReturnType)methodSave.Invoke(objInstance, new object[] { bocStateManager, objBusinessEntity });

					_logger.Trace("Executed __Save" + EntityName + ".Save()..Checking for exceptions/validation issues..");

					if (SaveBusinessEntityReturn.HasValidationIssues)
					{
						//One or more of the entities that have been passed in the message buffer had validation issues (most likely sent from presentation layer)
						throw ExceptionManager.CreateBusinessException(SaveBusinessEntityReturn);
					}
					else if ((SaveBusinessEntityReturn.HasException) || (SaveBusinessEntityReturn.Exceptions.Count > 0))
					{
						//There were exceptions during the save operation.  Throw Runtime Error
						throw new RuntimeException(SaveBusinessEntityReturn);
					}

					_logger.Trace("No exceptions/validation issues..Trying to save to session state..");

					bocStateManager.Save();

					_logger.Trace("Saved to session state..trying to serialize the entity to XML...");

					//Serialize the save result into an XML string to be returned to the consumer.
					SerializedEntity = SaveBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning the result back..");
				}
				else
				{
					//Default entry point - No overridden point found in the service layer.
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("SaveBusinessEntity");
					MethodInfo methodSave = objInstance.GetType().GetMethod("Save");

					//Read the request message and load it into buffer for processing
					string requestRawMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

					LogEntityServiceOperationRequest(requestRawMessage);

					_logger.Trace("Trying to deserialize the entity sent..");

					//Deserialize the buffer into a strongly typed businses entity object
					object objBusinessEntity = requestRawMessage.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Deserialization completed..getting the state manager ready..");

					//Initialize the Business Object Container
					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					_logger.Trace("State mgr instantiated..Extracting EntityGUID from the entity fetched from state..");

					//Obtain the EntityGUID of the incoming entity (we use this to fetch the entity from state mgr)
					string EntityGUID = ReflectionHelper.GetBusinessEntityPropertyValue((BusinessEntity)objBusinessEntity, "EntityGUID");

					if (string.IsNullOrEmpty(EntityGUID))
					{
						throw new RuntimeException("Could not save entity.  Reason: EntityGUID is empty.  Suggestion: You cannot save a read-only/entity-view entity.  If it is read-write entity, it needs to be instantiated by calling 'Create' Service Operation prior to calling 'Save' Service Operation.");
					}

					_logger.Trace("EntityGUID is available..fetching it from State Manager");
					//Retrieve the entity stored in session state.  
					object storedEntity = bocStateManager.Get(EntityGUID);
					if (storedEntity == null)
					{
						//Data was not found in session state for the incoming entity.  Thow a runtime error
						throw new RuntimeException("Could not save (no data retrieved from session state)");
					}

					_logger.Trace("Fetching from state mgr. succeeded..Trying to execute SaveBusinessEntity.Save()..");

					//Inject the strong typed object from the message buffer into the method and save the entity
					SaveEntityReturnType SaveBusinessEntityReturn = (SaveEntityReturnType)methodSave.Invoke(objInstance, new object[] { bocStateManager, objBusinessEntity, storedEntity, ModelAssemblyName, Utils.ComputedAddModOperFromHttpRequest});

					_logger.Trace("Executed SaveBusinessEntity.Save() (along with writing to session)..Checking for exceptions/validation issues..");

					if (SaveBusinessEntityReturn.HasValidationIssues)
					{
						//One or more of the entities that have been passed in the message buffer had validation issues (most likely sent from presentation layer)
						throw ExceptionManager.CreateBusinessException(SaveBusinessEntityReturn);
					}
					else if ((SaveBusinessEntityReturn.HasException) || (SaveBusinessEntityReturn.Exceptions.Count > 0))
					{
						//There were exceptions during the save operation.  Throw Runtime Error
						throw new RuntimeException(SaveBusinessEntityReturn);
					}

					_logger.Trace("No exceptions/validation issues..trying to serialize the entity to XML...");

					//Serialize the save result into an XML string to be returned to the consumer.
					SerializedEntity = SaveBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning the result back..");
				}

				return ReturnResponseForEntities(SerializedEntity);
			}
			catch (BusinessException ex)
			{
				//We don't want to handle BusinessException as WCF/DataService error causes problem with DSWS
				var msg = string.Format("Exception occured while saving {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.DebugException(msg, ex);
				throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
			}
			catch (RuntimeException ex)
			{
				var msg = string.Format("Runtime Exception occured while saving {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", ex);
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
		/// Delete operation available: Deletes the entity
		/// </summary>
		/// <param name="EntityName"></param>
		/// <returns></returns>
		[WebInvoke(Method = "POST", UriTemplate = "Delete", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string Delete(string EntityName)
		{
			string SerializedEntity = string.Empty;

			try
			{					
				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "Delete";
				_logger.Debug("{0}In 'Delete' Service Operation{0}=============================", Environment.NewLine);

				Utils.CheckAPIFloorVersion(ModelAssemblyName, EntityName);

				//Search DeleteBusinessEntity inheritors in the service layer
				if (PersonifyServiceOperationFactory.IsClassDefinedInAnyAssembly("__Delete" + EntityName))
				{
					//Overridden entry point found
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("__Delete" + EntityName);
					MethodInfo methodDelete = objInstance.GetType().GetMethod("Delete");

					//Read the request message and load it into buffer for processing
					string requestRawMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

					LogEntityServiceOperationRequest(requestRawMessage);

					_logger.Trace("Trying to deserialize the entity sent..");

					//Deserialize the buffer into a strongly typed businses entity object
					object objBusinessEntity = requestRawMessage.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Done with deserialization..Getting State Mgr ready..");

					//Initialize the Business Object Container
					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					_logger.Trace("State Mgr is ready..Trying to execute (overridden DeleteBusinessEntity) __Delete" + EntityName + ".Delete()..");

					//Inject the strong typed object from the message buffer into the method and save the entity
					SaveEntityReturnType DeleteBusinessEntityReturn = (SaveEntityReturnType)methodDelete.Invoke(objInstance, new object[] { bocStateManager, objBusinessEntity });

					_logger.Trace("Executed __Delete" + EntityName + ".Delete()..Checking for exceptions/validation issues..");

					if (DeleteBusinessEntityReturn.HasValidationIssues)
					{
						//One or more of the entities that have been passed in the message buffer had validation issues (most likely sent from presentation layer)
						throw ExceptionManager.CreateBusinessException(DeleteBusinessEntityReturn);
					}
					else if ((DeleteBusinessEntityReturn.HasException) || (DeleteBusinessEntityReturn.Exceptions.Count > 0))
					{
						//There were exceptions during the save operation.  Throw Runtime Error
						throw new RuntimeException(DeleteBusinessEntityReturn);
					}

					_logger.Trace("No exceptions/validation issues..Trying to save to session state..");

					bocStateManager.Save();

					_logger.Trace("Saved to session state...trying to serialize the entity to XML...");

					//Serialize the save result into an XML string to be returned to the consumer.
					SerializedEntity = DeleteBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning the result back..");
				}
				else
				{
					//Default entry point - No overridden point found in the service layer.
					object objInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("DeleteBusinessEntity");
					MethodInfo methodDelete = objInstance.GetType().GetMethod("Delete");

					//Read the request message and load it into buffer for processing
					string requestRawMessage = OperationContext.Current.RequestContext.RequestMessage.ToReadableString();

					LogEntityServiceOperationRequest(requestRawMessage);

					_logger.Trace("Trying to deserialize the entity sent..");

					//Deserialize the buffer into a strongly typed businses entity object
					object objBusinessEntity = requestRawMessage.ToBusinessEntity(ReflectionHelper.GetBusinessEntityType(EntityName, ModelAssemblyName), GetSourceFormatting(HttpContext.Current.Request.ContentType));

					_logger.Trace("Done with deserialization..Getting State Mgr ready..");

					//Initialize the Business Object Container
					IBocStateProvider bocStateManager = BocStateFactory.GetNewInstance();

					_logger.Trace("State Mgr is ready..trying to fetch the entity from state mgr...");

					//Retrieve the entity stored in session state.  
					string EntityGUID = ReflectionHelper.GetBusinessEntityPropertyValue((BusinessEntity)objBusinessEntity, "EntityGUID");
					object storedEntity = bocStateManager.Get(EntityGUID);
					if (storedEntity == null)
					{
						//Data was not found in session state for the incoming entity.  Thow a runtime error
						throw new RuntimeException("Could not Delete (no data retrieved from session state)");
					}

					_logger.Trace("Trying to execute DeleteBusinessEntity.Delete()..");

					//Inject the strong typed object from the message buffer into the method and save the entity
					SaveEntityReturnType DeleteBusinessEntityReturn = (SaveEntityReturnType)methodDelete.Invoke(objInstance, new object[] { bocStateManager, objBusinessEntity, storedEntity, ModelAssemblyName });

					_logger.Trace("Executed DeleteBusinessEntity.Delete() (along with writing to session)..Checking for exceptions/validation issues..");

					if (DeleteBusinessEntityReturn.HasValidationIssues)
					{
						//One or more of the entities that have been passed in the message buffer had validation issues (most likely sent from presentation layer)
						throw ExceptionManager.CreateBusinessException(DeleteBusinessEntityReturn);
					}
					else if ((DeleteBusinessEntityReturn.HasException) || (DeleteBusinessEntityReturn.Exceptions.Count > 0))
					{
						//There were exceptions during the save operation.  Throw Runtime Error
						throw new RuntimeException(DeleteBusinessEntityReturn);
					}

					_logger.Trace("No exceptions/validation issues..trying to serialize the entity to XML...");

					//Serialize the save result into an XML string to be returned to the consumer.
					SerializedEntity = DeleteBusinessEntityReturn.Businessentity.Serialize(GetOutputFormat());

					_logger.Trace("Done with serialization..returning the result back..");
				}

				return ReturnResponseForEntities(SerializedEntity);
			}
			catch (BusinessException ex)
			{
				//We don't want to handle BusinessException as WCF/DataService error causes problem with DSWS
				var msg = string.Format("Exception occured while deleting {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.DebugException(msg, ex);
				throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
			}
			catch (RuntimeException ex)
			{
				var msg = string.Format("Runtime Exception occured while deleting {0} Entity", EntityName);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", ex);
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

		#endregion

		#region FileUpload service operation

		[WebInvoke(Method = "POST", UriTemplate = "{fileName}", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string FileUpload(string fileName)
        {
			HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "FileUpload";

			string encodedFileName = null;

			try
			{										
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();

                if (string.IsNullOrEmpty(Utils.GetDataServicesFileUploadPath()))
                {
                    throw new RuntimeException("Upload operation cancelled. File Upload Path needs to be configured.");
                }
				
				var uploadFolder = Utils.GetUniqueKey().Replace("-", String.Empty);
				var directoryName = Path.Combine(Utils.GetDataServicesFileUploadPath(), uploadFolder);
				_logger.Debug("File upload directory: " + directoryName + "..try to create directory now..");

				Directory.CreateDirectory(directoryName);

				_logger.Debug("In FileUpload. File Name: {0}", fileName);
				fileName = Path.GetFileName(fileName);
				File.WriteAllBytes(Path.Combine(directoryName, fileName), OperationContext.Current.RequestContext.RequestMessage.ToByteArray());
				encodedFileName = uploadFolder + "_" + fileName;

				return ReturnResponseForServiceOperations(encodedFileName, (double)stopwatch.ElapsedMilliseconds / 1000);
			}
			catch (BusinessException ex)
			{
				var msg = string.Format("Exception occured while executing FileUpload service operation: {0}", ex.ShortMessage);
				_loggerRequestResponseServiceOperations.DebugException(msg, ex);
				throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
			}
			catch (RuntimeException ex)
			{
				var msg = string.Format("Runtime exception occured while executing FileUpload service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", ex);
			}
			catch (Exception ex)
			{
				QuotaExceededException exInner = ex.InnerException as QuotaExceededException;
				string msg = string.Empty;
				if (exInner != null)
				{
					var businessException = ExceptionManager.CreateBusinessException(exInner.Message, "The document you are attempting to upload is too large.");
					msg = string.Format("Exception occured while executing FileUpload service operation: {0}", businessException.ShortMessage);
					_loggerRequestResponseServiceOperations.DebugException(msg, businessException);
					throw new DataServiceException(400, "PersonifyError", businessException.ShortMessage, "US-EN", businessException);
				}

				msg = string.Format("Runtime exception occured while executing FileUpload service operation: {0}", ex.Message);
				_loggerRequestResponseServiceOperations.ErrorException(msg, ex);
				throw ExceptionManager.CreateDataServiceException(ex);
			}
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}
		#endregion

		#region UploadCusImageMobile

		[WebInvoke(Method = "Post", BodyStyle = WebMessageBodyStyle.Bare), SingleResult]
		public string UploadCusImageMobile()
		{
			bool status = false;
			
			try
            {
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();

				HttpContext.Current.Items[PersonifyServiceOperationNameKey] = "UploadCusImageMobile";

                var httpRequest = HttpContext.Current.Request;

                if (httpRequest.Files.Count != 1)
                {
                    throw new RuntimeException("0 or more than 1 files specified");
                }

				int subCustomerId;
				bool parsedSubCustomerId = int.TryParse(httpRequest.Params["subCustomerId"], out subCustomerId);
				var masterCustomerId = httpRequest.Params["masterCustomerId"];
				_logger.Debug("In UploadCusImageMobile. MasterCustomerId: {0}. SubCustomerId: {1}", masterCustomerId, subCustomerId);				

				if (string.IsNullOrEmpty(masterCustomerId) || !parsedSubCustomerId)
                {
					throw new RuntimeException("Both MasterCustomerId and SubCustomerId parameters have to be provided");
                }

                var serviceOperationInstance = PersonifyServiceOperationFactory.GetServiceOpClassInstance("UploadCusImageMobile");
                var uploadMethod = serviceOperationInstance.GetType().GetMethod("Upload");

                var image = httpRequest.Files[0].InputStream;

				var methodParams = new object[] { masterCustomerId, subCustomerId, image, ModelAssemblyName };

                uploadMethod.Invoke(serviceOperationInstance, methodParams);
                _logger.Debug("In UploadCusImageMobile. Image successfully uploaded");

                status = true;

				return ReturnResponseForServiceOperations(status.ToString(), (double)stopwatch.ElapsedMilliseconds / 1000);
            }
            catch (BusinessException ex)
            {
                var msg = string.Format("Exception occured while executing UploadCusImageMobile service operation: {0}", ex.ShortMessage);
                _loggerRequestResponseServiceOperations.DebugException(msg, ex);
                throw new DataServiceException(400, "PersonifyError", ex.ShortMessage, "US-EN", ex);
            }
            catch (RuntimeException ex)
            {
                var msg = string.Format("Runtime exception occured while executing UploadCusImageMobile service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw new DataServiceException(400, "PersonifyRuntimeError", msg, "US-EN", ex);
            }
            catch (Exception ex)
            {
                var msg = string.Format("Runtime exception occured while executing UploadCusImageMobile service operation: {0}", ex.Message);
                _loggerRequestResponseServiceOperations.ErrorException(msg, ex);
                throw ExceptionManager.CreateDataServiceException(ex);
            }
			finally
			{
				HttpContext.Current.Items.Remove(PersonifyServiceOperationNameKey);
			}
		}

		#endregion
	}
}
