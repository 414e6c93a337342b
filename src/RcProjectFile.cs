/*
 * Saves and loads project files as XML. ProjectFileInfo holds a task key, a file version and the
 * task's own save data as an embedded XmlDocument, and RcProjectFile writes and reads it with
 * XmlSerializer. Saving first turns the caller's object into an XmlDocument with
 * SerializeToXmlDocument and then serializes the wrapper to the file; loading reverses the outer
 * step, and GetDataObject<T> later turns the embedded document back into a T. The load and save
 * methods log the failures they catch, return a ProjectFileInfo whose Valid is false in that case,
 * and set FileName to the given path in every case.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Framework;

namespace PelvaNia.Framework
{
    //
    // ProjectFileInfo
    //
    [XmlInclude(typeof(SerializableList))]
    public class ProjectFileInfo
    {
        #region Fields

        private string _TaskKey = string.Empty;
        private string _FileName = string.Empty;

        private XmlDocument _SaveDataObject = null;

        /// <summary>
        /// Value for newly created files; a loaded file's stored version replaces it.
        /// </summary>
        private uint _FileVersion = 1;

        #endregion

        #region Properties

        public bool Valid
        {
            get
            {
                // Needs both a task key and embedded save data, so a default-constructed instance,
                // as returned after a failed load or write, is not valid.
                return !String.IsNullOrEmpty(TaskKey) && (SaveDataObject != null);
            }
        }

        public string TaskKey
        {
            get { return _TaskKey; }
            set { _TaskKey = value; }
        }

        public XmlDocument SaveDataObject
        {
            get { return _SaveDataObject; }
            set { _SaveDataObject = value; }
        }

        public T GetDataObject<T>()
            where T : new()
        {
            // Each call deserializes a new T; on failure, including a null document, it gets new
            // T() for reference types or the default value for value types.
            return RcProjectFile.DeserializeFromXmlDocument<T>(SaveDataObject);
        }

        public uint FileVersion
        {
            get { return _FileVersion; }
            set { _FileVersion = value; }
        }

        /// <summary>
        /// Not written to the file; the load and save methods set it from the path they were given.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        #endregion
    }

    //
    // RcProjectFile
    //
    public static class RcProjectFile
    {
        public static ProjectFileInfo ProjectLoadFile( string fileName )
        {
            ProjectFileInfo projectInfo = new ProjectFileInfo();

            if (File.Exists(fileName))
            {
                // Dump some info
                UTrace.TraceOut.Info("Reading project info from \"{0}\"", fileName);

                // Create serializer
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectFileInfo));

                if (xmlSerializer != null)
                {
                    // Create reader; a locked or denied file leaves it null
                    StreamReader reader = null;
                    try
                    {
                        reader = new StreamReader(fileName);
                    }
                    catch (Exception e)
                    {
                        UTrace.TraceOut.Error(e);
                    }

                    if (reader != null)
                    {
                        try
                        {
                            // Deserialize from file
                            projectInfo = xmlSerializer.Deserialize(reader) as ProjectFileInfo;

                            // Close reader
                            reader.Close();

                            UTrace.TraceOut.Info("ProjectLoadFile: Loaded project \"{0}\", TaskKey:\"{1}\"", fileName, projectInfo.TaskKey);
                        }
                        catch (Exception e)
                        {
                            UTrace.TraceOut.Error(e);

                            if (e.InnerException != null)
                            {
                                UTrace.TraceOut.Error(e.InnerException);
                            }

                            reader.Close();
                            projectInfo = new ProjectFileInfo();
                        }
                    }
                    else
                    {
                        UTrace.TraceOut.Error("Failed to create StreamReader object from {0}!", fileName);
                    }
                }
                else
                {
                    UTrace.TraceOut.Error("Failed to create Xml Serialization object!");
                }
            }
            else
            {
                UTrace.TraceOut.Error("ProjectLoadFile: Failed to read \"{0}\": file doesn't exist.", fileName);
            }

            projectInfo.FileName = fileName;

            return projectInfo;
        }

        public static ProjectFileInfo ProjectSaveFile<T>( string fileName, string taskKey, T saveInfo )
            where T : new()
        {
            ProjectFileInfo projectInfo = new ProjectFileInfo();
            XmlDocument saveDocument = new XmlDocument();

            projectInfo.TaskKey = taskKey;

            // Both the conversion and a non-empty task key are required; if either fails nothing
            // is written and SaveDataObject stays null, so the result's Valid is false.
            if (SerializeToXmlDocument<T>(saveInfo, ref saveDocument) && !String.IsNullOrEmpty(projectInfo.TaskKey))
            {
                // Set the save object on the ProjectInfo object
                projectInfo.SaveDataObject = saveDocument;

                // Create the serializer
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectFileInfo));
                if (xmlSerializer != null)
                {
                    // Create the writer; a read-only or locked path leaves it null
                    StreamWriter writer = null;
                    try
                    {
                        // StreamWriter creates the file or overwrites an existing one.
                        writer = new StreamWriter( fileName );
                    }
                    catch (Exception e)
                    {
                        UTrace.TraceOut.Error(e);
                    }

                    if (writer != null)
                    {
                        try
                        {
                            // Serialize to file
                            xmlSerializer.Serialize(writer, projectInfo);
                        }
                        catch (Exception e)
                        {
                            UTrace.TraceOut.Error(e);

                            if (e.InnerException != null)
                            {
                                UTrace.TraceOut.Error(e.InnerException);
                            }

                            // Resetting the result makes Valid report the failed write.
                            projectInfo = new ProjectFileInfo();
                            projectInfo.FileName = fileName;
                        }

                        writer.Close();
                    }
                    else
                    {
                        UTrace.TraceOut.Error("ProjectSaveFile: Failed to create StreamWriter object from {0}!", fileName);
                        projectInfo = new ProjectFileInfo();
                    }
                }
                else
                {
                    UTrace.TraceOut.Error("ProjectSaveFile: Failed to create Xml Serialization object!");
                }
            }
            else
            {
                UTrace.TraceOut.Error("ProjectSaveFile: Failed to create XmlDocument or TaskKey was null or empty");
            }

            projectInfo.FileName = fileName;

            return projectInfo;
        }

        internal static bool SerializeToXmlDocument<T>(T saveInfo, ref XmlDocument doc)
            where T : new()
        {
            bool success = true;

            // Create instance of the save info class
            T saveObject = saveInfo;
            // default(T) == null holds for reference types, so only they take this branch; a
            // value-type saveInfo is serialized as given.
            if (default(T) == null)
            {
                saveObject = new T();

                if (saveInfo != null)
                {
                    saveObject = saveInfo;
                }
            }

            try
            {
                // Create the serializer
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                // A null saveInfo is saved as a new instance.
                xmlSerializer.Serialize(XmlWriter.Create(builder), saveObject);
                // A null doc throws here, and the method then returns false.
                doc.Load(new StringReader(builder.ToString()));
            }
            catch (Exception e)
            {
                success = false;
                UTrace.TraceOut.Error(e);

                if (e.InnerException != null)
                {
                    UTrace.TraceOut.Error(e.InnerException);
                }
            }

            return success;
        }

        internal static T DeserializeFromXmlDocument<T>(XmlDocument doc)
            where T : new()
        {
            // Create instance of the save info class
            T def = (default(T) == null) ? new T() : default(T);

            try
            {
                // Create the serializer
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // The document goes out as text and back in through a serializer for T, so its
                // root element has to be what that serializer expects for T.
                doc.Save(new StringWriter(builder));
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                // Deserialize
                def = (T)xmlSerializer.Deserialize(new StringReader(builder.ToString()));
            }
            catch (Exception e)
            {
                UTrace.TraceOut.Error(e);

                if (e.InnerException != null)
                {
                    UTrace.TraceOut.Error(e.InnerException);
                }

                // Failed, so null it back out
                def = (default(T) == null) ? new T() : default(T);
            }

            return def;
        }

    }

    //
    // SerializableList
    //
    public class SerializableList
    {
        private ArrayList listItems;

        public SerializableList()
        {
            listItems = new ArrayList();
        }

        public object[] Items
        {
            get
            {
                // The getter hands out a copy, so changing the returned array does not change the
                // list; use AddItem or assign Items.
                object[] returnArray = new object[listItems.Count];
                listItems.CopyTo(returnArray);

                return returnArray;
            }

            set
            {
                // XmlSerializer fills this property by assigning a whole array; a null assignment
                // is ignored and keeps the current items.
                if (value == null)
                    return;

                listItems.Clear();

                foreach (object item in value)
                {
                    listItems.Add(item);
                }
            }
        }

        public int AddItem(object item)
        {
            // Returns the new item's index, as ArrayList.Add does.
            return listItems.Add(item);
        }
    }

}
