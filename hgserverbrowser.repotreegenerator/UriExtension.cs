/*
 * Splits a URI's absolute path into segments after trimming one leading and one trailing slash, so
 * "/a/b/" gives "a" and "b".
 */
using System;

namespace hgserverbrowser.repotreegenerator
{
    internal static class UriExtension
    {
        internal static string[] AsParts(this Uri uri)
        {
            string path = uri.AbsolutePath;
            if (path.StartsWith("/"))
            {
                path = path.Substring(1);
            }
            if (path.EndsWith("/"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            return path.Split('/');
        }
    }
}
