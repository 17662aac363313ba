/*
 * Models one device reached over the shared ComPortCommunication singleton and mirrors its
 * settings in public fields. connect opens the port, sends exit and the start command, reads the
 * header reply to learn the hardware and software versions and the model number, then requests the
 * config listing and the serial number and fills the fields from them. The major hardware version
 * chooses between two config layouts both when reading in connect and when writing in
 * saveAllParameters, so connect must succeed before saving is meaningful. The other methods send
 * single commands and pick values from fixed positions in the reply lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace ElraRex
{
    public class PritatraDevice
    {
        /// <summary>
        /// Command strings are sent as they stand once write trims them and adds its suffix.
        /// </summary>
        private const string COMMAND_EXIT = "exit";
        private const string COMMAND_START = "t";
        private const string COMMAND_GETTIME = "time ?";
        private const string COMMAND_GETSERIAL = "sernum ?";
        private const string COMMAND_GETCONFIG = "config list";
        private const string COMMAND_REBOOT = "reboot";
        private const string COMMAND_WIFI = "wifi";
        private const string COMMAND_GSM = "gsm";
        private const string COMMAND_RS485 = "rs485";
        private const string COMMAND_INPUTS = "inputs";
        /// <summary>
        /// Keeps a trailing space so the output states follow as a separate word.
        /// </summary>
        private const string COMMAND_OUTPUTS = "outputs ";
        
        public const string MODULE_TYPE_BASE = "Master";
        public const string MODULE_TYPE_EXT = "Slave";

        private string[] COMMAND_STOPWORDS = new string[] { "bue", "list" };
        /// <summary>
        /// The initializer calls getInstance, which clears the shared reply buffer whenever a
        /// device object is created.
        /// </summary>
        private ComPortCommunication comPortCommunication = ComPortCommunication.getInstance();

        //Connection parameters
        public bool isConnected = false;
        /// <summary>
        /// Major parts of the version strings, set by parseHeader; a hwVersionInt of 3 or higher
        /// selects the newer config layout.
        /// </summary>
        public ushort swVersionInt;
        public ushort hwVersionInt;
        /// <summary>
        /// Filled from the header's yy.MM word; TryParseExact sets the default DateTime when that
        /// word does not parse.
        /// </summary>
        public DateTime connectionDT;

        /// <summary>
        /// Pairs config keys with field names; keys mapped to an empty string have no name here.
        /// </summary>
        private Dictionary<string, string> configPropArrange = new Dictionary<string, string>
        {
            { "gprs.enabled", "" },
            { "gprs.apn", "" },
            { "gprs.login", "" },
            { "gprs.password", "" },
            { "wifi.enabled", "" },
            { "wifi.ssid", "" },
            { "wifi.passw", "" },
            { "mqtt.host", "" },
            { "mqtt.port", "" },
            { "mqtt.login", "" },
            { "mqtt.passw", "" },
            { "modbus.master", "modbusMaster" },
            { "modbus.slave", "modbusSlave" },
            { "modbus.n_slaves", "modbusNSlaves" },
            { "beep.enabled", "beepEnabled" },
        };

        // In all types models
        public PritaTraTypes type = PritaTraTypes.Mez1;
        public string hwVersion = "";
        public string swVersion = "";
        public string sernum = "";
        public bool beepEnabled = false;

        // GPRS in all types
        public Boolean gprsEnabled = false;
        public string gprsApn = "";
        public string gprsLogin = "";
        public string gprsPassword = "";

        //Master RS485 in all types
        public Boolean modbusMaster = false;
        public int modbusSlave = 1;
        public int modbusNSlaves = 0;

        public int modbusNThermos = 0;
        public int modbusNMfis = 0;
        public int modbusNMBGate = 0;

        public int modbusBaudrate = 115200;
        public int modbusStopbits = 1;
        public int modbusParity = 0;
        public int modbusTimeout = 500;

        //Wi-Fi
        public Boolean wifiEnabled = false;
        public string wifiSsid = "";
        public string wifiPassword = "";

        //MQTT
        public string mqttHost = "";
        public string mqttPort = "";
        public string mqttLogin = "";
        public string mqttPassword = "";

        /// <summary>
        /// Maps each model type to its display name and article; the keys cover every value
        /// parseHeader can assign to type.
        /// </summary>
        public Dictionary<PritaTraTypes, PritatraTypesInfo> PritatraVariants = new Dictionary<PritaTraTypes, PritatraTypesInfo> {
            {
                PritaTraTypes.Mez1,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez1,
                    name = "pritaTra 6вх\\4вых 230В WiFi GSM",
                    article = "pritaTra-6-4-230-WG",
                }
            },
            {
                PritaTraTypes.Mez2,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez2,
                    name = "pritaTra 6вх\\4вых 230В GSM",
                    article = "pritaTra-6-4-230-G",
                }
            },
            {
                PritaTraTypes.Mez3,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez3,
                    name = "pritaTra 6вх\\4вых 230В WiFi",
                    article = "pritaTra-6-4-230-W",
                }
            },
            {
                PritaTraTypes.Mez4,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez4,
                    name = "pritaTra 6вх\\4вых 230В",
                    article = "pritaTra-6-4-230",
                }
            },
            {
                PritaTraTypes.Mez5,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez5,
                    name = "pritaTra 6вх\\4вых 230В Proto Gate",
                    article = "pritaTra-proto-gate",
                }
            },
            {
                PritaTraTypes.Mez6,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez6,
                    name = "pritaTra 6вх\\4вых 230В WiFi GSM",
                    article = "pritaTra-6-4-230-WG1",
                }
            },
            {
                PritaTraTypes.Mez7,
                new PritatraTypesInfo() {
                    type = PritaTraTypes.Mez7,
                    name = "pritaTra 6вх\\4вых 230В WiFi GSM Omni",
                    article = "pritaTra-6-4-230-OMNI",
                }
            },
        };

        public bool parseData(string inputData)
        {
            return true;
        }

        /// <summary>
        /// Expects a line such as "hw X.Y sw A.B yy.MM" (words[1], [3], [4]) and a line "mez N".
        /// Everything is lower-cased first, so the checks use lower-case keys. If the header has no
        /// hw line, hwVersion stays empty and false is returned.
        /// </summary>
        private Boolean parseHeader(string headerData)
        {
            headerData = headerData.ToLower();
            // Lines are split on '\n' only, and each trimmed line on single spaces, so word
            // positions depend on single spacing.
            string[] lines = headerData.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] words = lines[i].Trim().Split(' ');
                // Any line containing "hw" is read as the version line: for "hw 3.1 sw 2.5 ..."
                // words[1] gives "3.1" and words[3] gives "2.5". A line with fewer than five words
                // throws IndexOutOfRangeException, which propagates out of connect.
                if (lines[i].Contains("hw"))
                {
                    hwVersion = words[1].Trim();
                    swVersion = words[3].Trim();
                    DateTime.TryParseExact(words[4].Trim(), "yy.MM", null, System.Globalization.DateTimeStyles.None, out this.connectionDT);
                }
                if (lines[i].Contains("mez"))
                {
                    // A model number outside 1 to 7 leaves type at its previous value.
                    switch (words[1])
                    {
                        case "1":
                            type = PritaTraTypes.Mez1;
                            break;
                        case "2":
                            type = PritaTraTypes.Mez2;
                            break;
                        case "3":
                            type = PritaTraTypes.Mez3;
                            break;
                        case "4":
                            type = PritaTraTypes.Mez4;
                            break;
                        case "5":
                            type = PritaTraTypes.Mez5;
                            break;
                        case "6":
                            type = PritaTraTypes.Mez6;
                            break;
                        case "7":
                            type = PritaTraTypes.Mez7;
                            break;
                    }
                }
            }
            if (hwVersion == "")
                return false;

            // Only the part before the first '.' is parsed, so "3.1" gives 3 and "2.5" gives 2; a
            // non-numeric major part throws FormatException.
            string[] hParam = hwVersion.Split('.');
            hwVersionInt = UInt16.Parse(hParam[0]);
            string[] sParam = swVersion.Split('.');
            swVersionInt = UInt16.Parse(sParam[0]);

            return true;
        }

        /// <summary>
        /// Reads the newer layout, which adds the gateway, thermostat and MFI counts and the RS485
        /// line settings. A missing key yields an empty string and makes bool.Parse or int.Parse
        /// throw, which connect catches and reports as a failed connection.
        /// </summary>
        private bool parseConfig(string configData)
        {
            string[] lines = configData.Split('\n');

            // Replace works on the whole string, so only a bare "1" or "0" becomes a valid bool;
            // "10" would turn into "TrueFalse" and throw.
            beepEnabled = bool.Parse(parseConfigValue(lines, "beep.enabled").Replace("1", "True").Replace("0", "False"));

            modbusMaster = bool.Parse(parseConfigValue(lines, "modbus.master").Replace("1", "True").Replace("0", "False"));
            modbusSlave = int.Parse(parseConfigValue(lines, "modbus.slave"));
            modbusNSlaves = int.Parse(parseConfigValue(lines, "modbus.n_slaves"));

            modbusNThermos = int.Parse(parseConfigValue(lines, "modbus.n_thermos"));
            modbusNMfis = int.Parse(parseConfigValue(lines, "modbus.n_mfis"));
            modbusNMBGate = int.Parse(parseConfigValue(lines, "modbus.n_mb_gate"));

            modbusBaudrate = int.Parse(parseConfigValue(lines, "modbus.baudrate"));
            modbusStopbits = int.Parse(parseConfigValue(lines, "modbus.stopbits"));
            modbusParity = int.Parse(parseConfigValue(lines, "modbus.parity"));
            modbusTimeout = int.Parse(parseConfigValue(lines, "modbus.timeout"));

            gprsEnabled = bool.Parse(parseConfigValue(lines, "gprs.enabled").Replace("1", "True").Replace("0", "False"));
            gprsApn = parseConfigValue(lines, "gprs.apn");  
            gprsLogin = parseConfigValue(lines, "gprs.login");
            gprsPassword = parseConfigValue(lines, "gprs.password");

            wifiEnabled = bool.Parse(parseConfigValue(lines, "wifi.enabled").Replace("1", "True").Replace("0", "False"));
            wifiSsid = parseConfigValue(lines, "wifi.ssid");
            wifiPassword = parseConfigValue(lines, "wifi.passw");

            mqttHost = parseConfigValue(lines, "mqtt.host");
            mqttPort = parseConfigValue(lines, "mqtt.port");
            mqttLogin = parseConfigValue(lines, "mqtt.login");
            mqttPassword = parseConfigValue(lines, "mqtt.passw");

            return true;
        }

        /// <summary>
        /// Reads the layout for hardware below 3: beep, master flag, slave count, slave address,
        /// GPRS, Wi-Fi and MQTT, leaving the extended modbus fields at their current values.
        /// </summary>
        private bool parseConfig_old(string configData)
        {
            string[] lines = configData.Split('\n');

            beepEnabled = bool.Parse(parseConfigValue(lines, "beep.enabled").Replace("1", "True").Replace("0", "False"));

            modbusMaster = bool.Parse(parseConfigValue(lines, "modbus.master").Replace("1", "True").Replace("0", "False"));
            modbusNSlaves = int.Parse(parseConfigValue(lines, "modbus.n_slaves"));
            modbusSlave = int.Parse(parseConfigValue(lines, "modbus.slave"));

            gprsEnabled = bool.Parse(parseConfigValue(lines, "gprs.enabled").Replace("1", "True").Replace("0", "False"));
            gprsApn = parseConfigValue(lines, "gprs.apn");
            gprsLogin = parseConfigValue(lines, "gprs.login");
            gprsPassword = parseConfigValue(lines, "gprs.password");

            wifiEnabled = bool.Parse(parseConfigValue(lines, "wifi.enabled").Replace("1", "True").Replace("0", "False"));
            wifiSsid = parseConfigValue(lines, "wifi.ssid");
            wifiPassword = parseConfigValue(lines, "wifi.passw");

            mqttHost = parseConfigValue(lines, "mqtt.host");
            mqttPort = parseConfigValue(lines, "mqtt.port");
            mqttLogin = parseConfigValue(lines, "mqtt.login");
            mqttPassword = parseConfigValue(lines, "mqtt.passw");

            return true;
        }

        /// <summary>
        /// Mez4 matches no case and gets an empty array; every other type gets GPRS, WiFi or both,
        /// in that order.
        /// </summary>
        public string[] getAvailableConnectionTypes()
        {
            var listResults = new List<string>();
            switch (type)
            {
                case PritaTraTypes.Mez1:
                    listResults.Add("GPRS");
                    listResults.Add("WiFi");
                    break;
                case PritaTraTypes.Mez2:
                    listResults.Add("GPRS");
                    break;
                case PritaTraTypes.Mez3:
                    listResults.Add("WiFi");
                    break;
                case PritaTraTypes.Mez5:
                    listResults.Add("GPRS");
                    listResults.Add("WiFi");
                    break;
                case PritaTraTypes.Mez6:
                    listResults.Add("GPRS");
                    listResults.Add("WiFi");
                    break;
                case PritaTraTypes.Mez7:
                    listResults.Add("GPRS");
                    listResults.Add("WiFi");
                    break;
            }

            return listResults.ToArray();
        }

        /// <summary>
        /// Mez4 is offered only the extension module type; every other type gets both, base first.
        /// </summary>
        public string[] getAvailableModuleTypes()
        {
            var listResults = new List<string>();

            if (type == PritaTraTypes.Mez4)
            {
                listResults.Add(MODULE_TYPE_EXT);
            } else
            {
                listResults.Add(MODULE_TYPE_BASE);
                listResults.Add(MODULE_TYPE_EXT);
            }

            return listResults.ToArray();
        }

        /// <summary>
        /// Takes the first line that contains the key anywhere and returns the text after its first
        /// '=' up to any '(', so "modbus.slave = 5 (x)" gives "5". Because matching is by
        /// substring, an earlier line whose text includes the key wins. A matching line without '='
        /// throws IndexOutOfRangeException, and no match returns an empty string.
        /// </summary>
        private string parseConfigValue(string[] configData, string value)
        {
            for (int i = 0; i < configData.Length; i++)
            {
                if (configData[i].Contains(value))
                {
                    return configData[i].Split('=')[1].Split('(')[0].Trim();
                }
            }
            return "";
        }

        private void parseSerial(string portData)
        {
            // CRLF pairs become spaces, so the word after the marker is taken even across a line
            // break: "S/N 12345" sets sernum to "12345". With several markers the last one wins,
            // and a marker as the final word is skipped.
            string[] words = portData.Replace("\r\n", " ").Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                // S/N - Серийный номер
                if (words[i].Trim().Contains("S/N") && i + 1 < words.Length)
                {
                    this.sernum = words[i + 1];
                }
            }
            // sernum keeps any value from an earlier call, so "NO DATA" is set only when none was
            // ever found.
            if (this.sernum == "")
                this.sernum = "NO DATA";
        }

        /// <summary>
        /// Sends the raw "sernum &lt;value&gt;" and then "sernum save"; only the second reply
        /// decides the result.
        /// </summary>
        public Boolean saveSerial(string serialNo)
        {
            this.saveParameter("sernum", serialNo, true);
            return this.saveParameter("sernum", "save", true);
        }

        /// <summary>
        /// The loop body runs once, since every path returns or breaks. A first reply of "ERROR"
        /// fails at once, while a reply that contains "error" or lacks any of hw, sw or mez gets
        /// one more exit and start pair before parsing.
        /// </summary>
        public bool connect(string comPortName)
        {
            while (true)
            {
                if (comPortCommunication.connect(comPortName))
                {
                    // exit is written without waiting for a reply; the reply to the start command
                    // is then parsed as the header.
                    this.comPortCommunication.write(COMMAND_EXIT);
                    string reply = this.comPortCommunication.writeAndReceive(COMMAND_START);
                    if (reply == "ERROR")
                        return false;
                    
                    if (reply.ToLower().Contains("error") ||
                        !reply.ToLower().Contains("hw") ||
                        !reply.ToLower().Contains("sw") ||
                        !reply.ToLower().Contains("mez"))
                    {
                        this.comPortCommunication.write(COMMAND_EXIT);
                        reply = this.comPortCommunication.writeAndReceive(COMMAND_START);
                    }

                    if (parseHeader(reply))
                    {
                        // A config parse error shows a message box and returns false; isConnected
                        // stays unset and the port stays open.
                        reply = comPortCommunication.writeAndReceive(COMMAND_GETCONFIG);
                        // The hardware version must have a minor digit, but only the major one,
                        // which parseHeader keeps in hwVersionInt, chooses the config format.
                        string[] hParam = hwVersion.Split('.');
                        UInt16 hwVersionMinor = UInt16.Parse(hParam[1]);

                        if (hwVersionInt >= 3)
                        {
                            try
                            {
                                parseConfig(reply);
                            }
                            catch (Exception)
                            {
                                MessageBox.Show("Ошибка подключения, попробуйте снова.");
                                return false;
                            }
                        }
                        else
                        {
                            try
                            {
                                parseConfig_old(reply);
                            }
                            catch (Exception)
                            {
                                MessageBox.Show("Ошибка подключения, попробуйте снова.");
                                return false;
                            }
                        }
                        // The serial reply is parsed even when it is "ERROR"; parseSerial then
                        // finds no marker and falls back as it describes.
                        reply = comPortCommunication.writeAndReceive(COMMAND_GETSERIAL);
                        parseSerial(reply);
                    }
                    else
                        return false;
                }
                else
                    return false;
                // Set only after the header, config and serial number have all been read.
                this.isConnected = true;
                break;
            }

            return true;
        }

        /// <summary>
        /// Without sendRaw the command is "config &lt;key&gt; &lt;value&gt;", with it "&lt;key&gt;
        /// &lt;value&gt;". A reply containing "error" in any case fails, which includes the "ERROR"
        /// that writeAndReceive returns on a timeout or a failed write. An empty value leaves a
        /// trailing space that write trims off.
        /// </summary>
        public bool saveParameter(string parameter, string value, bool sendRaw = false)
        {
            string reply = "";
            if (sendRaw)
                reply = this.comPortCommunication.writeAndReceive(parameter + " " + value);
            else
                reply = this.comPortCommunication.writeAndReceive("config " + parameter + " " + value);

            if (reply.ToLower().Contains("error"))
                return false;
            return true;
        }


        public string GetWifi()
        {
             comPortCommunication.writeAndReceive(COMMAND_WIFI);

            // Waits for the measurement. The second line of the reply holds the value, with any
            // trailing escape cut off, and the device writes it with a decimal point.
            Thread.Sleep(2000);

            // Reads the buffer after the sleep instead of the writeAndReceive result, so chunks
            // that arrived during those 2 seconds are included. A reply with fewer than two lines
            // throws, and the result is formatted with the current culture.
            double wifiRssi = double.Parse(comPortCommunication.GetDataFromSerial().Split('\n')[1].Trim().Split('\x1b')[0], System.Globalization.CultureInfo.InvariantCulture);

            return wifiRssi.ToString();
        }

        public string GetGsm()
        {
            comPortCommunication.writeAndReceive(COMMAND_GSM);

            // Same timing and parsing as GetWifi, applied to the reply to the gsm command.
            Thread.Sleep(2000);

            double gsmRssi = double.Parse(comPortCommunication.GetDataFromSerial().Split('\n')[1].Trim().Split('\x1b')[0], System.Globalization.CultureInfo.InvariantCulture);

            return gsmRssi.ToString();

        }

        /// <summary>
        /// Each flag becomes one digit, so {true, false, true, true} sends "outputs 1011"; the
        /// reply is not checked.
        /// </summary>
        public void WriteOutputs(bool[] values)
        {
            string outputStates = "";
            foreach (bool t in values)  
            {
                outputStates += Convert.ToInt32(t);
            }
            comPortCommunication.writeAndReceive(COMMAND_OUTPUTS+ outputStates);
        }

        public string GetInputs()
        {

            string inputsText = "";

            // Each character of the second reply line is one input's state; a reply with fewer
            // than two lines throws.
            string inputStates = comPortCommunication.writeAndReceive(COMMAND_INPUTS).Split('\n')[1].Trim();

            
            
            // Inputs are numbered from 1 and a line break goes before the fourth, so the six
            // states "101100" give three labelled entries, a newline, then three more.
            for (int i = 1; i <= inputStates.Length; i++) {

                if (i == 4) { inputsText += "\n"; }

                inputsText += "Вход "+ i +":"+ inputStates[i-1]+" ";

            }

            return inputsText;
        }

        public string GetRs485()
        {
            string rs485= comPortCommunication.writeAndReceive(COMMAND_RS485);

            // Takes the third space-separated word of the second reply line, so "a b 9600" gives
            // "9600"; shorter replies throw.
            return rs485.Split('\n')[1].Trim().Split(' ')[2];
        }

        /// <summary>
        /// Sends start, exit and reboot, waits 1.5 s, then sends start again; replies are ignored
        /// and true is always returned.
        /// </summary>
        public bool RebootDevice()
        {
            comPortCommunication.writeAndReceive(COMMAND_START);
            Thread.Sleep(500);
            comPortCommunication.writeAndReceive(COMMAND_EXIT);
            comPortCommunication.writeAndReceive(COMMAND_REBOOT);
            Thread.Sleep(1500);
            comPortCommunication.writeAndReceive(COMMAND_START);

            return true;
        }

        /// <summary>
        /// Writes each field back as "config &lt;key&gt; &lt;value&gt;" and then sends "config
        /// save". Using &amp;= instead of &amp;&amp; sends every parameter even after one fails,
        /// and the result is false if any reply reported an error. The thermostat and MFI counts
        /// are sent only when the slave address is 0 on hardware 3 or above, and the gateway and
        /// RS485 line settings only on hardware 3 or above.
        /// </summary>
        public bool saveAllParameters()
        {
            bool ret = true;
                ret &= this.saveParameter("beep.enabled",   this.beepEnabled ? "1" : "0");

            ret &= this.saveParameter("modbus.master",      this.modbusMaster ? "1" : "0");
            ret &= this.saveParameter("modbus.n_slaves",    this.modbusNSlaves.ToString());
            ret &= this.saveParameter("modbus.slave",       this.modbusSlave.ToString());
            if (this.modbusSlave == 0 && this.hwVersionInt >= 3)
            {
                ret &= this.saveParameter("modbus.n_thermos",       this.modbusNThermos.ToString());
                ret &= this.saveParameter("modbus.n_mfis",          this.modbusNMfis.ToString());
            }

            if (this.hwVersionInt >= 3)
            {
                ret &= this.saveParameter("modbus.n_mb_gate",       this.modbusNMBGate.ToString());
                ret &= this.saveParameter("modbus.baudrate",        this.modbusBaudrate.ToString());
                ret &= this.saveParameter("modbus.stopbits",        this.modbusStopbits.ToString());
                ret &= this.saveParameter("modbus.parity",          this.modbusParity.ToString());
                ret &= this.saveParameter("modbus.timeout",         this.modbusTimeout.ToString());
            }

            ret &= this.saveParameter("gprs.enabled",           this.gprsEnabled ? "1" : "0");
            ret &= this.saveParameter("gprs.apn",               this.gprsApn);
            ret &= this.saveParameter("gprs.login",             this.gprsLogin);
            ret &= this.saveParameter("gprs.password",          this.gprsPassword);

            ret &= this.saveParameter("wifi.enabled",           this.wifiEnabled ? "1" : "0");
            ret &= this.saveParameter("wifi.ssid",              this.wifiSsid);
            ret &= this.saveParameter("wifi.passw",             this.wifiPassword);

            ret &= this.saveParameter("mqtt.host",             this.mqttHost);
            ret &= this.saveParameter("mqtt.port",             this.mqttPort);
            ret &= this.saveParameter("mqtt.login",             this.mqttLogin);
            ret &= this.saveParameter("mqtt.passw",             this.mqttPassword);

            // The empty value gives "config save ", which write trims to "config save"; it goes
            // last, after every value has been sent.
            ret &= this.saveParameter("save",                   "");

            return ret;
        }

        public void disconnect()
        {
            // exit is written without waiting for a reply, and the result of Close, false for a
            // port already closed, is ignored.
            comPortCommunication.write(COMMAND_EXIT);
            comPortCommunication.Close();
        }
    }

    /// <summary>
    /// Describes one model type; instances are the values of PritatraVariants.
    /// </summary>
    public class PritatraTypesInfo
    {
        public PritaTraTypes type { get; set; }
        public string name { get; set; }
        public string article { get; set; }
    }
}
