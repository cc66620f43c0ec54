using UnityEngine;
using System.Security.Cryptography;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Provides an interface for storing and retrieving persistent data to and from the filesystem.
    /// </summary>
    internal interface IFileStore
    {
        /// <summary>
        /// Writes a sequence of bytes to a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to be written to.  This is relative to the filestore.</param>
        /// <param name='value'>The object to be written to the file.</param>
        void PutItem(string name, byte[] value);
        /// <summary>
        /// Writes a sequence of strings to a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to be written to.  This is relative to the filestore.</param>
        /// <param name='value'>The object to be written to the file.</param>
        void PutItem(string name, string[] value);
        /// <summary>
        /// Writes a string to a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to be written to.  This is relative to the filestore.</param>
        /// <param name='value'>The object to be written to the file.</param>
        void PutItem(string name, string value);

        /// <summary>
        /// Gets a sequence of bytes from a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to get the data from.  This is relative to the filestore.</param>
        byte[] GetItem(string name);
        /// <summary>
        /// Gets a sequence of strings from a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to get the data from.  This is relative to the filestore.</param>
        string[] GetStringItems(string name);
        /// <summary>
        /// Gets a string from a file/directory stored in the filestore.
        /// </summary>
        /// <param name='name'>The file to get the data from.  This is relative to the filestore.</param>
        string GetStringItem(string name);

        /// <summary>
        /// Deletes an item from the filestore.
        /// </summary>
        /// <param name='name'>The item to delete.  This is relative to the filestore.</param>
        void DeleteItem(string name);
        /// <summary>
        /// Deletes a sub-filestore.
        /// </summary>
        /// <param name='name'>The directory name.  This is relative to the filestore.</param>
        void DeleteSubStore(string name);
        /// <summary>
        /// Deletes the current filestore.
        /// </summary>
        void DeleteAll();
        
        /// <summary>
        /// Determines if the specified path or item exists in the filestore.
        /// </summary>
        /// <param name='name'>The item name.  This is relative and can contain subdirectories in the form of a path.</param>
        bool HasItem(string name);
        /// <summary>
        /// Determines if the specified sub-filestore exists in the filestore.
        /// </summary>
        /// <param name='name'>The item name.  This is a directory with a path.</param>
        bool HasSubStore(string name);

        /// <summary>
        /// Creates a filestore given the 'subPath'.  This path will be relative to the 'this' filestore.
        /// </summary>
        /// <param name='subPath'>The filestore to be created.  This is a relative path.</param>
        IFileStore CreateSubFileStore(string subPath);

        /// <summary>
        /// Returns the relative filestore path to 'this' filestore instance.  This is in the
        /// format of {subpath1}/{subpath2}/.../{subpathN}.  The name of 'this' filestore is the
        /// last entry.
        /// </summary>
        string[] GetSubStorePath();
        
        /// <summary>
        /// Returns the cache path for 'this' filestore.  This value will be passed to the
        /// constructor of the filestore.
        /// </summary>
        string GetCachePath();

        /// <summary>
        /// Returns the name of 'this' filestore.  This is the last entry in the path.
        /// </summary>
        string GetStoreName();
    }
}
