/*
 * Runs BinaryFormatter over one FileStream, which is either handed in or opened from a path by
 * BlFileManager. The instance can write or read objects on that stream. The static Deserialize
 * helpers read one object through a new instance.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class BlSerializer {
    FileStream m_fileStream = null;
    BinaryFormatter m_formatter = null;

    public BlSerializer(FileStream fileStream) {
        // Only this constructor sets the environment variable, and it applies to the whole
        // process.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        m_formatter = new BinaryFormatter ();
        m_fileStream = fileStream;
    }

    public BlSerializer(string fullPath) {
        m_formatter = new BinaryFormatter();
        m_fileStream = BlFileManager.FileStream_Open (fullPath);
    }

    static public object Deserialize(FileStream stream) {
        return Create (stream).Deserialize ();
    }

    static public object Deserialize(string fullPath) {
        return Create (fullPath).Deserialize ();
    }

    static public BlSerializer Create(string fullPath) {
        return new BlSerializer (fullPath);
    }

    static public BlSerializer Create(FileStream fileStream) {
        return new BlSerializer (fileStream);
    }

    /// <summary>
    /// The stream is closed here, including one passed in by the caller, so the file stays open
    /// until the garbage collector finalizes the instance.
    /// </summary>
    ~BlSerializer() {
        if (m_formatter != null) {
            m_formatter = null;
        }
        if (m_fileStream != null) {
            m_fileStream.Close ();
            m_fileStream = null;
        }
    }

    public void Serialize(object objectToSerialize) {
        m_formatter.Serialize (m_fileStream, objectToSerialize);
    }

    public object Deserialize() {
        return m_formatter.Deserialize (m_fileStream);
    }
}
