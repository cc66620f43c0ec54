using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// A collection of getters and setters that is used to provide
    /// an object with session specific values.
    /// </summary>
    internal interface ISessionValues
    {
        /// <summary>
        /// Insert a value into the session
        /// </summary>
        void PutItem(string name, object value);

        /// <summary>
        /// Does a type-checked retrieval of the named value.  Note, this
        /// is useful when attempting to retrieve structures (ex. JSONObject)
        /// other basic types likes ints and floats can be stored within the
        /// session.
        /// </summary>
        object GetItem(string name);

        /// <summary>
        /// Does a type-checked retrieval of the named value.  Note, this
        /// is useful when attempting to retrieve structures (ex. JSONObject)
        /// other basic types likes ints and floats can be stored within the
        /// session.
        /// </summary>
        object GetItem(string name, object defaultValue);

        /// <summary>
        /// Quieries the type of the named-value and yields true if the value
        /// exists as the required type.  non-destructive, value is only changed
        /// changed if getter returns true.
        /// </summary>
        bool GetItemValue(string name, ref ISessionValues value);

        /// <summary>
        /// Queries for a value by its type name as a string.
        /// </summary>
        bool GetItemValue<T>(string name, ref T value); 
        
        /// <summary>
        /// Turns an untyped list, such as a parsed JSON array, into a typed array.
        /// </summary>
        T[] ConvertToArray<T>(List<object> list);
    }
}
