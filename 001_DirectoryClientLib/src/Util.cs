/*
 * Static helpers for the directory sync client: the parameter-key constants that DirectoryClient
 * reads, SqlDateTime formatting, hex and byte conversions, a random password generator, Unix-time
 * counters and a trace logger. Logging runs from WriteLogEntry into WriteTraceFile, which appends
 * timestamped lines to a per-source, per-day text file in a Trace folder beside the assembly.
 * WriteLogEntry turns every failure into a returned string, while WriteTraceFile does so only for
 * the file write itself. The other helpers keep no state and can be called in any order.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;

namespace DirectoryClientLib
{
    public class Util
    {
        /// <summary>
        /// Keys looked up in the StringDictionary passed to DirectoryClient. Lookups there ignore
        /// case.
        /// </summary>
        public const string LoginNameToken = "ln";
        public const string LoginNamePasswordToken = "lp";
        public const string AdDomainToken = "add";
        public const string AdFilterToken = "adf";
        public const string RestEndPoint = "restendpoint";
        public const string XmlPathToken = "xmluserpath";
        public const string AzAdClientIdToken = "adazcid";
        public const string AzAdResourceIdToken = "adazrid";
        public const string AzAdLoginUrlToken = "adazloginUrl";
        public const string ItemsPerServerRequestToken = "items";
        public const string VerboseToken = "verbose";

        /// <summary>
        /// A null format falls back to the short date pattern of oCi. Only that pattern comes from
        /// oCi; the ToString call passes no format provider. A null SqlDateTime returns an empty
        /// string.
        /// </summary>
        public static string FormatDate(CultureInfo oCi, SqlDateTime sdt, string dtFormat)
        {
            string formattedDate = String.Empty;
            string sDtFormat = dtFormat ?? oCi.DateTimeFormat.ShortDatePattern;
            if (!sdt.IsNull)
                formattedDate = sdt.Value.ToString(sDtFormat);

            return formattedDate;
        }

        /// <summary>
        /// Follows the same rules as FormatDate but uses the culture's short time pattern. A null
        /// value returns early with an empty string.
        /// </summary>
        public static string FormatTime(CultureInfo oCi, SqlDateTime sdt, string dtFormat)
        {
            string formattedTime = String.Empty;


            string sTimeFormat = dtFormat ?? oCi.DateTimeFormat.ShortTimePattern;

            if (sdt.IsNull)
                return formattedTime;

            formattedTime = sdt.Value.ToString(sTimeFormat);
            return formattedTime;
        }

        /// <summary>
        /// With an explicit format, the whole value is formatted once using it. Without one, the
        /// date and time parts use the culture's short patterns and are joined by a space, so a
        /// null SqlDateTime yields a single space rather than an empty string.
        /// </summary>
        public static string FormatDateTime(CultureInfo oCi, SqlDateTime sdt, string dtFormat)
        {

            string formattedDateTime;
            if (dtFormat != null)
            {
                // First try the specifc variable. It is not going to work if
                // dtFormat = d then f (date and then full pattern.
                // but it will work with other formatters.
                formattedDateTime = sdt.IsNull ? String.Empty : sdt.Value.ToString(dtFormat);
            }
            else
            {
                string formattedDate = FormatDate(oCi, sdt, null);

                string formattedTime = FormatTime(oCi, sdt, null);

                formattedDateTime = formattedDate + " " + formattedTime;
            }
            return formattedDateTime;
        }

        /// <summary>
        /// Left-pads with zeros up to length: "42" with length 5 gives "00042". Strings already at
        /// or above length are returned unchanged.
        /// </summary>
        public static string CreateZeroPaddedString(string arg, short length)
        {
            string paddedString = arg;
            if (paddedString.Length < length)
            {
                paddedString = paddedString.PadLeft(length, '0');
            }
            return paddedString;
        }

        /// <summary>
        /// Fills a buffer with cryptographic random bytes. Each byte, from 0 to 255, is mapped to
        /// an allowed character by taking it modulo the alphabet size. The result always has
        /// exactly passwordLength characters.
        /// </summary>
        public static string GenerateStrongPassword(int passwordLength)
        {
            var ascii = new System.Text.ASCIIEncoding();

            byte[] allowedChars = ascii.GetBytes("abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*(){}[]|\\~`<>?");

            var rd = new RNGCryptoServiceProvider();
            var randomBuffer = new byte[passwordLength];
            rd.GetBytes(randomBuffer);

            var range = allowedChars.Length;
            var password = new byte[passwordLength];

            for (var i = 0; i < passwordLength; i++)
            {
                password[i] = allowedChars[randomBuffer[i] % range];
            }
            return ascii.GetString(password, 0, password.Length);
        }

        /// <summary>
        /// Looks up a string resource in this assembly for the given culture. Only an exception
        /// yields sErrorMsg. A missing key makes GetString return null, which becomes an empty
        /// string, not sErrorMsg.
        /// </summary>
        public static string GetSystemMessage(string resourceName, string searchValue, CultureInfo oCi, string sErrorMsg)
        {
            string sRtnMsg;
            try
            {
                var rm = new ResourceManager(resourceName, Assembly.GetExecutingAssembly());
                sRtnMsg = rm.GetString(searchValue, oCi);
            }
            catch (Exception)
            {
                sRtnMsg = sErrorMsg;
            }

            return sRtnMsg ?? string.Empty;
        }

        /// <summary>
        /// Reads two hex digits per byte: "0aff" gives {0x0A, 0xFF}. With an odd length the last
        /// digit is dropped. A null input returns null, and a non-hex pair throws FormatException.
        /// </summary>
        public static byte[] HexToByte(string data)
        {
            if (data == null)
            {
                return null;
            }

            var index = 0;
            var result = new byte[data.Length / 2];

            while (index < data.Length / 2)
            {
                result[index] = Convert.ToByte(data.Substring(2 * index, 2), 16);
                index++;
            }

            return result;
        }
        /// <summary>
        /// Returns a new array in reverse order and leaves the input unchanged.
        /// </summary>
        public static byte[] Reverse(byte[] data)
        {
            var size = data.Length;
            var result = new byte[size];

            for (var i = 0; i < size; i++)
            {
                result[size - 1 - i] = data[i];
            }

            return result;
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte: {0x0A, 0xFF} gives "0aff". An empty array
        /// gives an empty string.
        /// </summary>
        public static string ByteToHex(byte[] data)
        {
            var result = string.Empty;
            var counter = 0;

            if (data.Length == 0)
            {
                return result;
            }

            while (counter < data.Length)
            {
                result += Convert.ToString(data[counter], 16).PadLeft(2, '0');
                counter++;
            }

            return result;
        }

        /// <summary>
        /// Maps each byte to the char with the same code, 0 to 255, without any text decoding.
        /// </summary>
        public static string ByteToChar(byte[] data)
        {
            var result = new char[data.Length];

            var counter = 0;

            if (data.Length == 0)
            {
                return new string(result);
            }

            while (counter < data.Length)
            {
                result[counter] = Convert.ToChar(data[counter]);
                counter++;
            }

            return new string(result);
        }

        /// <summary>
        /// Parses a decimal string as an unsigned 64-bit value. BitConverter gives its 8 bytes in
        /// machine order, and reversing them on a little-endian machine puts the most significant
        /// byte first. The result is always 16 uppercase hex digits: "255" gives
        /// "00000000000000FF". An empty string returns empty, and a non-numeric or negative string
        /// throws.
        /// </summary>
        public static string DecToHex(string data)
        {
            var result = string.Empty;

            if (data.Length == 0)
            {
                return result;
            }

            result = ByteToHex(Reverse(BitConverter.GetBytes(Convert.ToUInt64(data, 10)))).PadLeft(16, '0').ToUpper();

            return result;
        }

        /// <summary>
        /// Counts whole windows elapsed since t0. With t0 = 0 and a 30-second window, 95 seconds
        /// gives 3. A zero window throws DivideByZeroException.
        /// </summary>
        public static long GetCurrentTimeCounter(long t0, int nTimeWindow)
        {
            return (GetCurrentUnixTime() - t0) / nTimeWindow;
        }

        /// <summary>
        /// Returns whole seconds since the Unix epoch in UTC; the cast drops the fractional part.
        /// </summary>
        public static long GetCurrentUnixTime()
        {
            DateTime currentTime = DateTime.UtcNow;
            DateTime t = new DateTime(1970, 1, 1, 0, 0, 0);
            return (int)(currentTime - t).TotalSeconds;
        }

        /// <summary>
        /// Write a line of text to a trace file. The trace file will automatically rotate each day with the new file name incorporating
        /// the current year, month and day.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        /// 
        public static string WriteTraceFile(string source, string message)
        {
            string err = string.Empty;  // Only set this if an error is returned. We do not want to throw exceptions up because its just the trace file could not be written
            // to and the product SHOULD work now still. 
            // Get the current directory the executing assembly is running on.
            string filename = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Put file in a subdirectory called "Trace"
            filename += "\\Trace\\";
            // Creates the folder if it does not exist. This call is outside the try, so a failure
            // here reaches the caller; WriteLogEntry catches it.
            Directory.CreateDirectory(filename);

            // Name the file according to the current application source name and the date

            DateTime t = DateTime.Now;
            filename += source;
            filename += t.Year.ToString();
            // Month and day are zero-padded so file names sort by date. For example,
            // SyleLioDirectorySync20240305.txt.
            if (t.Month < 10)
                filename += "0";
            filename += t.Month.ToString();
            if (t.Day < 10)
                filename += "0";
            filename += t.Day.ToString();
            filename += ".txt";

            // Each line starts with the local time to the millisecond and a pipe, followed by the
            // message.
            String msg = t.ToString("MM/dd/yyyy HH:mm:ss.fff") + "|" + message;
            try
            {
                // The file opens in append mode and the writer is disposed after each line, so the
                // file is not held open between calls.
                using (StreamWriter writer = new StreamWriter(filename, true))
                {
                    writer.WriteLine(msg);
                }
            }
            catch (Exception e)
            {
                err = "TRACE FILE ERROR: " + e.Message;
            }
            return err;
        }
        /// <summary>
        /// Writes the entry to the trace file and returns an empty string on success. Any error
        /// becomes the returned text, so logging calls in DirectoryClient never throw.
        /// </summary>
        public static string WriteLogEntry(string source, string message, EventLogEntryType eventType, int eventId, short category = 1, byte[] rawData = null)
        {
            string err = string.Empty;

            try
            {
                err = WriteTraceFile(source, message);
            }
            catch (Exception e)
            {
                err = e.ToString();
            }
            return err;
        }
        /// <summary>
        /// This name is the prefix of every trace file written by DirectoryClient.
        /// </summary>
        public static string GetEventSourceName()
        {
            return "SyleLioDirectorySync";
        }
        public static string GetEventLogName()
        {
            return "SyleLio";
        }
    }
}
