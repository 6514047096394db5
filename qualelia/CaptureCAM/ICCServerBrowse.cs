/*
 * Session-based contract for browsing and editing the server's file system remotely. Every
 * operation is two-way, so callers wait for the reply even for writes, renames and deletes.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace qualelia.CaptureCAM
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface ICCServerBrowse
    {
        /// <summary>
        /// Check version of WCF compatible with client interface version. 
        /// Future server versions can be backwards compatible...
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool IsValidVersion(string version);


        [OperationContract(IsOneWay = false)]
        List<ServerDriveInfo> GetDrives();
        [OperationContract(IsOneWay = false)]
        List<string> GetDirectories(string path);
        [OperationContract(IsOneWay = false)]
        List<string> GetFiles(string path);
        [OperationContract(IsOneWay = false)]
        List<ServerFileInfo> GetFilesInFolder(string path, string searchPattern);
        /// <summary>
        /// Returns the whole file as a single byte array in one message.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        byte[] GetImage(string path);
        
        [OperationContract(IsOneWay = false)]
        bool FileExists(string path);
        [OperationContract(IsOneWay = false)]
        bool DirExists(string path);
        /// <summary>
        /// Returns a string rather than a success flag.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        string CreateNewDirectory(string path);
        [OperationContract(IsOneWay = false)]
        bool Rename(string sourcePath, string destPath);
        [OperationContract(IsOneWay = false)]
        bool Delete(string path);
        /// <summary>
        /// Sends the complete content in one message rather than streaming it.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool WriteFile(string path, byte[] content);
        
        /// <summary>
        /// Takes a location string and returns storage figures for it; GetVideoStorageInfo does the
        /// same for video storage.
        /// </summary>
        [OperationContract(IsOneWay=false)]
        ServerStorageInfo GetStorageInfo(string location);
        [OperationContract(IsOneWay=false)]
        VideoStorageInfo GetVideoStorageInfo(string location);
    }
}
