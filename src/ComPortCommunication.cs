/*
 * Wraps one shared serial port in a lazily created singleton that sends text commands and collects
 * the replies. The write path and the DataReceived handler share the exchange lock, the received
 * flag and a reply buffer: write clears them, the handler appends incoming text with ANSI escape
 * sequences removed and raises the flag, and writeAndReceive polls the flag and returns what
 * arrived. connect must run before any exchange, since it opens the port and attaches the handler,
 * and allExchangeData keeps a running log of both directions.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace ElraRex
{
    class ComPortCommunication
    {
        /// <summary>
        /// Created on the first getInstance call and reused after that.
        /// </summary>
        private static ComPortCommunication instance;

        /// <summary>
        /// Appended after the trimmed command; WriteLine then adds the port's own NewLine after it.
        /// </summary>
        private string writeSuffix = "\n\r\n";
        private int baudRate = 115200;
        private int dataBits = 8;
        private StopBits stopBits = StopBits.One;
        private int timeout = 200;
        /// <summary>
        /// receiveTimeout is the polling step and the settle delay in writeAndReceive, while
        /// timeout caps that polling and also sets the port's read and write timeouts.
        /// </summary>
        private int receiveTimeout = 200;

        /// <summary>
        /// Static, so every caller works with the same port object and the settings from the last
        /// connect.
        /// </summary>
        public static SerialPort currentSerialPort = new SerialPort();

        private Boolean isDataReceived = false;
        private string lastReceivedData = "";
        public string allExchangeData = "";
        private Parity parity = Parity.None;
        private readonly object exchangeLock = new object();

        public string GetDataFromSerial()
        {
            return lastReceivedData;
        }

        /// <summary>
        /// Every call, not just the first, clears the received flag and the reply buffer, so taking
        /// the instance discards any reply not yet read.
        /// </summary>
        public static ComPortCommunication getInstance()
        {
            if (instance == null)
                instance = new ComPortCommunication();

            lock (instance.exchangeLock)
            {
                instance.isDataReceived = false;
                instance.lastReceivedData = "";
            }
            return instance;
        }

        public static string[] getPorts()
        {
            return SerialPort.GetPortNames();
        }

        public Boolean write(string command)
        {
            lock (exchangeLock)
            {
                lastReceivedData = "";
                isDataReceived = false;
                try
                { 
                    // A failure here, such as a closed port, is reported as false instead of
                    // thrown, and the log is only extended after a successful write.
                    currentSerialPort.WriteLine(command.Trim() + writeSuffix);
                    allExchangeData += (command.Trim() + writeSuffix);
                }
                catch(Exception)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns the literal "ERROR" when the write fails or no data arrives in time. With both
        /// values at 200, the first sleep gives 200, which is not above 200, so a second sleep runs
        /// and 400 triggers the error; a reply has about 400 ms to start.
        /// </summary>
        public string writeAndReceive(string command)
        {
            int passedMs = 0;
            if (write(command))
            {
                while (!isDataReceived)
                {
                    Thread.Sleep(receiveTimeout);
                    passedMs += receiveTimeout;
                    if (passedMs > timeout)
                        return "ERROR";
                }
                // Once the first chunk is in, one more 200 ms pause lets the handler append later
                // chunks before the buffer is returned.
                Thread.Sleep(receiveTimeout);
            }
            else
                return "ERROR";

            return lastReceivedData;
        }

        public Boolean connect(string comPortName)
        {
            if (currentSerialPort.IsOpen)
                currentSerialPort.Close();

            // An open port is closed before this check, so a blank name leaves the port closed.
            if (comPortName.Trim() == "")
                return false;

            currentSerialPort.PortName = comPortName;
            currentSerialPort.BaudRate = baudRate;
            currentSerialPort.Parity = parity;
            currentSerialPort.StopBits = stopBits;
            currentSerialPort.DataBits = dataBits;
            currentSerialPort.ReadBufferSize = 8192;
            currentSerialPort.WriteBufferSize = 8192;
            currentSerialPort.ReadTimeout = timeout;
            currentSerialPort.WriteTimeout = timeout;
            // Removing before adding keeps a single subscription when connect is called several
            // times on the same static port.
            currentSerialPort.DataReceived -= new SerialDataReceivedEventHandler(CurrentSerialPort_DataReceived);
            currentSerialPort.DataReceived += new SerialDataReceivedEventHandler(CurrentSerialPort_DataReceived);

            try
            {
                currentSerialPort.Open();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        private void CurrentSerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (exchangeLock)
            {
                try
                {
                    string inStr = currentSerialPort.ReadExisting();
                    // Strips ANSI control sequences: ESC and '[', any parameter characters, then
                    // one final character from '@' to '~', such as a colour code before the text.
                    string newstr = Regex.Replace(inStr, @"\x1B\[[^@-~]*[@-~]", "");
                    // Appends instead of replacing, so a reply split over several events builds up
                    // until the next write clears it.
                    lastReceivedData += newstr;

                    allExchangeData += newstr;
                    isDataReceived = true;
                }
                catch (TimeoutException)
                {
                    // A read timeout still raises the flag but empties the buffer, so a waiting
                    // writeAndReceive returns an empty string instead of "ERROR".
                    isDataReceived = true;
                    lastReceivedData = "";
                }
            }
        }

        public bool isOpen()
        {
            return currentSerialPort.IsOpen;
        }

        /// <summary>
        /// Returns false when the port was not open.
        /// </summary>
        public Boolean Close()
        {
            if (currentSerialPort.IsOpen)
            {
                currentSerialPort.Close();
                return true;
            }
            return false;
        }
    }
}
