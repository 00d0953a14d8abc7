/*
 * Resources-folder loader. Its constructor parses the ResourceTable list, and names are mapped
 * through that list to Resources-relative paths before Resources.Load is called.
 */
using UnityEngine;

public class BlResourcesLoader : BlTableDirectoryLoader {
    public BlResourcesLoader() : base() {
        CreateParser ("ResourceTable");
    }
    static public BlResourcesLoader Instance { get { return VelmeTo.BlSingletonNoneObject<BlResourcesLoader>.Instance ; } }

    public override Object Load (string resourceFileName) {
        string resourcePath = null;
        // A name missing from the table leaves resourcePath null.
        FindDirectory (resourceFileName, out resourcePath);
        return Resources.Load (resourcePath);
    }

    public override string AbsolutePath (string fileName) {
        string resourcePath = null;
        FindDirectory (fileName, out resourcePath);
        return resourcePath;
    }
}
