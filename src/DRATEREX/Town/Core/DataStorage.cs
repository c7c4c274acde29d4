/*
 * Static JSON persistence built on FullSerializer. Objects are serialized to fsData and written as
 * compressed or pretty text, and loads go from a file or string through fsData back to an object
 * of the requested Type. Read, parse, delete and deserialize failures are caught and logged as
 * warnings, and load methods report them through null fsData or a false result instead of
 * throwing.
 */
using System;
using System.IO;
using FullSerializer;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DataStorage
    {
        private static readonly fsSerializer _serializer = new fsSerializer();

        /// <summary>
        /// Captured once when the class is initialized.
        /// </summary>
        protected static string _saveDataLocation = Application.persistentDataPath;

        public static void StoreObjectToFile( object objToStore, string storageLocation, bool needPrettyJson = false )
        {
            fsData data;
            // Serialization runs outside the try, so a failure or warning raised by
            // AssertSuccessWithoutWarnings reaches the caller; only directory and write errors are
            // logged here.
            _serializer.TrySerialize( objToStore.GetType(), objToStore, out data ).AssertSuccessWithoutWarnings();
            try
            {
                // Creates any missing parent directories and leaves existing ones alone.
                Directory.CreateDirectory(Path.GetDirectoryName(storageLocation));
                File.WriteAllText( storageLocation, needPrettyJson ? fsJsonPrinter.PrettyJson( data ) : fsJsonPrinter.CompressedJson( data ) );

            }
            catch (Exception ex)
            {
                Debug.Log("Problem during saving, current process not saved.\n" + ex);
            }
        }

        public static bool LoadObjectFromFile(string storageLocation, Type objectType, out object objData) 
        {
            objData = null;

            // A missing or unparsable file gives null data, which is still passed on and handled
            // inside LoadObjectFromJSONData's try.
            fsData data = LoadJSONDataFromFile(storageLocation);

            return LoadObjectFromJSONData(data, objectType, out objData);
        }

        public static bool LoadObjectFromString(string json, Type objectType, out object objData)
        {
            objData = null;

            fsData data = LoadJSONDataFromString(json);

            return LoadObjectFromJSONData(data, objectType, out objData);
        }

        private static fsData LoadJSONDataFromFile( string storageLocation )
        {
            fsData data = null;    
            try
            {
                var jsonData = File.ReadAllText( storageLocation );
                data = fsJsonParser.Parse( jsonData );
            }
            catch ( Exception ex )
            {
                Debug.LogWarning( "Failed loading JSON data: " + ex );
            }

            return data;
        }

        public static fsData  LoadJSONDataFromString(string jsonString)
        {
            fsData data = null;    
            try
            {
                data = fsJsonParser.Parse(jsonString);
            }
            catch ( Exception ex )
            {
                Debug.LogWarning( "Failed loading JSON data: " + ex );
            }
            
            return data;
        }

        public static bool LoadObjectFromJSONData(fsData jsonData, Type objectType, out object returnedObject) 
        {
            #region LOAD
            var returnValue = true;

            returnedObject = null;

            try
            {
                // Warnings count as failure too: any exception here, including one from
                // AssertSuccessWithoutWarnings, makes the method return false.
                _serializer.TryDeserialize( jsonData, objectType, ref returnedObject ).AssertSuccessWithoutWarnings();
            }
            catch ( Exception ex )
            {
                Debug.LogWarning("File loading error: " + ex);
                returnValue = false;
            }

            return returnValue;
            #endregion
        }

        public static void DeleteFile(string storageLocation)
        {
            try
            {
                // File.Delete does not throw for a file that does not exist, so only other errors
                // are logged.
                File.Delete(storageLocation);
            }
            catch(Exception ex)
            {
                Debug.LogWarning("Failed to delete file at : " + storageLocation + "\n" + ex);
            }
        }

        public static void DeleteFolder(string storageLocation)
        {
            try
            {
                // The recursive delete removes all contents; a missing directory throws and is
                // logged.
                Directory.Delete(storageLocation, true);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Failed to delete directory at : " + storageLocation + "\n" + ex);
            }
        }
    }
}
