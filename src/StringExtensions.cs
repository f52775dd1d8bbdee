/*
 * Converts XML entity escapes back into characters and turns each asterisk into a newline; null or
 * empty input comes back unchanged.
 */
using System;

public static class StringExtensions
{
    public static string UnescapeXML(this string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        var unxml = s;
        unxml = unxml.Replace("*", "\n");
        unxml = unxml.Replace("&apos;", "'");
        unxml = unxml.Replace("&quot;", "\"");
        unxml = unxml.Replace("&gt;", ">");
        unxml = unxml.Replace("&lt;", "<");
        // Done last so "&amp;lt;" yields "&lt;", not "<".
        unxml = unxml.Replace("&amp;", "&");
        return unxml;
    }
}
