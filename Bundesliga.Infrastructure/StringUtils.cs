/*
 * Static string helpers covering a null-tolerant ToString, whole-file and stream text reads and
 * writes in a chosen encoding (UTF-8 by default), single-occurrence replacement, line splitting
 * and unmanaged UTF-16 buffers.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Bundesliga.Infrastructure
{
    public class StringUtils
    {
        public static string SafeToString(Object obj)
        {
            return SafeToString(obj, "");
        }

        public static string SafeToString(Object obj, string def)
        {
            if (obj == null)
                return def;
            else
                return obj.ToString();
        }
        
        

        public static string StringFromFile(string fileName)
        {
            return StringFromFile(fileName, Encoding.UTF8);
        }

        public static string StringFromFile(string fileName, Encoding encoding)
        {
            using (var sr = new StreamReader(fileName, encoding))
            {
                return sr.ReadToEnd();
            }
        }

        public static string StringFromStream(Stream stream, Encoding encoding)
        {
            using (var sr = new StreamReader(stream, encoding))
            {
                return sr.ReadToEnd();
            }
        }

        public static void StringToFile(String fileName, String s)
        {
            StringToFile(fileName, s, Encoding.UTF8);
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, and with Encoding.UTF8 the writer starts the
        /// file with a byte-order mark.
        /// </summary>
        public static void StringToFile(String fileName, String s, Encoding encoding)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            using (var sw = new StreamWriter(fs, encoding))
            {
                sw.Write(s);
            }
        }

        /// <summary>
        /// Replaces only the first or last ordinal match. For ("a-b-c", "-", "+"), true gives
        /// "a+b-c" and false gives "a-b+c", and no match returns s unchanged.
        /// </summary>
        public static string ReplaceOne(string s, string oldString, string newString, bool first)
        {
            int position = first ? s.IndexOf(oldString, StringComparison.Ordinal) :
                s.LastIndexOf(oldString, StringComparison.Ordinal);

            if (position < 0)
                return s;

            int oldStringLength = oldString.Length;
            s = s.Remove(position, oldStringLength);
            s = s.Insert(position, newString);

            return s;
        }

        /// <summary>
        /// CRLF is replaced before a lone CR, because otherwise each CRLF would count as two
        /// breaks. "a\r\nb\rc" gives [a, b, c], and a trailing newline adds an empty last entry.
        /// </summary>
        public static string[] SplitLines(string s)
        {
            return s.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
        }

        /// <summary>
        /// Allocates length spaces plus a terminator as UTF-16 in unmanaged memory. The caller owns
        /// this memory and must release it with Marshal.FreeHGlobal.
        /// </summary>
        public static IntPtr GetNewStringPointer(int length)
        {
            return Marshal.StringToHGlobalUni(new string(' ', length));
        }

        /// <summary>
        /// Only CharEncoding.Uni is handled, and any other value throws NotImplementedException.
        /// </summary>
        public static string StringPointerToString(IntPtr ptr, CharEncoding enc)
        {
            switch (enc)
            {
                case CharEncoding.Uni:
                    return Marshal.PtrToStringUni(ptr);
                default:
                    throw new NotImplementedException("Char encoding" + enc + " not implemented");
            }
        }
    }

    public enum CharEncoding
    {
        Uni
    }
}
