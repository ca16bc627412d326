// Stand-ins for the vendor framework's classes that the services reach by name through the factory: the default
// Create/Save/Delete of a business entity kept in session state, and the file operations over the folders that
// Web.config's appSettings name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Personify.DataServices.Common.Helpers;
using Personify.DataServices.Common.Interfaces;
using Personify.Persistence;

namespace Stubs.Operations
{
    public class CreateBusinessEntity
    {
        public CreateEntityReturnType CreateNew(IBocStateProvider state, string entityName, string modelAssemblyName)
        {
            var result = new CreateEntityReturnType();
            var type = ReflectionHelper.GetBusinessEntityType(entityName, modelAssemblyName);
            if (type == null)
            {
                result.Exceptions.Add(new ArgumentException(string.Format("{0} has no business entity named '{1}'.", modelAssemblyName, entityName)));
                return result;
            }
            result.Businessentity = (BusinessEntity)Activator.CreateInstance(type);
            result.Businessentity.EntityGUID = Guid.NewGuid().ToString();
            state.Put(result.Businessentity.EntityGUID, result.Businessentity);
            state.Save();
            return result;
        }
    }

    public class SaveBusinessEntity
    {
        public SaveEntityReturnType Save(IBocStateProvider state, object incoming, object stored, string modelAssemblyName, string addModOper)
        {
            var result = new SaveEntityReturnType();
            var entity = (BusinessEntity)stored;
            if (incoming.GetType() != stored.GetType())
            {
                result.ValidationIssues.Add(string.Format("The entity sent is a {0}, but the entity kept under {1} is a {2}.", incoming.GetType().Name, entity.EntityGUID, stored.GetType().Name));
                return result;
            }
            foreach (var property in stored.GetType().GetProperties().Where(p => p.CanWrite && p.Name != "Fields"))
            {
                var value = property.GetValue(incoming);
                if (value != null)
                {
                    property.SetValue(stored, value);
                }
            }
            foreach (var field in ((BusinessEntity)incoming).Fields)
            {
                entity.Fields[field.Key] = field.Value;
            }
            state.Put(entity.EntityGUID, entity);
            state.Save();
            result.Businessentity = entity;
            return result;
        }
    }

    public class DeleteBusinessEntity
    {
        public SaveEntityReturnType Delete(IBocStateProvider state, object incoming, object stored, string modelAssemblyName)
        {
            var entity = (BusinessEntity)stored;
            state.Remove(entity.EntityGUID);
            state.Save();
            return new SaveEntityReturnType { Businessentity = entity };
        }
    }

    public class DownloadFile
    {
        /// <summary>The full path of the file in the download folder of that resource type, or "" where there is none.</summary>
        public string Download(string downloadResourceType, string fileName, string additionalPathExtension, string modelAssemblyName)
        {
            var folder = Path.GetFullPath(Path.Combine(Utils.GetFolderSetting("DataServicesFileDownloadPath"), downloadResourceType ?? string.Empty));
            var path = Path.GetFullPath(Path.Combine(folder, additionalPathExtension ?? string.Empty, fileName ?? string.Empty));
            return path.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(path) ? path : string.Empty;
        }
    }

    /// <summary>The calendar data behind an id lives in the vendor's database; one event whose UID is the id stands in.</summary>
    public class DownloadICSFile
    {
        public string GenerateICSFile(string icsid)
        {
            var now = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            return string.Join("\r\n", "BEGIN:VCALENDAR", "VERSION:2.0", "PRODID:-//ZalviVia//ICSFileDownload//EN", "BEGIN:VEVENT",
                "UID:" + icsid, "DTSTAMP:" + now, "DTSTART:" + now, "SUMMARY:" + icsid, "END:VEVENT", "END:VCALENDAR", string.Empty);
        }
    }

    public class DownloadZippedFolder
    {
        /// <summary>Zips the named files of that folder, each under its alias; returns the zip's full path.</summary>
        public string Download(string downloadResourceType, string folderName, Dictionary<string, string> fileNamesToAliases, int compressionLevel)
        {
            var folder = Path.Combine(Utils.GetFolderSetting("DataServicesFileDownloadPath"), downloadResourceType, folderName);
            var zipPath = Path.Combine(Path.GetTempPath(), Utils.GetUniqueKey(), folderName + ".zip");
            var level = compressionLevel == 0 ? CompressionLevel.NoCompression : compressionLevel < 6 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (var file in fileNamesToAliases)
                {
                    zip.CreateEntryFromFile(Path.Combine(folder, file.Key), string.IsNullOrEmpty(file.Value) ? file.Key : file.Value, level);
                }
            }
            return zipPath;
        }
    }

    public class AddUpdateCartWorkflowData
    {
        /// <summary>Keeps the workflow data of a cart item; the services pass the first two values empty.</summary>
        public void Upload(string masterCustomerId, string subCustomerId, long shoppingCartItemId, byte[] data)
        {
            var folder = Utils.GetFolderSetting("CartWorkflowDataPath");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, shoppingCartItemId + ".xml"), data);
        }
    }

    public class UploadCusImageMobile
    {
        public void Upload(string masterCustomerId, int subCustomerId, Stream image, string modelAssemblyName)
        {
            var folder = Utils.GetFolderSetting("CustomerImagePath");
            Directory.CreateDirectory(folder);
            using (var file = File.Create(Path.Combine(folder, masterCustomerId + "_" + subCustomerId)))
            {
                image.CopyTo(file);
            }
        }
    }
}
