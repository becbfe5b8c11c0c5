/*
 * Reads and rewrites line-based settings files made of bracketed section lines, key=value entries
 * and comment lines, and reads a file's version string. Every method that reads lines from a file,
 * other than ReadASingleLine itself, does so through ReadALine, which trims each line and can skip
 * comment and blank lines and cut trailing comments; a null from it means no more such lines
 * remain. The searches locate a start point by a header prefix, a key and value pair or a byte
 * offset, then return the first matching key or its value, with the Patch variants joining a
 * brace-enclosed list that may span several lines. The position finders return offsets of the kind
 * the position-based searches seek to before reading, while the writers either append entries or
 * load the whole file into memory, swap the values of matching keys and recreate the file. Most
 * methods that open a file catch a failed open, trace it and return null, zero or false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// Holds only static members; methods that take a StreamReader leave it open and advanced past
    /// the lines they consumed, so the caller owns and closes it, while the path-based readers and
    /// writers open and close their own streams.
    /// </summary>
    public class RALSADEXFileUtils
    {
        /// <summary>
        /// These five fields are private and neither const nor readonly, so only this class can
        /// read or change them.
        /// </summary>
        static int IDSTR_Shift = 9716;
        static int IDSTR_Ctrl = 9717;
        static int IDSTR_Alt = 9718;
        static int IDSTR_Disabled = 9719;
        static int IDSTR_NotFound = 9720;

        #region File search and parse

        //parameter - name of parameter; value - value or sign of
        public static string FindEntryInFile(string filepath, string parameter, bool findvalue, string comment)
        {
            // Scans from the top of the file for the first significant line whose text before its
            // single '=' equals parameter once both are trimmed; returns that line's value part,
            // or the trimmed key when findvalue is false, and null when the file is missing,
            // cannot be opened or holds no such line.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;
            if (File.Exists(filepath))
            {
                try
                {
                    fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs, System.Text.Encoding.Default);
                }
                catch
                {
                    Trace.Write("File: " + filepath + " exception!");
                    if (sr != null)
                        sr.Close();
                    return retvalue;
                }

                string fileline = "";
                while (sr.Peek() >= 0)
                {
                    // ReadALine has already trimmed the line and dropped comment lines, blank
                    // lines and any trailing comment, so the tests below see only the bare entry
                    // text.
                    fileline = ReadALine(sr, true, true, true, comment);

                    if (fileline == null)
                        break;

                    // An index above zero requires a non-empty key, so a line beginning with '='
                    // is skipped; a line with two or more '=' splits into three or more parts and
                    // is skipped too, so 'A=B=C' never matches.
                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        if (tmpline.Length == 2)
                        {
                            if (tmpline[0].Trim() == parameter.Trim())
                            {
                                // The value keeps any space after the '=': 'Speed = 5' gives ' 5',
                                // because only the key side is trimmed here and ReadALine trims
                                // only the ends of the whole line.
                                if (findvalue)
                                    retvalue = tmpline[1];
                                else
                                    retvalue = tmpline[0].Trim();
                                // Only the first match counts; later lines with the same key are
                                // never read.
                                break;
                            }
                        }
                    }
                    if (sr.EndOfStream)
                        break;
                }
                sr.Close();
                return retvalue;
            }
            else
            {
                return retvalue;
            }
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindEntryInFileStartingAtPosition(string filepath, long position, string parameter, bool findvalue, string comment)
        {
            // Same search as FindEntryInFile, but reading starts at the byte offset position, and
            // with findvalue false a line without '=' also matches when it begins with parameter,
            // in which case parameter itself is returned.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;
            if (File.Exists(filepath))
            {
                try
                {
                    fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs, System.Text.Encoding.Default);
                    // The offset is applied to the FileStream before the StreamReader has read
                    // anything; once the reader has buffered data, moving the stream would no
                    // longer change what it returns. An offset in the middle of a line makes the
                    // first line read a partial one.
                    fs.Position = position;
                }
                catch
                {
                    Trace.Write("File: " + filepath + " exception!");
                    if (sr != null)
                        sr.Close();
                    return retvalue;
                }

                string fileline = "";
                while (sr.Peek() >= 0)
                {
                    fileline = ReadALine(sr, true, true, true, comment);

                    if (fileline == null)
                        break;

                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        if (tmpline.Length == 2)
                        {
                            if (tmpline[0].Trim() == parameter.Trim())
                            {
                                if (findvalue)
                                    retvalue = tmpline[1];
                                else
                                    retvalue = tmpline[0].Trim();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // This prefix test uses parameter untrimmed and does not require the line
                        // to end there, so parameter '[008D' matches the line
                        // '[008D,008E,008F,0090]'.
                        if (!findvalue)
                        {
                            if (fileline.StartsWith(parameter))
                            {
                                retvalue = parameter;
                                break;
                            }
                        }
                        // [008D,008E,008F,0090]
                        // 0=010F,008D,008E,008F,0090,0091,0092,009B,009C,009D,009E
                    }
                    if (sr.EndOfStream)
                        break;
                }
                sr.Close();
                return retvalue;
            }
            else
            {
                return retvalue;
            }
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindPatchEntryInFileStartingAtPosition(string filepath, long position, string parameter, bool findvalue, string comment)
        {
            // Same positioned search, except that with findvalue set a value beginning with '{' is
            // read as a list: the brace is dropped, spaces are removed and following lines are
            // appended until one ends with '}'.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;
            if (File.Exists(filepath))
            {
                try
                {
                    fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs, System.Text.Encoding.Default);
                    fs.Position = position;
                }
                catch
                {
                    Trace.Write("File: " + filepath + " exception!");
                    if (sr != null)
                        sr.Close();
                    return retvalue;
                }

                string fileline = "";
                while (sr.Peek() >= 0)
                {
                    fileline = ReadALine(sr, true, true, true, comment);

                    if (fileline == null)
                        break;

                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        string adrline;
                        if (tmpline.Length == 2)
                        {
                            if (tmpline[0].Trim() == parameter.Trim())
                            {
                                if (findvalue)
                                {
                                    if (tmpline[1].Trim().StartsWith("{"))
                                    {
                                        // Example: 'Map = {01, 02,' becomes '01,02,' here; it has
                                        // no closing brace, so the loop below reads a next line
                                        // '03}' and the result is '01,02,03'.
                                        adrline = tmpline[1].Trim().Substring(1);
                                        adrline = adrline.Replace(" ", "");
                                        if (adrline.EndsWith("}"))
                                        {
                                            adrline = adrline.Remove(adrline.Length - 1);
                                            retvalue = adrline;
                                        }
                                        else
                                        {
                                            while (sr.Peek() >= 0)
                                            {
                                                // ReadALine returns null when only comments or blanks
                                                // remain, which ends the list as a following entry does.
                                                fileline = ReadALine(sr, true, true, true, comment);

                                                // A line holding '=', '[' or ']' is taken as the
                                                // start of the next entry or section, so the list
                                                // ends without it and the text gathered so far is
                                                // returned as it stands.
                                                if (fileline == null || fileline.Contains("=") || fileline.Contains("[") || fileline.Contains("]"))
                                                {
                                                    retvalue = adrline;
                                                    break;
                                                }
                                                fileline = fileline.Replace(" ", "");
                                                // A closing line holding only '}' adds nothing,
                                                // since removing the brace leaves an empty string.
                                                if (fileline.EndsWith("}"))
                                                {
                                                    fileline = fileline.Remove(fileline.Length - 1);
                                                    adrline += fileline;
                                                    retvalue = adrline;
                                                    break;
                                                }
                                                else
                                                {
                                                    // retvalue is refreshed after each piece, so it
                                                    // already holds the joined text if the stream runs
                                                    // out before a closing brace appears.
                                                    adrline += fileline;
                                                    retvalue = adrline;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A value without a leading brace is returned unchanged,
                                        // leading space included, exactly as in the plain search.
                                        retvalue = tmpline[1];
                                    }

                                }
                                else
                                    retvalue = tmpline[0].Trim();
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!findvalue)
                        {
                            if (fileline.StartsWith(parameter))
                            {
                                retvalue = parameter;
                                break;
                            }
                        }
                        // [008D,008E,008F,0090]
                        // 0=010F,008D,008E,008F,0090,0091,0092,009B,009C,009D,009E
                    }
                    if (sr.EndOfStream)
                        break;
                }
                sr.Close();
                return retvalue;
            }
            else
            {
                return retvalue;
            }
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindEntryInFileStartingAtPositionEndingAtHeader(string filepath, long position, string parameter, bool findvalue, string endheader, string comment)
        {
            // Positioned search that stops at the first significant line beginning with endheader,
            // returning null if parameter has not matched by then.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;
            if (File.Exists(filepath))
            {
                try
                {
                    fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs, System.Text.Encoding.Default);
                    fs.Position = position;
                }
                catch
                {
                    Trace.Write("File: " + filepath + " exception!");
                    if (sr != null)
                        sr.Close();
                    return retvalue;
                }

                string fileline = "";
                while (sr.Peek() >= 0)
                {
                    fileline = ReadALine(sr, true, true, true, comment);

                    if (fileline == null)
                        break;

                    // The end test runs before the entry test, so a line that begins with
                    // endheader is never matched as an entry even if its key equals parameter.
                    if (fileline.StartsWith(endheader))
                        break;

                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        if (tmpline.Length == 2)
                        {
                            if (tmpline[0].Trim() == parameter.Trim())
                            {
                                if (findvalue)
                                    retvalue = tmpline[1];
                                else
                                    retvalue = tmpline[0].Trim();
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (!findvalue)
                        {
                            if (fileline.StartsWith(parameter))
                            {
                                retvalue = parameter;
                                break;
                            }
                        }
                        // [008D,008E,008F,0090]
                        // 0=010F,008D,008E,008F,0090,0091,0092,009B,009C,009D,009E
                    }
                    if (sr.EndOfStream)
                        break;
                }
                sr.Close();
                return retvalue;
            }
            else
            {
                return retvalue;
            }
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindEntryInFileStartingAtEntry(string filepath, string startparameter, string startparametervalue, string parameter, bool findvalue, string comment)
        {
            // Finds the first entry whose trimmed key and trimmed value equal startparameter and
            // startparametervalue, then returns the first later entry whose key equals parameter;
            // that second search runs to the end of the file and ignores section boundaries.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;

            // There is no File.Exists check here; a missing file makes the FileStream constructor
            // throw, and the catch turns that into a null result.
            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, true, true, true, comment);

                // A null means no significant lines remain, so continue hands control back to the
                // Peek test, which then ends the loop.
                if (fileline == null)
                    continue;

                if (fileline.IndexOf('=') > 0)
                {
                    string[] tmpline = fileline.Split('=');
                    if (tmpline.Length == 2)
                    {
                        // Example: startparameter 'Id' with startparametervalue '3' matches the
                        // line 'Id = 3', because both sides are trimmed before comparing.
                        if (tmpline[0].Trim() == startparameter.Trim() && tmpline[1].Trim() == startparametervalue.Trim())
                        {
                            while (sr.Peek() >= 0)
                            {
                                fileline = ReadALine(sr, true, true, true, comment);

                                if (fileline == null)
                                    continue;

                                if (fileline.IndexOf('=') > 0)
                                {
                                    tmpline = fileline.Split('=');
                                    if (tmpline.Length == 2)
                                    {
                                        if (tmpline[0].Trim() == parameter.Trim())
                                        {
                                            if (findvalue)
                                                retvalue = tmpline[1];
                                            else
                                                retvalue = tmpline[0].Trim();
                                            break;
                                        }
                                    }
                                }
                                if (sr.EndOfStream)
                                    break;
                            }
                            // Only the first start entry is used: whether or not parameter
                            // followed it, the outer scan stops here.
                            break;
                        }
                    }
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindEntryInFileStartingAtHeader(string filepath, string header, string parameter, bool findvalue, string comment)
        {
            // Finds the first significant line beginning with header, then returns the first later
            // entry whose key equals parameter, searching to the end of the file rather than to
            // the end of that section.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, true, true, true, comment);

                if (fileline == null)
                    continue;

                // header is a prefix test, so '[Keys' matches both '[Keys]' and '[KeysExtra]', and
                // whichever comes first is used.
                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, true, true, true, comment);

                        if (fileline == null)
                            continue;

                        if (fileline.IndexOf('=') > 0)
                        {
                            string[] tmpline = fileline.Split('=');
                            if (tmpline.Length == 2)
                            {
                                if (tmpline[0].Trim() == parameter.Trim())
                                {
                                    if (findvalue)
                                        retvalue = tmpline[1];
                                    else
                                        retvalue = tmpline[0].Trim();
                                    break;
                                }
                            }
                        }
                        if (sr.EndOfStream)
                            break;
                    }
                    // Only the first matching header is tried; the result stays null if parameter
                    // does not follow it.
                    break;
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter; value - value or sign of
        public static string FindPatchEntryInFileStartingAtHeader(string filepath, string header, string parameter, bool findvalue, string comment)
        {
            // Header-anchored search that, like FindPatchEntryInFileStartingAtPosition, joins a
            // braced value across lines when findvalue is set; other values and key-only results
            // come back as in FindEntryInFileStartingAtHeader.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, true, true, true, comment);

                if (fileline == null)
                    continue;

                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, true, true, true, comment);

                        if (fileline == null)
                            continue;

                        if (fileline.IndexOf('=') > 0)
                        {
                            string[] tmpline = fileline.Split('=');
                            string adrline;
                            if (tmpline.Length == 2)
                            {
                                if (tmpline[0].Trim() == parameter.Trim())
                                {
                                    if (findvalue)
                                    {
                                        if (tmpline[1].Trim().StartsWith("{"))
                                        {
                                            adrline = tmpline[1].Trim().Substring(1);
                                            adrline = adrline.Replace(" ", "");
                                            if (adrline.EndsWith("}"))
                                            {
                                                adrline = adrline.Remove(adrline.Length - 1);
                                                retvalue = adrline;
                                            }
                                            else
                                            {
                                                while (sr.Peek() >= 0)
                                                {
                                                    fileline = ReadALine(sr, true, true, true, comment);

                                                    // Same end rules as the positioned variant: an entry
                                                    // line, a section line or end of input closes a list
                                                    // that has no closing brace.
                                                    if (fileline == null || fileline.Contains("=") || fileline.Contains("[") || fileline.Contains("]"))
                                                    {
                                                        retvalue = adrline;
                                                        break;
                                                    }
                                                    fileline = fileline.Replace(" ", "");
                                                    if (fileline.EndsWith("}"))
                                                    {
                                                        fileline = fileline.Remove(fileline.Length - 1);
                                                        adrline += fileline;
                                                        retvalue = adrline;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        adrline += fileline;
                                                        retvalue = adrline;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            retvalue = tmpline[1];
                                        }

                                    }
                                    else
                                        retvalue = tmpline[0].Trim();
                                    break;
                                }
                            }
                        }
                        if (sr.EndOfStream)
                            break;
                    }
                    break;
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter; value - value or sign of; if endheader is blank line search for "[" in line
        public static string FindEntryInFileStartingAtHeaderEndingAtHeader(string filepath, string header, string endheader, string parameter, bool findvalue, string comment)
        {
            // Confines the key search to the lines between the first line beginning with header
            // and the next section end, returning null when the key lies outside that range.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, true, true, true, comment);

                if (fileline == null)
                    continue;

                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, true, true, true, comment);

                        if (fileline == null)
                            continue;

                        // With an empty endheader a section ends only at a full bracketed line
                        // such as '[Next]'; a line must both start with '[' and end with ']' to
                        // count.
                        if (endheader == "")
                        {
                            if (fileline.StartsWith("[") && fileline.EndsWith("]"))
                                break;
                        }
                        else
                        {
                            if (fileline.StartsWith(endheader))
                                break;
                        }

                        if (fileline.IndexOf('=') > 0)
                        {
                            string[] tmpline = fileline.Split('=');
                            if (tmpline.Length == 2)
                            {
                                if (tmpline[0].Trim() == parameter.Trim())
                                {
                                    if (findvalue)
                                        retvalue = tmpline[1];
                                    else
                                        retvalue = tmpline[0].Trim();
                                    break;
                                }
                            }
                        }
                        if (sr.EndOfStream)
                            break;
                    }
                    break;
                }
                // If a line beginning with endheader turns up before the start header, the search
                // gives up and returns null rather than looking for a later start header; for
                // example endheader '[B]' on an earlier line than header '[A]' yields null.
                if (endheader != "" && fileline.StartsWith(endheader))
                    break;
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter; value - value or sign of; if endheader is blank line search for "[" in line
        public static string FindPatchEntryInFileStartingAtHeaderEndingAtHeader(string filepath, string header, string endheader, string parameter, bool findvalue, string comment)
        {
            // Bounded section search with braced-list joining: the key must lie between header and
            // the section end, and a braced value may continue on the following lines, which the
            // list loop reads while stopping at any line holding '[', ']' or '=' rather than
            // testing endheader.
            string retvalue = null;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, true, true, true, comment);

                if (fileline == null)
                    continue;

                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, true, true, true, comment);

                        if (fileline == null)
                            continue;

                        if (endheader == "")
                        {
                            if (fileline.StartsWith("[") && fileline.EndsWith("]"))
                                break;
                        }
                        else
                        {
                            if (fileline.StartsWith(endheader))
                                break;
                        }

                        if (fileline.IndexOf('=') > 0)
                        {
                            string[] tmpline = fileline.Split('=');
                            string adrline;
                            if (tmpline.Length == 2)
                            {
                                if (tmpline[0].Trim() == parameter.Trim())
                                {
                                    if (findvalue)
                                    {
                                        if (tmpline[1].Trim().StartsWith("{"))
                                        {
                                            adrline = tmpline[1].Trim().Substring(1);
                                            adrline = adrline.Replace(" ", "");
                                            if (adrline.EndsWith("}"))
                                            {
                                                adrline = adrline.Remove(adrline.Length - 1);
                                                retvalue = adrline;
                                            }
                                            else
                                            {
                                                while (sr.Peek() >= 0)
                                                {
                                                    fileline = ReadALine(sr, true, true, true, comment);

                                                    if (fileline == null || fileline.Contains("=") || fileline.Contains("[") || fileline.Contains("]"))
                                                    {
                                                        retvalue = adrline;
                                                        break;
                                                    }
                                                    fileline = fileline.Replace(" ", "");
                                                    if (fileline.EndsWith("}"))
                                                    {
                                                        fileline = fileline.Remove(fileline.Length - 1);
                                                        adrline += fileline;
                                                        retvalue = adrline;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        adrline += fileline;
                                                        retvalue = adrline;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            retvalue = tmpline[1];
                                        }

                                    }
                                    else
                                        retvalue = tmpline[0].Trim();
                                    break;
                                }
                            }
                        }
                        if (sr.EndOfStream)
                            break;
                    }
                    break;
                }
                if (endheader != "" && fileline.StartsWith(endheader))
                    break;
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter
        public static long FindEntryPositionInFileStartingAtHeader(string filepath, string header, string parameter, string comment)
        {
            // Returns the offset of the first line beginning with parameter below the first line
            // beginning with header, or 0 when either is not found; the offset is summed from line
            // lengths, since fs.Position would run ahead because the StreamReader reads in blocks.
            long retvalue = 0;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            long position = 0;
            while (sr.Peek() >= 0)
            {
                // All three flags are off, so every physical line comes back, blank and comment
                // lines included, which keeps the line count intact for the offset sum.
                fileline = ReadALine(sr, false, false, false, comment);

                if (fileline == null)
                {
                    position += 2;
                    continue;
                }

                // Each line adds its trimmed length plus two for the line ending, which equals the
                // byte offset only for single-byte text with two-character line endings and no
                // whitespace at either end of a line. Example: '[Keys]' (6) and 'A=1' (3) before
                // the target give 8 + 5 = 13.
                position += (fileline.Length + 2);
                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, false, false, false, comment);

                        if (fileline == null)
                        {
                            position += 2;
                            continue;
                        }

                        // The offset is taken before this line's own length is added, so it points
                        // at the start of the matching line; the match is a prefix test on the
                        // trimmed line.
                        if (fileline.StartsWith(parameter))
                        {
                            retvalue = position;
                            break;
                        }
                        position += (fileline.Length + 2);

                        if (sr.EndOfStream)
                            break;
                    }
                    break;
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        //parameter - name of parameter
        public static long FindEntryPositionInFileStartingAtHeaderEndingAtHeader(string filepath, string header, string parameter, string endheader, string comment)
        {
            // Same offset count as FindEntryPositionInFileStartingAtHeader, but a line beginning
            // with endheader inside the section stops the search and returns the file length,
            // pointing past the last byte; 0 still means the header was missing or the file ended
            // inside the section with neither line found.
            long retvalue = 0;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return retvalue;
            }

            string fileline = "";
            long position = 0;
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, false, false, false, comment);

                if (fileline == null)
                {
                    position += 2;
                    continue;
                }

                position += (fileline.Length + 2);
                if (fileline.StartsWith(header))
                {
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, false, false, false, comment);

                        if (fileline == null)
                        {
                            position += 2;
                            continue;
                        }

                        // parameter is tested first, so a line that begins with both parameter and
                        // endheader returns its own offset.
                        if (fileline.StartsWith(parameter))
                        {
                            retvalue = position;
                            break;
                        }
                        else if (fileline.StartsWith(endheader))
                        {
                            retvalue = fs.Length;
                            break;
                        }
                        position += (fileline.Length + 2);

                        if (sr.EndOfStream)
                            break;
                    }

                    break;
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            return retvalue;
        }

        // ignorecomments - ignores comments
        public static string ReadALine(StreamReader file, bool ignorecomments, bool ignorewhiteblank, bool removetrailingcomments, string comment)
        {
            // Returns the next line that survives the filters, trimmed at both ends, or null once
            // the stream has no more lines; with ignorecomments a line starting with comment is
            // skipped, with ignorewhiteblank an empty line is skipped, and skipped lines are
            // consumed from the reader.
            while (file.Peek() >= 0)
            {
                string line = file.ReadLine().Trim();
                if (line.StartsWith(comment))
                {
                    if (ignorecomments)
                    {
                        continue;
                    }
                }
                else
                {
                    if (ignorewhiteblank)
                        if (line == null || line == "")
                        {
                            continue;
                        }
                }
                // Only a marker after the first character is cut, and it is found anywhere in the
                // line: with ';' as comment, 'A=1 ; note' becomes 'A=1' and 'A=x;y' becomes 'A=x',
                // while a line starting with the marker, kept when ignorecomments is false, comes
                // back whole because its index is zero.
                if (removetrailingcomments)
                {
                    int index = line.IndexOf(comment);
                    if (index > 0)
                    {
                        line = line.Remove(index).Trim();
                    }
                }
                return line;
            }
            return null;
        }

        // ignorecomments - ignores comments
        public static string ReadASingleLine(StreamReader file, bool ignorecomments, bool ignorewhiteblank, bool removetrailingcomments, string comment)
        {
            // Reads exactly one physical line and never skips: a line that ReadALine would skip
            // comes back as an empty string instead, so each call advances the reader by one line
            // and null means only end of stream.
            if (file.Peek() >= 0)
            {
                string line = file.ReadLine().Trim();
                if (line.StartsWith(comment))
                {
                    if (ignorecomments)
                    {
                        line = "";
                    }
                }
                else
                {
                    if (ignorewhiteblank)
                        if (line == null || line == "")
                        {
                            line = "";
                        }
                }
                if (removetrailingcomments)
                {
                    int index = line.IndexOf(comment);
                    if (index > 0)
                    {
                        line = line.Remove(index).Trim();
                    }
                }
                return line;
            }
            return null;
        }

        public static bool FindHeader(StreamReader file, string header, string comment)
        {
            // Tests only the next significant line: it reads and consumes that one line through
            // ReadALine and reports whether it begins with header, without searching further.
            bool retvalue = false;
            string fileline = ReadALine(file, true, true, true, comment);

            if (fileline != null)
            {
                if (fileline.StartsWith(header))
                {
                    retvalue = true;
                }
            }
            return retvalue;
        }

        public static bool FindHeader(string filepath, string header, string comment)
        {
            // Scans the whole file for a significant line beginning with header; the finally block
            // closes the reader and disposes the stream on every exit, including the early returns
            // inside the try.
            bool retvalue = false;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                // A missing file skips the scan entirely and the result stays false.
                if (File.Exists(filepath))
                {
                    try
                    {
                        fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                        sr = new StreamReader(fs, System.Text.Encoding.Default);
                    }
                    catch
                    {
                        // When the StreamReader constructor fails after the FileStream opened, sr
                        // is still null but fs is not, and the finally block still disposes fs.
                        Trace.Write("File: " + filepath + " exception!");
                        return false;
                    }

                    string fileline = "";
                    while (sr.Peek() >= 0)
                    {
                        fileline = ReadALine(sr, true, true, true, comment);

                        // A null means only skipped lines were left, which ends the scan with
                        // false; the finally block still runs.
                        if (fileline == null)
                            return false;

                        if (fileline.StartsWith(header))
                        {
                            retvalue = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                    sr = null;
                }
                if (fs != null)
                {
                    fs.Dispose();
                    fs = null;
                }
            }
            return retvalue;
        }

        public static bool FindHeaderRecursive(StreamReader file, string header, string comment)
        {
            // Advances the caller's reader until a significant line beginning with header has been
            // consumed, then returns true with the reader on the line after it; if none is found
            // the reader is left at end of stream and false is returned.
            bool retvalue = false;
            string fileline = null;

            while (file.Peek() >= 0 && retvalue == false)
            {
                fileline = ReadALine(file, true, true, true, comment);

                if (fileline != null)
                {
                    if (fileline.StartsWith(header))
                    {
                        retvalue = true;
                        break;
                    }
                }
                if (file.EndOfStream)
                    break;
            }
            return retvalue;
        }

        //Only strings with no beginning or end chars filtered
        public static bool FindHeaderContinuousSearch(StreamReader file, string header, string endheader, string comment)
        {
            // Like FindHeaderRecursive, but a line beginning with endheader stops the search with
            // false; that end line is consumed too, so the reader sits after it.
            bool retvalue = false;
            string fileline = null;

            while (file.Peek() >= 0 && retvalue == false)
            {
                fileline = ReadALine(file, true, true, true, comment);

                if (fileline != null)
                {
                    // header is tested first, so a line matching both counts as found; the loop
                    // condition then ends the search on the next pass, in place of a break.
                    if (fileline.StartsWith(header))
                    {
                        retvalue = true;
                    }
                    else if (fileline.StartsWith(endheader))
                    {
                        break;
                    }
                }
                if (file.EndOfStream)
                    break;
            }
            return retvalue;
        }

        public static List<string> GetHeaderContents(StreamReader file, string endheader, string comment)
        {
            // Collects the significant lines from the reader's current position up to, but not
            // including, the end marker, which is consumed; it reads from wherever the reader
            // stands, so a start header has to be consumed first, for example by
            // FindHeaderRecursive.
            List<string> retvalue = new List<string>();
            // With an empty endheader the section may run to end of input and still counts as
            // read; with a named endheader it counts only once that line is seen.
            bool headerread = endheader == "";
            string fileline = null;

            while (file.Peek() >= 0)
            {
                fileline = ReadALine(file, true, true, true, comment);

                if (endheader == "")
                {
                    // In this mode the section ends at a line starting with '[' even without a
                    // closing ']', a looser rule than the one in
                    // FindEntryInFileStartingAtHeaderEndingAtHeader.
                    if (fileline == null || fileline == "" || fileline.StartsWith("["))
                    {
                        headerread = true;
                        break;
                    }
                    else
                    {
                        retvalue.Add(fileline);
                    }
                }
                else
                {
                    // A null here means the input ran out before endheader, so the loop stops with
                    // headerread still false.
                    if (fileline == null)
                        break;

                    if (fileline.StartsWith(endheader))
                    {
                        headerread = true;
                        break;
                    }
                    else
                    {
                        retvalue.Add(fileline);
                    }
                }
                if (file.EndOfStream)
                    break;
            }
            // Example: a named endheader '[End]' that never appears discards everything collected
            // and returns an empty list, the same result as an empty section.
            if (!headerread)
            {
                retvalue.Clear();
            }
            return retvalue;
        }

        public static List<string> GetHeaderContents(string file, string startheader, string endheader, string comment)
        {
            // Opens the file, moves past the first line beginning with startheader and returns the
            // lines of that section; a missing file, a missing start header or a named end header
            // that never appears each give an empty list.
            List<string> retvalue = new List<string>();
            FileStream fileStream = null;
            StreamReader streamReader = null;

            try
            {
                if (File.Exists(file))
                {
                    fileStream = File.Open(file, FileMode.Open, FileAccess.Read);
                    // No encoding is passed, so this reader uses its default UTF-8 decoding
                    // instead of the Encoding.Default used by the other readers here.
                    streamReader = new StreamReader(fileStream);

                    // On success the reader stands just after the start header line, so the loop
                    // below begins with the section's first line.
                    if (FindHeaderRecursive(streamReader, startheader, comment))
                    {
                        bool endheaderfound = endheader == "";
                        string fileline = null;

                        while (streamReader.Peek() >= 0)
                        {
                            fileline = ReadALine(streamReader, true, true, true, comment);

                            if (fileline != null)
                            {
                                // An empty endheader ends the section at any line starting with
                                // '['; a named one ends it at the first line that begins with it.
                                if ((endheader == "" && fileline.StartsWith("[")) || (endheader != "" && fileline.StartsWith(endheader)))
                                {
                                    endheaderfound = true;
                                    break;
                                }
                                else
                                {
                                    retvalue.Add(fileline);
                                }
                            }
                            else
                            {
                                // End of file before a named end header clears the result below;
                                // with an empty end header the section runs to end of file.
                                break;
                            }
                            if (streamReader.EndOfStream)
                                break;
                        }

                        if (!endheaderfound)
                        {
                            retvalue.Clear();
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                // Any exception while reading is caught and ignored, and the list as built so far
                // is returned; closing the StreamReader here also closes the FileStream it wraps.
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return retvalue;
        }


        //parameter - name of parameter; value - value or sign of
        public static bool WriteEntriesInFile(string filepath, List<List<string>> newentries, string comment)
        {
            // Rewrites the whole file, replacing the value of every entry whose trimmed key equals
            // the first item of one of newentries with that list's second item; keys not already
            // in the file are not added, and false is returned when the file cannot be opened, has
            // no lines or cannot be recreated.
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return false;
            }

            string fileline = "";
            List<string> oldcontents = new List<string>();
            while (sr.Peek() >= 0)
            {
                // Comment and blank lines are kept so the layout survives, but trailing comments
                // are cut from every line and so are not written back.
                fileline = ReadALine(sr, false, false, true, comment);

                if (fileline != null)
                {

                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        bool replaced = false;
                        if (tmpline.Length == 2)
                        {
                            // Each inner list must hold the key at index 0 and the new value at
                            // index 1.
                            foreach (List<string> newentry in newentries)
                            {
                                // The first matching new entry wins; the key keeps its original
                                // spacing while the new value follows '=' directly. Example:
                                // 'Speed = 5' with ['Speed', '7'] becomes 'Speed =7'.
                                if (tmpline[0].Trim() == newentry[0].Trim())
                                {
                                    oldcontents.Add(tmpline[0] + "=" + newentry[1]);
                                    replaced = true;
                                    break;
                                }
                            }
                        }
                        if (!replaced)
                        {
                            oldcontents.Add(fileline);
                        }
                    }
                    else
                    {
                        oldcontents.Add(fileline);
                    }
                }
                if (sr.EndOfStream)
                    break;
            }
            // The reader is closed before the same path is reopened for writing, releasing the
            // file; the whole content is held in oldcontents between the two steps.
            sr.Close();
            if (oldcontents.Count == 0)
            {
                return false;
            }
            else
            {
                StreamWriter sw = null;
                try
                {
                    // FileMode.Create truncates the existing file, so from here the file holds
                    // only what the loop below writes.
                    fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);
                    sw = new StreamWriter(fs, System.Text.Encoding.Default);
                }
                catch
                {
                    Trace.Write("File (write): " + filepath + " exception!");
                    if (sw != null)
                        sw.Close();
                    return false;
                }
                // Every line is written with WriteLine, so the rewritten file ends with a line
                // ending.
                foreach (string cont in oldcontents)
                {
                    sw.WriteLine(cont);
                }
                sw.Close();
            }
            return true;
        }

        public static bool WriteNewEntryInFile(string filepath, List<string> newentry, bool addblankline)
        {
            // Appends one line to the file, creating it if missing: a one-item list is written as
            // it stands, such as a header, and a longer list as item 0, '=', item 1 with further
            // items ignored; the list must hold at least one item.
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                fs = new FileStream(filepath, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File (write): " + filepath + " exception!");
                if (sw != null)
                    sw.Close();
                return false;
            }

            if (addblankline)
            {
                // One line ending gives one blank line after a file that ends with a line ending.
                sw.WriteLine();
            }
            if (newentry.Count == 1)
            {
                Trace.WriteLine("Single entry found - " + newentry[0]);
                sw.WriteLine(newentry[0]);
            }
            else
            {
                // No spaces are added around '=', so ['A', '1'] is written as 'A=1'.
                sw.WriteLine(newentry[0] + "=" + newentry[1]);
            }
            sw.Close();

            return true;
        }

        public static bool WriteNewEntriesInFile(string filepath, List<List<string>> newentries, bool addblankline)
        {
            // Appends every list in newentries in order after one optional blank line, in the same
            // one-item and key=value forms as WriteNewEntryInFile. Example: [['[Keys]'], ['A',
            // '1']] appends '[Keys]' and then 'A=1'.
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                fs = new FileStream(filepath, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File (write): " + filepath + " exception!");
                if (sw != null)
                    sw.Close();
                return false;
            }

            if (addblankline)
            {
                sw.WriteLine();
            }
            foreach (List<string> newentry in newentries)
            {
                if (newentry.Count == 1)
                {
                    Trace.WriteLine("Single entry found - " + newentry[0]);
                    sw.WriteLine(newentry[0]);
                }
                else
                {
                    sw.WriteLine(newentry[0] + "=" + newentry[1]);
                }
            }
            sw.Close();

            return true;
        }



        //parameter - name of parameter; value - value or sign of
        public static bool WriteEntriesInFileStartingAtEntry(string filepath, string startparameter, string startparametervalue, List<List<string>> newentries, string comment)
        {
            // Rewrites the file with new values applied only inside the block that follows the
            // first entry matching startparameter and startparametervalue; returns false without
            // touching the file when that entry is not found or the file cannot be opened or
            // recreated.
            FileStream fs = null;
            StreamReader sr = null;
            bool headerfound = false;
            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return false;
            }

            string fileline = "";
            string tmpfileline = "";
            List<string> oldcontents = new List<string>();
            while (sr.Peek() >= 0)
            {
                // Outside the block, comments and blank lines are kept while trailing comments are
                // cut, as in WriteEntriesInFile.
                fileline = ReadALine(sr, false, false, true, comment);

                if (fileline != null)
                {
                    if (fileline.IndexOf('=') > 0)
                    {
                        string[] tmpline = fileline.Split('=');
                        if (tmpline.Length == 2)
                        {
                            // Only the run of entries after the start entry up to the first blank
                            // line, header or end of file is open to replacement; later entries
                            // with the same keys stay as they are.
                            if (tmpline[0].Trim() == startparameter.Trim() && tmpline[1].Trim() == startparametervalue.Trim())
                            {
                                headerfound = true;
                                oldcontents.Add(fileline);
                                while (sr.Peek() >= 0)
                                {
                                    // Inside the block comment lines are skipped and so dropped
                                    // from the output, while blank lines come back so that one can
                                    // end the block.
                                    fileline = ReadALine(sr, true, false, true, comment);

                                    if (fileline == null || fileline == "" || fileline.StartsWith("["))
                                    {
                                        // The blank line or header that closes the block is kept
                                        // so the block separation survives.
                                        oldcontents.Add(fileline ?? "");
                                        break;
                                    }

                                    // Non-entry lines inside the block, such as the rest of a
                                    // braced list, are kept as they are.
                                    if (fileline.IndexOf('=') > 0)
                                    {
                                        tmpline = fileline.Split('=');
                                        bool replaced = false;
                                        if (tmpline.Length == 2)
                                        {
                                            foreach (List<string> newentry in newentries)
                                            {
                                                if (tmpline[0].Trim() == newentry[0].Trim())
                                                {
                                                    oldcontents.Add(tmpline[0] + "=" + newentry[1]);
                                                    replaced = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!replaced)
                                        {
                                            oldcontents.Add(fileline);
                                        }
                                    }
                                    else
                                        oldcontents.Add(fileline);
                                    if (sr.EndOfStream)
                                        break;
                                }
                                // Everything after the block is copied with all filters off, so
                                // these lines keep their trailing comments; afterwards the reader
                                // is at end of stream and the outer loop finishes.
                                while (sr.Peek() >= 0)
                                {
                                    tmpfileline = ReadALine(sr, false, false, false, comment);
                                    if (tmpfileline == null)
                                    {
                                        tmpfileline = "";
                                    }
                                    oldcontents.Add(tmpfileline);
                                    if (sr.EndOfStream)
                                        break;
                                }
                            }
                            else
                            {
                                oldcontents.Add(fileline);
                            }
                        }
                        else
                        {
                            oldcontents.Add(fileline);
                        }
                    }
                    else
                    {
                        oldcontents.Add(fileline);
                    }
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            // The file is rewritten whenever the start entry was found, even if no entry in the
            // block matched a new key.
            if (oldcontents.Count == 0 || !headerfound)
            {
                return false;
            }
            else
            {
                StreamWriter sw = null;
                try
                {
                    fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);
                    sw = new StreamWriter(fs, System.Text.Encoding.Default);
                }
                catch
                {
                    Trace.Write("File (write): " + filepath + " exception!");
                    if (sw != null)
                        sw.Close();
                    return false;
                }
                foreach (string cont in oldcontents)
                {
                    sw.WriteLine(cont);
                }
                sw.Close();
            }
            return true;
        }

        //parameter - name of parameter; value - value or sign of
        public static bool WriteEntriesInFileStartingAtHeader(string filepath, string header, List<List<string>> newentries, string comment)
        {
            // Header-anchored form of WriteEntriesInFileStartingAtEntry: the block starts after
            // the first line beginning with header and ends at a blank line, a line starting with
            // '[' or end of file, and only entries inside it get new values.
            FileStream fs = null;
            StreamReader sr = null;
            bool headerfound = false;
            try
            {
                fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, System.Text.Encoding.Default);
            }
            catch
            {
                Trace.Write("File: " + filepath + " exception!");
                if (sr != null)
                    sr.Close();
                return false;
            }

            string fileline = "";
            string tmpfileline = "";
            List<string> oldcontents = new List<string>();
            while (sr.Peek() >= 0)
            {
                fileline = ReadALine(sr, false, false, true, comment);

                if (fileline != null)
                {
                    // header is a prefix test on the trimmed line, so '[Keys' would also select a
                    // '[KeysExtra]' section if that comes first.
                    if (fileline.StartsWith(header))
                    {
                        headerfound = true;
                        oldcontents.Add(fileline);
                        while (sr.Peek() >= 0)
                        {
                            // As with the start-entry version, comments inside the section are
                            // not written back, and a blank line or the next header ends it.
                            fileline = ReadALine(sr, true, false, true, comment);

                            if (fileline == null || fileline == "" || fileline.StartsWith("["))
                            {
                                // When only comment lines remain, the null that ReadALine returns
                                // is written as an empty line in their place.
                                oldcontents.Add(fileline ?? "");
                                break;
                            }

                            if (fileline.IndexOf('=') > 0)
                            {
                                string[] tmpline = fileline.Split('=');
                                bool replaced = false;
                                if (tmpline.Length == 2)
                                {
                                    foreach (List<string> newentry in newentries)
                                    {
                                        if (tmpline[0].Trim() == newentry[0].Trim())
                                        {
                                            oldcontents.Add(tmpline[0] + "=" + newentry[1]);
                                            replaced = true;
                                            break;
                                        }
                                    }
                                }
                                if (!replaced)
                                {
                                    oldcontents.Add(fileline);
                                }
                            }
                            else
                                oldcontents.Add(fileline);
                            if (sr.EndOfStream)
                                break;
                        }

                        // This tail copy runs only when the block ended on a blank line or a
                        // header; if the block reached end of file there is nothing left to copy.
                        while (sr.Peek() >= 0)
                        {
                            tmpfileline = ReadALine(sr, false, false, false, comment);

                            if (tmpfileline == null)
                            {
                                tmpfileline = "";
                            }
                            oldcontents.Add(tmpfileline);
                            if (sr.EndOfStream)
                                break;
                        }
                    }
                    else
                    {
                        oldcontents.Add(fileline);
                    }
                }
                else
                {
                    oldcontents.Add(fileline);
                }
                if (sr.EndOfStream)
                    break;
            }
            sr.Close();
            if (oldcontents.Count == 0 || !headerfound)
            {
                return false;
            }
            else
            {
                StreamWriter sw = null;
                try
                {
                    fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);
                    sw = new StreamWriter(fs, System.Text.Encoding.Default);
                }
                catch
                {
                    Trace.Write("File (write): " + filepath + " exception!");
                    if (sw != null)
                        sw.Close();
                    return false;
                }
                foreach (string cont in oldcontents)
                {
                    sw.WriteLine(cont);
                }
                sw.Close();
            }
            return true;
        }

        #endregion File search and parse

        public static string GetDLLVersion(string installpath)
        {
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(installpath);
            string retvalue = fvi.FileVersion.Replace(',', '.');
            retvalue = retvalue.Replace(" ", "");
            return retvalue;
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public static void Destroy()
        {
        }
    }
}
