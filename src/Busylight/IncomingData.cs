using System.Text;
using Zentadex.Components;

namespace Busylight
{
    /// <summary>
    /// Holds data delivered by device in response to a Query command.
    /// </summary>
    internal class IncomingData
    {
        /// <summary>
        /// Receives a buffer with data received from the device and from it craft a class with bussyLights' describe properties
        /// </summary>
        /// <param name="buffer">Holds the received data</param>
        /// <returns>A class with information and status of the Busylight</returns>
        internal static IncomingData FromBuffer(byte[] buffer)
        {
            // The buffer must hold at least 65 bytes, since the last field reads bytes 45 to 64.
            // Byte 0 is never read. Each text field has a fixed width and offset, so changing one
            // width shifts every field after it.
            IncomingData _incomingData = new IncomingData();
            _incomingData.Status = buffer[1];
            // The ASCII fields are not trimmed, so any padding bytes in a field stay in the
            // resulting string.
            _incomingData.ProductID = Encoding.ASCII.GetString(buffer, 2, 3);
            _incomingData.CustomerID = Encoding.ASCII.GetString(buffer, 5, 8);
            _incomingData.model = Encoding.ASCII.GetString(buffer, 13, 4);
            _incomingData.serial = Encoding.ASCII.GetString(buffer, 17, 8);
            _incomingData.mfgid = Encoding.ASCII.GetString(buffer, 25, 8);
            _incomingData.mfgdate = Encoding.ASCII.GetString(buffer, 33, 8);
            _incomingData.software_revision = Encoding.ASCII.GetString(buffer, 41, 4);
            // The 20 raw bytes become a 40 character upper-case hex string, two characters per
            // byte.
            _incomingData.uniqueid = BinToHexString(buffer, 45, 20);
            return _incomingData;
        }
        /// <summary>
        /// Format a byte array as hex string.
        /// </summary>
        /// <param name="buffer">Data buffer</param>
        /// <param name="start">Start position in bytes</param>
        /// <param name="count">Number of bytes to format</param>
        internal static string BinToHexString(byte[] buffer, int start, int count)
        {
            StringBuilder res = new StringBuilder();
            // The string holds exactly count * 2 characters, and zero bytes gives an empty string.
            // For example, bytes 0x0A and 0xFF give "0AFF".
            for (int cnt = 0; cnt < count; cnt++)
            {
                // X2 keeps the leading zero, so every byte takes exactly two characters and the
                // output can be split back into bytes by position.
                res.Append(buffer[start + cnt].ToString("X2"));
            }
            return res.ToString();
        }
        /// <summary>
        /// Used to dump the response obtained from the device.
        /// </summary>
        internal void DumpBuffer()
        {
            // Everything is logged at level 1.
            Logger.Log(1, "Status:" + Status);
            Logger.Log(1, "Product ID: " + ProductID);
            Logger.Log(1, "Customer ID: " + CustomerID);
            Logger.Log(1, "Model: " + model);
            Logger.Log(1, "Mfg_ID: " + mfgid);
            Logger.Log(1, "Mfg_Date: " + mfgdate);
            Logger.Log(1, "Software revision: " + software_revision);
            Logger.Log(1, "Unique ID: " + uniqueid);
        }
        /// <summary>
        /// Device status
        /// </summary>
        internal byte Status { get; set; }

        /// <summary>
        /// Product ID.
        /// </summary>
        internal string ProductID { get; set; }

        /// <summary>
        /// Customer ID.
        /// </summary>
        internal string CustomerID { get; set; }

        /// <summary>
        /// Device model
        /// </summary>
        internal string model { get; set; }

        /// <summary>
        /// Serial Number
        /// </summary>
        internal string serial { get; set; }

        /// <summary>
        /// ID Of the manufacturer.
        /// </summary>
        internal string mfgid { get; set; }

        /// <summary>
        /// Manufacturing date
        /// </summary>
        internal string mfgdate { get; set; }

        /// <summary>
        /// Software revision.
        /// </summary>
        internal string software_revision { get; set; }

        /// <summary>
        /// Unique id of the device
        /// </summary>
        internal string uniqueid { get; set; }
    }
}
