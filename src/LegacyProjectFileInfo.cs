/*
 * Reads the fixed 24-byte header of a legacy binary project file once, in the constructor, and
 * exposes it through read-only properties. The header holds a magic number, a file version and a
 * 16-byte task GUID. The GUID's string form is mapped by GetCurrentKeyFromLegacyKey to a current
 * task key, or to an empty string when it is not one of the listed legacy keys. A read failure is
 * logged and clears the magic number and both keys, so Valid reports false. ReadString is a
 * separate static helper for length-prefixed UTF-16 strings.
 */
using System;
using System.IO;
using System.Text;

using Framework;

namespace PelvaNia.Framework
{
    /// <summary>
    /// Legacy project file I/O wrapper, for compatibility with Framework 1.
    /// </summary>
    public class LegacyProjectFileInfo
    {
        private uint   _fileVersion   = 0;
        private uint   _magicNumber   = 0;
        private string _taskGuid      = String.Empty;
        private string _newTaskGuid   = String.Empty;
        private string _fileName      = String.Empty;

        public LegacyProjectFileInfo(string legacyFilePath)
        {
            _fileName = legacyFilePath;
            BinaryReader br = null;

            try
            {
                // File.OpenRead throws for a missing or locked file; the catch below logs it and
                // leaves the object invalid.
                br = new BinaryReader(File.OpenRead(legacyFilePath));

                _magicNumber = br.ReadUInt32();
                _fileVersion = br.ReadUInt32();

                // The Guid byte-array constructor reads the first three groups little-endian, so
                // these bytes follow Guid's in-memory layout, not the order of the printed string.
                byte[] guidBytes = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    guidBytes[i] = br.ReadByte();
                }

                Guid guid = new Guid(guidBytes);

                // A file shorter than the 24 header bytes throws EndOfStreamException before this
                // point and ends in the catch.
                br.Close();

                // Guid.ToString gives lowercase hex with hyphens, which is why the legacy-key
                // lookup compares without regard to case.
                _taskGuid = guid.ToString();
                _newTaskGuid = GetCurrentKeyFromLegacyKey(_taskGuid);
            }
            catch (System.Exception e)
            {
                UTrace.TraceOut.Error( e );

                if (e.InnerException != null)
                {
                    UTrace.TraceOut.Error( e.InnerException );
                }

                if (br != null)
                {
                    br.Close();
                }

                // Clearing the magic number and task GUID is what makes Valid false; the file
                // version keeps whatever was read before the failure.
                _magicNumber = 0;
                _taskGuid    = String.Empty;
                _newTaskGuid = String.Empty;
            }
        }

        public static int FileHeaderSize
        {
            get
            {
                // 4 + 4 + 16 = 24 bytes: magic number, file version and task GUID, in the order
                // the constructor reads them.
                return ( sizeof(uint) * 2 ) + 16;
            }
        }

        public static string ReadString(ref BinaryReader reader)
        {
            try
            {
                // The prefix counts bytes, not characters: Encoding.Unicode uses two bytes per
                // character, so "AB" is stored as 4 followed by four bytes.
                int stringLength            = reader.ReadInt32();
                // ReadBytes returns fewer bytes at end of stream instead of throwing; a negative
                // length throws and the method returns String.Empty.
                byte[] stringBytes          = reader.ReadBytes(stringLength);

                return Encoding.Unicode.GetString(stringBytes);
            }
            catch (System.Exception e)
            {
                UTrace.TraceOut.Error(e);

                if (e.InnerException != null)
                {
                    UTrace.TraceOut.Error(e.InnerException);
                }

                return String.Empty;
            }
        }
        
        /// <summary>
        /// Given an old key from the previous project file format,
        /// return the corresponding, up-to-date key.
        /// 
        /// Leaves input keys for unknown formats as empty string.
        /// 
        /// Known mappings:
        /// ---------------
        /// 
        /// DVD_BurnProject     = "8E376824-EA6C-4CB7-AA05-A30CB84D359B" | "1DF24BC5-8E7F-4D41-AF7B-1EAAF8CE889B" --> "10253C4C-229D-4c87-8D1D-169EFDFED869"
        /// BT_BurnProject      = "3A44A6DA-3D0A-4FD5-8CF3-7704298B60C4" | "1167D964-6950-4872-B85B-F9950037AC4A" --> "DECD79D5-EA88-44e3-AEC0-6F44353872F3"
        /// MusicSelectProject  = "85B64A0F-9111-4A55-8B5A-59343EE1EE8B" | "D085B12D-4D9B-49C2-8323-5053831CBD54" --> "9CA0EEEE-5BC5-41e9-8242-BEE21643FFF0"
        /// 
        /// </summary>
        private static string GetCurrentKeyFromLegacyKey( string legacyTaskKey )
        {
            // default to empty string
            string curKey = String.Empty;

            // replace any legacy key with its mapping
            if ((String.Compare(legacyTaskKey, "1DF24BC5-8E7F-4D41-AF7B-1EAAF8CE889B", true) == 0) ||
                (String.Compare(legacyTaskKey, "8E376824-EA6C-4CB7-AA05-A30CB84D359B", true) == 0) )
            {
                curKey = "10253C4C-229D-4c87-8D1D-169EFDFED869";
            }
            else if ((String.Compare(legacyTaskKey, "1167D964-6950-4872-B85B-F9950037AC4A", true) == 0) ||
                     (String.Compare(legacyTaskKey, "3A44A6DA-3D0A-4FD5-8CF3-7704298B60C4", true) == 0) )
            {
                curKey = "DECD79D5-EA88-44e3-AEC0-6F44353872F3";
            }
            else if ((String.Compare(legacyTaskKey, "85B64A0F-9111-4A55-8B5A-59343EE1EE8B", true) == 0) ||
                     (String.Compare(legacyTaskKey, "D085B12D-4D9B-49C2-8323-5053831CBD54", true) == 0) )
            {
                curKey = "9CA0EEEE-5BC5-41e9-8242-BEE21643FFF0";
            }

            // return current key
            return curKey;
        }

        public bool Valid
        {
            get
            {
                // Only the magic number and the legacy GUID are checked, so an unmapped key with
                // an empty NewTaskGuid still counts as valid.
                return (_magicNumber == 0xBB00BB00 ) && !String.IsNullOrEmpty( TaskGuid );
            }
        }

        public uint FileVersion
        {
            get { return _fileVersion; }
        }

        public string TaskGuid
        {
            get { return _taskGuid; }
        }

        public string NewTaskGuid
        {
            get { return _newTaskGuid; }
        }

        public string FileName
        {
            get { return _fileName; }
        }
    }
}
