/*
 * Streaming-assets loader. Its constructor parses the StreamingAssetsTable list, Load returns
 * nothing, and AbsolutePath turns a listed name into a full path under the streaming-assets
 * folder.
 */
using UnityEngine;

public class BlStreamingAssetsLoader : BlTableDirectoryLoader  {
    public BlStreamingAssetsLoader() : base() {
        CreateParser ("StreamingAssetsTable");
    }

    static public BlStreamingAssetsLoader Instance { get { return VelmeTo.BlSingletonNoneObject<BlStreamingAssetsLoader>.Instance ; } }

    public override Object Load(string fileName) {
        return null;
    }

    public override string AbsolutePath(string resourceFileName) {
        string resourcePath = null;
        FindDirectory (resourceFileName, out resourcePath);
        if (resourcePath != null) {
            // The two parts are joined without adding a separator, so the table's directory must
            // start with '/'. For example, /a/b.txt becomes streamingAssetsPath followed by
            // /a/b.txt.
            resourcePath = Application.streamingAssetsPath + resourcePath;
        }

        return resourcePath;
    }
}
