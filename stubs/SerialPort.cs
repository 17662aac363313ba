// Stand-in for System.IO.Ports.SerialPort, compiled into ElraRex on every build that is not on
// Windows. Mono's SerialPort never raises DataReceived and cannot open a pseudo-terminal, and
// ComPortCommunication depends on both, so under Mono no controller could ever answer. This class
// has only the members that ComPortCommunication calls, and behind each port name a simulated
// controller that answers the console commands that PritatraDevice sends:
// COM1 is a mez 1 on hardware 3 with a serial number, COM2 a mez 4 on hardware 2 (the old
// settings list) with none. Each controller keeps its state for the life of the process.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort
    {
        private static readonly Dictionary<string, Controller> controllers = new Dictionary<string, Controller>
        {
            {
                "COM1",
                new Controller(1, "hw 3.2 sw 1.14 23.05", "-67.5", "-81.25", "21050017",
                    "beep.enabled=1;modbus.master=1;modbus.slave=0;modbus.n_slaves=2;modbus.n_thermos=1;modbus.n_mfis=0;" +
                    "modbus.n_mb_gate=0;modbus.baudrate=9600;modbus.stopbits=1;modbus.parity=0;modbus.timeout=500;" +
                    "gprs.enabled=1;gprs.apn=internet;gprs.login=;gprs.password=;wifi.enabled=1;wifi.ssid=office;" +
                    "wifi.passw=12345678;mqtt.host=broker.local;mqtt.port=1883;mqtt.login=device;mqtt.passw=secret")
            },
            {
                "COM2",
                new Controller(4, "hw 2.1 sw 0.9 21.11", null, null, null,
                    "beep.enabled=0;modbus.master=0;modbus.slave=3;modbus.n_slaves=0;" +
                    "gprs.enabled=0;gprs.apn=;gprs.login=;gprs.password=;wifi.enabled=0;wifi.ssid=;" +
                    "wifi.passw=;mqtt.host=;mqtt.port=;mqtt.login=;mqtt.passw=")
            },
        };

        private BlockingCollection<string> commands;
        private readonly StringBuilder inBuffer = new StringBuilder();

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int DataBits { get; set; }
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }

        public bool IsOpen
        {
            get { return commands != null; }
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public static string[] GetPortNames()
        {
            return controllers.Keys.ToArray();
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            Controller controller;
            if (!controllers.TryGetValue(PortName, out controller))
                throw new IOException("The port '" + PortName + "' does not exist.");

            BlockingCollection<string> queue = new BlockingCollection<string>();
            commands = queue;
            new Thread(() => Run(queue, controller)) { IsBackground = true }.Start();
        }

        public void Close()
        {
            if (commands != null)
            {
                commands.CompleteAdding();
                commands = null;
            }
        }

        /// <summary>
        /// Every non-blank line is one command for the controller.
        /// </summary>
        public void WriteLine(string text)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The port is closed.");
            foreach (string line in text.Split('\n'))
            {
                if (line.Trim() != "")
                    commands.Add(line.Trim());
            }
        }

        public string ReadExisting()
        {
            lock (inBuffer)
            {
                string text = inBuffer.ToString();
                inBuffer.Clear();
                return text;
            }
        }

        /// <summary>
        /// The controller's side of the line, on its own thread: one command at a time, echoed and
        /// answered a moment later, as over a real line, and the answer announced through
        /// DataReceived. The event's arguments are null, since their constructor is not public and
        /// ComPortCommunication does not read them.
        /// </summary>
        private void Run(BlockingCollection<string> queue, Controller controller)
        {
            foreach (string command in queue.GetConsumingEnumerable())
            {
                Thread.Sleep(10);
                if (queue.IsAddingCompleted)
                    break;
                string answer;
                lock (controller)
                    answer = command + "\r\n" + controller.Answer(command);
                lock (inBuffer)
                    inBuffer.Append(answer);
                SerialDataReceivedEventHandler handler = DataReceived;
                if (handler != null)
                    handler(this, null);
            }
        }

        private class Controller
        {
            private readonly int model;
            private readonly string header;
            private readonly string wifiLevel;
            private readonly string gsmLevel;
            private readonly List<string> keys = new List<string>();
            private Dictionary<string, string> saved = new Dictionary<string, string>();
            private Dictionary<string, string> working;
            private string savedSernum;
            private string sernum;
            private string outputs = "0000";

            public Controller(int model, string header, string wifiLevel, string gsmLevel, string sernum, string settings)
            {
                this.model = model;
                this.header = header;
                this.wifiLevel = wifiLevel;
                this.gsmLevel = gsmLevel;
                this.savedSernum = this.sernum = sernum;
                foreach (string pair in settings.Split(';'))
                {
                    string[] keyValue = pair.Split(new[] { '=' }, 2);
                    keys.Add(keyValue[0]);
                    saved[keyValue[0]] = keyValue[1];
                }
                working = new Dictionary<string, string>(saved);
            }

            /// <summary>
            /// The lines that follow the echo of a command, each ending in CR LF.
            /// </summary>
            public string Answer(string command)
            {
                string[] words = command.Split(new[] { ' ' }, 3);
                string argument = words.Length > 1 ? command.Substring(words[0].Length + 1) : "";
                switch (words[0])
                {
                    case "t":
                        return "\x1b[1;32mConsole ready\x1b[0m\r\n" + header + "\r\nmez " + model + "\r\n";
                    case "exit":
                        return "";
                    case "config":
                        if (argument == "list")
                            return string.Concat(keys.Select(key => key + " = " + working[key] + (key == "modbus.slave" ? " (id)" : "") + "\r\n"));
                        if (argument == "save")
                        {
                            saved = new Dictionary<string, string>(working);
                            return "ok\r\n";
                        }
                        if (words.Length < 2 || !working.ContainsKey(words[1]))
                            return "error: unknown parameter\r\n";
                        working[words[1]] = words.Length > 2 ? words[2] : "";
                        return "ok\r\n";
                    case "sernum":
                        if (argument == "?")
                            return sernum == null ? "sernum not set\r\n" : "S/N " + sernum + "\r\n";
                        if (argument == "save")
                            savedSernum = sernum;
                        else if (argument != "")
                            sernum = argument;
                        else
                            break;
                        return "ok\r\n";
                    case "wifi":
                        return (wifiLevel ?? "error: no wifi") + "\r\n";
                    case "gsm":
                        return (gsmLevel ?? "error: no gsm") + "\r\n";
                    case "rs485":
                        return "RS485 test: OK\r\n";
                    case "outputs":
                        if (!Regex.IsMatch(argument, "^[01]{4}$"))
                            return "error\r\n";
                        outputs = argument;
                        return "ok\r\n";
                    case "inputs":
                        // The outputs are wired back to inputs 1-4; inputs 5 and 6 are open.
                        return outputs + "00\r\n";
                    case "reboot":
                        working = new Dictionary<string, string>(saved);
                        sernum = savedSernum;
                        outputs = "0000";
                        return "rebooting\r\n";
                }
                return "error: unknown command\r\n";
            }
        }
    }
}
